/*
 * A modal WPF dialog that edits the caption and audio object of a ListItemAudio and can preview
 * that item's audio. The static Show overloads build the window, center it on the screen or on an
 * owner, and return true only when the dialog ends with DialogResult true. On load the item's
 * values are copied into the controls. OK runs Validate and then copies the controls back, so the
 * item changes only when the dialog is accepted. Play asks the session's download controller for
 * the item identified by ObjectUid and then plays the cached file, offers a download or reports
 * that it is downloading.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows.Media;

namespace NGPluginParagraphAudioChartsNS
{
    public partial class WindowEditCaption
    {
        #region Properties

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Registered with a null default, so Session stays null until the constructor assigns it.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SessionProperty =
                                        System.Windows.DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditCaption),
                                        new System.Windows.UIPropertyMetadata(null));

        #endregion Fields

        #region Constructors

        /// <summary>
        /// DataContext is set to the window itself after InitializeComponent, so XAML bindings
        /// resolve against this window's properties, such as Session.
        /// </summary>
        public WindowEditCaption(ListItemAudio item, NGSession session)
        {
            Session = session;
            this.item = item;

            InitializeComponent();

            DataContext = this;
        }

        #endregion

        #region Public Methods

        public static bool Show(ListItemAudio item, string objectUid, NGSession session)
        {
            WindowEditCaption window = new WindowEditCaption(item, session)
            {
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen
            };
            // ShowDialog returns a nullable bool, and the comparison turns both null and false
            // into false.
            return window.ShowDialog() == true;
        }

        public static bool Show(ListItemAudio item, NGSession session, System.Windows.Window owner)
        {
            WindowEditCaption window = new WindowEditCaption(item, session)
            {
                Owner = owner,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner
            };
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Finds the control's parent window and reuses the owner overload, so the dialog is
        /// centered on that window.
        /// </summary>
        public static bool Show(ListItemAudio item, NGSession session, System.Windows.Controls.Control owner)
        {
            return Show(item, session, NGUI.GetParentWindow(owner));
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Gate for OK: the item is written only if Validate passes, and the result decides whether
        /// DialogResult is set.
        /// </summary>
        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }

            return false;
        }

        private void WriteToControls()
        {
            textBoxCaption.Text = item.Caption;
            oggSelector.ObjectUID = item.Ogg;

            // Focusing and selecting the whole caption lets typing replace it at once.
            textBoxCaption.Focus();
            textBoxCaption.SelectAll();
        }

        private void ReadFromControls()
        {
            item.Caption = textBoxCaption.Text;
            item.Ogg = oggSelector.ObjectUID;
        }

        private bool Validate()
        {
            // Always true, so OK always accepts the entered values.
            return true;
        }

        private void buttonCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult on a window shown with ShowDialog closes it, and Show then
                // returns true.
                DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void buttonPlay_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (item.ObjectUid != "")
            {
                Session.DownloadController.QueueLoadAncestorsAndItem(item.ObjectUid, (result) =>
                {
                    // Plays only when the file is complete both in the local cache and on the
                    // server.
                    if (result.Item.File.StateLocalCache == NGFileData.States.Complete && result.Item.File.StateServer == NGFileData.States.Complete)
                    {
                        // Created lazily and kept in a field, so repeated clicks reuse one player.
                        if (mediaPlayer == null)
                        {
                            mediaPlayer = new System.Windows.Media.MediaPlayer();
                        }

                        // The local file path is the project cache folder joined with the file's
                        // Windows path and its filename.
                        string path = NG.CombinePathsWindows(Session.ProjectCacheFolder, result.Item.File.PathWindows, result.Item.File.Filename);
                        // Stopping first makes a second click restart playback from the newly
                        // opened source.
                        mediaPlayer.Stop();
                        mediaPlayer.Open(new System.Uri(path));
                        mediaPlayer.Play();
                    }
                    else if (result.Item.File.StateLocalCache == NGFileData.States.Missing && result.Item.File.StateServer == NGFileData.States.Complete)
                    {
                        // The file is complete on the server but missing locally: on OK a download
                        // is only queued, and nothing here plays it.
                        System.Windows.MessageBoxResult mr = System.Windows.MessageBox.Show((string)FindResource("NotInLocalCache"), (string)FindResource("ViewFile"), System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question);

                        if (mr == System.Windows.MessageBoxResult.OK)
                        {
                            Session.DownloadController.QueueDownloadFile(result.Item, result.Item.File);
                        }
                    }
                    else
                    {
                        // Every other pair of cache and server states lands here and just shows
                        // the downloading notice.
                        System.Windows.MessageBox.Show((string)FindResource("Downloading"), (string)FindResource("ViewFile"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    }
                }, NGUI.HandleException);
            }
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            // Stops any playback when the window closes and drops the player reference.
            if (mediaPlayer != null)
            {
                mediaPlayer.Stop();
                mediaPlayer = null;
            }
        }

        #endregion

        private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryAudioCharts.HelpFileHelper, this);
        }

        /// <summary>
        /// The edited item; it is written only through ReadFromControls.
        /// </summary>
        ListItemAudio item;
        MediaPlayer mediaPlayer;
    }
}
