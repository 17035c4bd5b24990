/*
 * Modal dialog for editing the HTML value of one PropertyItemHtml. The static Show overloads build
 * the window, centre it on the screen or on an owner, and block in ShowDialog. Once the window has
 * loaded, the item's session, HTML and caption are copied into the editor. OK validates the edit,
 * copies the HTML back into the item and closes the dialog with a true result. Cancel writes
 * nothing back.
 */
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginLayoutFlexRNS
{
    /// <summary>
    /// Interaktionslogik für WindowEditHtml.xaml
    /// </summary>
    public partial class WindowEditHtml : Window
    {
        PropertyItemHtml    propertyItem;

        public WindowEditHtml(
            PropertyItemHtml    propertyItem)
        {
            this.propertyItem = propertyItem;   // must be set first because of InitializeComponent()
            InitializeComponent();
        }

        // methods

        static public void Show(
            PropertyItemHtml    propertyItem)
        {
            WindowEditHtml      window;

            window = new WindowEditHtml(propertyItem);

            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.ShowDialog();
        }

        static public void Show(
            PropertyItemHtml    propertyItem,
            Window              owner)
        {
            WindowEditHtml      window;

            window = new WindowEditHtml(propertyItem);

            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
        }

        static public void Show(
            PropertyItemHtml    propertyItem,
            Control             owner)
        {
            // Looks up the control's parent window with NGUI.GetParentWindow and passes it to the
            // overload that centres the dialog on its owner.
            Show(propertyItem, NGUI.GetParentWindow(owner));
        }

        // methods

        bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            return false;
        }

        void WriteToControls()
        {
            htmlEditor.Session = propertyItem.Session;
            htmlEditor.HTML = propertyItem.Value;
            htmlEditor.SetFocus();
            this.Title = propertyItem.Caption;
        }

        void ReadFromControls()
        {
            // Only the HTML text goes back to the item; the session and caption are left as they
            // were.
            propertyItem.Value = htmlEditor.HTML;
        }

        /// <summary>
        /// Returns true unconditionally, so Accept always copies the HTML back and OK always ends
        /// the dialog with a true result.
        /// </summary>
        bool    Validate()
        {
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept()) {
                // Setting DialogResult on a window opened with ShowDialog closes it and makes
                // ShowDialog return true. If Accept fails, the dialog stays open.
                DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded, after InitializeComponent has created htmlEditor and propertyItem
            // has been assigned in the constructor.
            WriteToControls();
        }
    }
}
