/*
 * Lets the user rename one destination field of a product export and, for the field whose source
 * id is "User", also enter its value. The Show overloads open the dialog modally, and Loaded fills
 * the controls from the field. OK validates the caption, then writes the caption and the value
 * back into the passed field object.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowEditExportDestField.xaml
    /// </summary>
    public partial class WindowEditExportDestField : Window
    {
        public WindowEditExportDestField(WindowExportProducts.ProductExportDestField destField)
        {
            this.destField = destField;
            InitializeComponent();
        }

        public static bool Show(WindowExportProducts.ProductExportDestField destField)
        {
            WindowEditExportDestField window = new WindowEditExportDestField(destField);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            return window.ShowDialog() == true;
        }

        public static bool Show(WindowExportProducts.ProductExportDestField destField, Window owner)
        {
            WindowEditExportDestField window = new WindowEditExportDestField(destField);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }

        public static bool Show(WindowExportProducts.ProductExportDestField destField, Control owner)
        {
            // Resolves the window that hosts the control and delegates to the overload that
            // centres on that owner.
            return Show(destField, NGUI.GetParentWindow(owner));
        }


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
            // The label shows the source field's caption with a colon appended, so "Price" becomes
            // "Price:".
            labelCaption.Content = destField.SourceField.Caption + ":";
            textBoxValue.Text = destField.Caption;
            textBoxValue.SelectAll();

            // special case: "User" field
            if (destField.SourceField.Id == "User")
            {
                textBoxUserValue.Text = destField.Value;
                textBoxUserValue.Visibility = Visibility.Visible;
                labelUser.Visibility = Visibility.Visible;
            }


            Keyboard.Focus(textBoxValue);
        }

        private void ReadFromControls()
        {
            destField.Caption = textBoxValue.Text;
            // Every accept clears the value to an empty string for any source field other than
            // "User", whatever value it held before.
            destField.Value = destField.SourceField.Id == "User" ? textBoxUserValue.Text : "";
        }

        private bool Validate()
        {
            // Only an exactly empty caption is rejected, so a caption made only of spaces passes.
            // The message is formatted with the source field's caption.
            if (textBoxValue.Text == "")
            {
                MessageBox.Show(string.Format((string)Resources["empty"], destField.SourceField.Caption), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                Keyboard.Focus(textBoxValue);
                return false;
            }
            return true;
        }



        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // If Accept fails, the dialog stays open and the field object keeps its old caption
            // and value.
            if (Accept()) DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private WindowExportProducts.ProductExportDestField destField;
    }
}
