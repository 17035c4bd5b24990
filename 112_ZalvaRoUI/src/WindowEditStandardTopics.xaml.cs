/*
 * Lets the user choose which topic fills each standard purpose and saves the choices through the
 * session's standard-topics controller. Window_Loaded queues a load, and its callback copies every
 * topic into a local dictionary and sorts the view by caption. OK, or a go-to request from a
 * folder selector, runs Accept. Accept writes changed topic IDs into the controller's settings and
 * queues a save only if something differed. Show returns the UID from the last go-to request,
 * which OK clears to empty. While a load or save is pending the buttons are locked, and closing is
 * refused during a save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowEditStandardTopics.xaml
    /// </summary>
    public partial class WindowEditStandardTopics : Window
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditStandardTopics), new UIPropertyMetadata(null));

        public static readonly DependencyProperty StandardTopicsProperty = DependencyProperty.Register("StandardTopics", typeof(Dictionary<string, NGStandardTopic>), typeof(WindowEditStandardTopics), new UIPropertyMetadata(null));

        /// <summary>
        /// Returned by Show, and stays empty unless a go-to request sets it.
        /// </summary>
        private string gotoTopicUID = "";

        private bool isDirty = false;
        
        public WindowEditStandardTopics(NGSession session)
        {
            this.Session = session;
            InitializeComponent();
        }

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        
        /// <summary>
        /// Reads the state back from loadStateChrome, which also displays it. OK and Cancel are
        /// disabled together during Loading and Saving, and any other state, such as Error or
        /// Normal, enables both.
        /// </summary>
        private NGObject.LoadStates LoadState
        {
            get
            {
                return loadStateChrome.LoadState;
            }
            set
            {
                loadStateChrome.LoadState = value;

                buttonCancel.IsEnabled = (value != NGObject.LoadStates.Loading &&
                                          value != NGObject.LoadStates.Saving);

                buttonOK.IsEnabled = buttonCancel.IsEnabled;
            }
        }

        /// <summary>
        /// Gets or sets a dictionary of the standard topics, keyed by the purpose of the topic. The
        /// NGStandardTopic objects in this dictionary are downloaded clones of the ones from the
        /// server repository and can be modified locally without affecting the server data.
        /// </summary>
        public Dictionary<string, NGStandardTopic> StandardTopics
        {
            get { return (Dictionary<string, NGStandardTopic>)GetValue(StandardTopicsProperty); }
            set { SetValue(StandardTopicsProperty, value); }
        }

        /// <summary>
        /// The dialog's own result is discarded, so callers get only the go-to UID.
        /// </summary>
        public static string Show(NGSession session)
        {
            WindowEditStandardTopics window = new WindowEditStandardTopics(session);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.ShowDialog();
            return window.gotoTopicUID;
        }

        public static string Show(NGSession session, Window owner)
        {
            WindowEditStandardTopics window = new WindowEditStandardTopics(session);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
            return window.gotoTopicUID;
        }

        public static string Show(NGSession session, Control owner)
        {
            Window windowOwner = NGUI.GetParentWindow(owner);
            return Show(session, windowOwner);
        }

        /// <summary>
        /// When nothing changed, the dialog closes at once without a server call. Otherwise it
        /// stays open until HandleSaveSuccess or HandleError runs.
        /// </summary>
        private void Accept()
        {
            if (ReadFromControls())
            {
                LoadState = NGObject.LoadStates.Saving;
                Session.SettingsStandardTopicsController.QueueSave(HandleSaveSuccess, HandleError);
            }
            else
            {
                DialogResult = true;
            }
        }

        private void HandleSaveSuccess(NGObjectChange reusult)
        {
            LoadState = NGObject.LoadStates.Normal;
            DialogResult = true;
        }

        private void WriteToControls()
        {
            LoadState = NGObject.LoadStates.Loading;
            Session.SettingsStandardTopicsController.QueueLoad(HandleLoadSuccess, HandleError);
        }

        private void HandleLoadSuccess(NGSettingsStandardTopics settings)
        {
            // Each topic is cloned, so changes made in the dialog stay apart from the loaded
            // settings until ReadFromControls copies the IDs across.
            Dictionary<string, NGStandardTopic> topics = new Dictionary<string, NGStandardTopic>();
            foreach (KeyValuePair<string, NGStandardTopic> kvp in settings.Topics)
            {
                topics.Add(kvp.Key, kvp.Value.Clone());
            }
            StandardTopics = topics;
            // Sorting the default view orders what bound controls display without reordering the
            // dictionary. For example, captions "Tasks" and "Inbox" appear as "Inbox", "Tasks".
            CollectionViewSource.GetDefaultView(StandardTopics.Values).SortDescriptions.Add(new SortDescription("Caption", ListSortDirection.Ascending));
            LoadState = NGObject.LoadStates.Normal;
        }

        private void HandleError(Exception ex)
        {
            NGUI.HandleException(ex);
            // This also handles load failures. Returning to Normal re-enables OK and Cancel so the
            // user can leave.
            LoadState = NGObject.LoadStates.Normal;
        }

        /// <summary>
        /// Only differing ObjectUIDs are copied into the controller's Settings, which QueueSave
        /// then sends, and the result reports whether any differed, now or in an earlier call whose
        /// save failed. Each key here must exist in Settings.
        /// </summary>
        private bool ReadFromControls()
        {
            if (StandardTopics == null)
            {
                return false;
            }
            foreach (KeyValuePair<string, NGStandardTopic> kvp in StandardTopics)
            {
                if (Session.SettingsStandardTopicsController.Settings[kvp.Key].ObjectUID != kvp.Value.ObjectUID)
                {
                    Session.SettingsStandardTopicsController.Settings[kvp.Key].ObjectUID = kvp.Value.ObjectUID;
                    isDirty = true;
                }
            }
            return isDirty;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the field means a UID left over from an earlier go-to request, whose save
            // failed, is not returned after a plain OK.
            gotoTopicUID = "";
            Accept();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }

        /// <summary>
        /// Refusing to close during a save keeps the window open until a callback returns it to
        /// Normal or closes it with a result.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (LoadState == NGObject.LoadStates.Saving)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The selector's UID is stored before Accept runs, so Show returns it once the save
        /// completes or when nothing changed. Senders of any other type are ignored.
        /// </summary>
        private void TopicSelectorSmall_GotoTopic(object sender, RoutedEventArgs e)
        {
            FolderSelectorSmall fss = sender as FolderSelectorSmall;
            if (fss != null)
            {
                gotoTopicUID = fss.SelectedUID;
                Accept();
            }
        }
    }
}
