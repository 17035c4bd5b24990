/*
 * Shows a modal editor for one ListItemHTML's HTML text and picture reference. The Show overloads
 * construct it and return true only after OK. Window_Loaded copies the item's fields into the HTML
 * editor and picture selector, and OK copies them back, changing the caller's item in place.
 * Validate has no checks, so every OK press writes the item and closes the dialog.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ZalvaRo.UI;

namespace NGPluginParagraphTextSliderNS
{
    /// <summary>
    /// Interaction logic for WindowEditItem.xaml
    /// </summary>
    public partial class WindowEditItem : Window
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(ZalvaRo.NGSession), typeof(WindowEditItem), new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public ZalvaRo.NGSession Session { get { return (ZalvaRo.NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

        /// <summary>
        /// This is the caller's item. It is changed only by ReadFromControls when OK is accepted.
        /// </summary>
        private ListItemHTML item;

        /// <summary>
        /// Session is set before InitializeComponent so it is already available when the XAML
        /// content is built.
        /// </summary>
        public WindowEditItem(ListItemHTML item, ZalvaRo.NGSession session)
        {
            this.item = item;

            this.Session = session;

            InitializeComponent();
        }

        public static bool Show(ListItemHTML item, ZalvaRo.NGSession session)
        {
            WindowEditItem configWindow = new WindowEditItem(item, session);
            configWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return (configWindow.ShowDialog() == true);
        }

        public static bool Show(ListItemHTML item, ZalvaRo.NGSession session, Window owner)
        {
            WindowEditItem configWindow = new WindowEditItem(item, session);
            configWindow.Owner = owner;
            configWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return (configWindow.ShowDialog() == true);
        }

        public static bool Show(ListItemHTML item, ZalvaRo.NGSession session, Control owner)
        {
            // Finds the window hosting the control and uses it as owner, which centres the dialog
            // on it.
            return Show(item, session, owner.GetParentWindow());
        }

        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            else
            {
                return false;
            }
        }

        private void WriteToControls()
        {
            htmlEditor.HTML = item.HTML;
            pictureSelector.PictureUID = item.Picture;

            // Focus is moved only after the HTML and picture are loaded, so typing starts in the
            // editor.
            htmlEditor.SetFocus();
        }

        private void ReadFromControls()
        {
            item.HTML = htmlEditor.HTML;
            item.Picture = pictureSelector.PictureUID;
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
            if (Accept())
            {
                // Setting DialogResult closes the modal window and makes Show return true.
                this.DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTextSlider.HelpFileHelper, this);
        }
    }
}
