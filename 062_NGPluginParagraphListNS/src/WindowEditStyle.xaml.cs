/*
 * Runs a modal WPF dialog for editing a paragraph list's style, icon color and ordered flag.
 * Callers use a Show overload, which builds the window, shows it modally and returns either the
 * edited settings or null if the dialog is not confirmed. When the window loads, the incoming
 * settings are copied into the controls. On OK a new settings object is read back from the
 * controls, so the instance the caller passed in is never changed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphListNS
{
    public partial class WindowEditStyle : Window
    {

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditStyle), new UIPropertyMetadata(null));
        public static readonly DependencyProperty StyleControllerProperty = DependencyProperty.Register("StyleController", typeof(NGStyleController), typeof(WindowEditStyle), new UIPropertyMetadata(null));

        private ListBoxSettings settings;

        public WindowEditStyle(NGSession session, ListBoxSettings settings)
        {
            Session = session;
            StyleController = new NGStyleController(session, "classes/plugins/ngpluginparagraph/ngpluginparagraphlist/styles/");
            this.settings = settings;
            // The data context is set before InitializeComponent, so bindings in the markup to
            // Session and StyleController resolve against this window.
            this.DataContext = this;
            InitializeComponent();
        }

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public NGStyleController StyleController
        {
            get { return (NGStyleController)GetValue(StyleControllerProperty); }
            set { SetValue(StyleControllerProperty, value); }
        }

        public static ListBoxSettings Show(NGSession session, ListBoxSettings settings)
        {
            WindowEditStyle window = new WindowEditStyle(session, settings);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns a nullable bool, so both false and null lead to a null result;
            // only OK setting DialogResult to true gets past this check.
            if (window.ShowDialog() != true) return null;

            return window.settings;
        }

        public static ListBoxSettings Show(NGSession session, ListBoxSettings settings, Window owner)
        {
            WindowEditStyle window = new WindowEditStyle(session, settings);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (window.ShowDialog() != true) return null;

            return window.settings;
        }

        public static ListBoxSettings Show(NGSession session, ListBoxSettings settings, Control owner)
        {
            // Finds the window that contains the control and passes it to the owner overload, so
            // the dialog is centered over that window.
            return Show(session, settings, NGUI.GetParentWindow(owner));
        }

        public class ListBoxSettings
        {
            public string StyleUid;
            public Color ColorIcon;
            public bool Ordered;
        }

        /// <summary>
        /// The controls are read only after validation succeeds, so a rejected input leaves the
        /// stored settings as they were.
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
            listBoxStyle.SelectedUID = settings.StyleUid;
            colorSelectorIconColor.SelectedColor = settings.ColorIcon;
            checkBoxOrdered.IsChecked = settings.Ordered;
        }

        private void ReadFromControls()
        {
            // A new instance replaces the field instead of being edited in place, so the object
            // passed to Show keeps its values.
            settings = new ListBoxSettings()
            {
                StyleUid = listBoxStyle.SelectedUID,
                ColorIcon = colorSelectorIconColor.SelectedColor,
                Ordered = checkBoxOrdered.IsChecked.Value
            };
        }

        private bool Validate()
        {
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true closes the modal window and makes ShowDialog return
            // true; if acceptance fails, the dialog stays open.
            if (Accept())
                DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The controls are filled on Loaded, after InitializeComponent has created them.
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryList.HelpFileHelper, this);
        }
    }
}
