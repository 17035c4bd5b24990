/*
 * A modal dialog that hosts an editable list of language resource dictionaries and saves it on OK.
 * Without a URL it loads the full list; given urlToLoad it loads one dictionary from that URL and
 * turns off category grouping and its switch. OK calls the list's Save, and DialogResult becomes
 * true only in the success callback, so a failed save leaves the dialog open with the error passed
 * to NGUI.HandleException. While the list reports Loading or Saving, the accept panel is disabled.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowEditLanguageResourceDictionaries.xaml
    /// </summary>
    public partial class WindowEditLanguageResourceDictionaries : Window
    {
        /// <summary>
        /// The empty string means load the full list; any other value is passed to the
        /// single-dictionary Load overload in WriteToControls.
        /// </summary>
        private string urlToLoad="";

        /// <summary>
        /// Session is set before InitializeComponent, in this constructor and the next.
        /// </summary>
        public WindowEditLanguageResourceDictionaries(NGSession session)
        {
            this.Session = session;
            InitializeComponent();
        }

        public WindowEditLanguageResourceDictionaries(NGSession session, string urlToLoad)
        {
            this.Session = session;
            this.urlToLoad = urlToLoad;
            InitializeComponent();
        }

        //Session
        public static readonly DependencyProperty SessionProperty =
          DependencyProperty.Register(nameof(Session), typeof(NGSession), typeof(WindowEditLanguageResourceDictionaries), new UIPropertyMetadata(null));
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static bool Show(NGSession session)
        {
            WindowEditLanguageResourceDictionaries window = new WindowEditLanguageResourceDictionaries(session);

            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            return window.ShowDialog() == true;
        }

        public static bool Show(NGSession session, Window owner)
        {
            WindowEditLanguageResourceDictionaries window = new WindowEditLanguageResourceDictionaries(session);

            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            return window.ShowDialog() == true;
        }

        public static bool Show(NGSession session, Control owner)
        {
            return Show(session, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Same as the session-only overloads, but the list shows just the dictionary loaded from
        /// urlToLoad.
        /// </summary>
        public static bool Show(NGSession session, string urlToLoad)
        {
            WindowEditLanguageResourceDictionaries window = new WindowEditLanguageResourceDictionaries(session, urlToLoad);
            
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            return window.ShowDialog() == true;
        }

        public static bool Show(NGSession session, string urlToLoad, Window owner)
        {
            WindowEditLanguageResourceDictionaries window = new WindowEditLanguageResourceDictionaries(session, urlToLoad);

            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            return window.ShowDialog() == true;
        }

        public static bool Show(NGSession session, string urlToLoad, Control owner)
        {
            return Show(session, urlToLoad, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// The dialog stays open while the save runs; the success callback closes it with true, and
        /// on error no DialogResult is set, so the user can retry or cancel.
        /// </summary>
        private void Accept()
        {
            listBoxLanguageRessources.Save(
                (List <NGLanguageResourceDictionary> r) => 
                {
                    this.DialogResult = true;
                }, 
                new NGQueuedTask.ErrorDelegate(NGUI.HandleException));
        }

        /// <summary>
        /// Writes the initially selected object in the dialog
        /// </summary>
        private void WriteToControls()
        {
            if (urlToLoad == "")
            {
                // The null success callbacks are cast to their delegate types to choose between
                // the two Load overloads; nothing else happens after loading, since the list
                // control shows the result itself.
                listBoxLanguageRessources.Load((NGQueuedTask.SuccessDelegate<List<NGLanguageResourceDictionary>>)null, new NGQueuedTask.ErrorDelegate(NGUI.HandleException));
            }
            else
            {
                listBoxLanguageRessources.Load(urlToLoad, (NGQueuedTask.SuccessDelegate<NGLanguageResourceDictionary>)null, new NGQueuedTask.ErrorDelegate(NGUI.HandleException));
                // A single dictionary is shown without category grouping, and the switch is hidden
                // so grouping cannot be turned back on.
                listBoxLanguageRessources.ShowGroupCategoriesSwitch = false;
                listBoxLanguageRessources.GroupCategories = false;
            }
        }

        /// <summary>
        /// Validates the edit controls content.
        /// </summary>
        /// <returns>true on no error, otherwise false.</returns>
        private bool Validate()
        {
            return true;
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void listBoxLanguageRessources_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Recomputed on every property change of the list: for example, LoadState Saving or
            // Loading disables the panel, and Normal enables it again.
            stackPanelAccept.IsEnabled = (listBoxLanguageRessources.LoadState != NGObject.LoadStates.Saving && listBoxLanguageRessources.LoadState != NGObject.LoadStates.Loading);
        }
    }
}
