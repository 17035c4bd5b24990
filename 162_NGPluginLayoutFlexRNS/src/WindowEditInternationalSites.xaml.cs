/*
 * Dialog that edits a list of international sites stored as a string in a
 * PropertyItemInternationalSites. On Loaded the string is parsed into the list box's items, and
 * the show-captions check box takes their ShowCaptions flag. On OK the check box state goes back
 * into the items, and the items are serialized into the property value.
 */
using System.Windows;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
    public partial class WindowEditInternationalSites : Window
    {
        private PropertyItemInternationalSites propertyItem;

        public WindowEditInternationalSites(PropertyItemInternationalSites propertyItem)
        {
            this.propertyItem = propertyItem;
            this.InitializeComponent();
            // Set after InitializeComponent, because the named list box field is only assigned
            // there.
            this.listBoxInternationalSites.Session = propertyItem.Session;
        }

        public static bool Show(PropertyItemInternationalSites propertyItem)
        {
            WindowEditInternationalSites window = new WindowEditInternationalSites(propertyItem);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            bool? result = window.ShowDialog();
            // True only when OK set DialogResult; any other close yields false.
            return (result.HasValue && result.Value);
        }

        private bool Accept()
        {
            if (this.Validate())
            {
                this.ReadFromControls();
                return true;
            }
            return false;
        }

        private void WriteToControls()
        {
            this.listBoxInternationalSites.Items.ParseString(this.propertyItem.Value);
            this.listBoxInternationalSites.checkBoxShowCaptions.IsChecked=this.listBoxInternationalSites.Items.ShowCaptions;
        }

        private void ReadFromControls()
        {
            // The flag is stored on Items before ToString, since the property value is produced
            // from Items alone.
            this.listBoxInternationalSites.Items.ShowCaptions=this.listBoxInternationalSites.checkBoxShowCaptions.IsChecked.Value;
            this.propertyItem.Value = this.listBoxInternationalSites.Items.ToString();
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
            if (this.Accept())
                this.DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            HTMLHelp.DisplayTopic(NGPluginLayoutFlexR.HelpFile, "windows/internationalsites.html");
        }
    }
}
