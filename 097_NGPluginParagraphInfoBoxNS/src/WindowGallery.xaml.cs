/*
 * Shows a modal dialog that offers a fixed list of preset styles in a list box and hands the one
 * the user picks back to the caller. A static Show creates the window, centres it on its owner and
 * blocks in ShowDialog. Pressing OK runs Accept, which first checks that something is selected
 * (showing a warning if not) and then copies the selection into a field. Setting DialogResult to
 * true then closes the dialog, and Show returns that field. Any other way of closing makes Show
 * return null.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using ZalvaRo.UI;

namespace NGPluginParagraphInfoBoxNS
{
    /// <summary>
    /// Interaction logic for WindowGallery.xaml
    /// </summary>
    public partial class WindowGallery : Window
    {
        /// <summary>
        /// Holds the result. It is set only by ReadFromControls after validation passes, so it
        /// stays null unless OK was accepted.
        /// </summary>
        InfoBoxStyle infoBoxStyle = null;

        /// <summary>
        /// A field initializer, so FromString parses every entry each time a WindowGallery is
        /// constructed, before the constructor body runs. Each string has five comma-separated
        /// fields. The trailing comments are only the entry's index in the array, which is also its
        /// position in the list box.
        /// </summary>
        InfoBoxStyle[] styles = {
            InfoBoxStyle.FromString("ffffff,1f497d,ffffff,4f81bd,20"), /* 00 */
            InfoBoxStyle.FromString("ffffff,708840,ffffff,9bbb59,20"), /* 01 */
            InfoBoxStyle.FromString("ffffff,8c3a38,ffffff,c0504d,20"), /* 02 */
            InfoBoxStyle.FromString("ffffff,715e88,ffffff,ab9ebb,20"), /* 03 */
            InfoBoxStyle.FromString("ffffff,5d7488,ffffff,9eaebb,20"), /* 04 */
            InfoBoxStyle.FromString("ffffff,5a5a5a,ffffff,828282,20"), /* 05 */
            InfoBoxStyle.FromString("ffffff,4f81bd,395e8a,d4e0f0,20"), /* 06 */
            InfoBoxStyle.FromString("ffffff,4fb7bd,38868a,d3edf0,20"), /* 07 */
            InfoBoxStyle.FromString("ffffff,4fbd8b,388a65,d3f0e4,20"), /* 08 */
            InfoBoxStyle.FromString("ffffff,bd8b4f,8a6538,f0e4d3,20"), /* 09 */
            InfoBoxStyle.FromString("ffffff,bd544f,8a3c38,f0d5d3,20"), /* 10 */
            InfoBoxStyle.FromString("ffffff,bd4fb7,8a3885,f0d3ed,20"), /* 11 */
            InfoBoxStyle.FromString("ffffff,ce0400,ffffff,444444,20"), /* 12 */
            InfoBoxStyle.FromString("ffffff,00ce03,ffffff,444444,20"), /* 13 */
            InfoBoxStyle.FromString("ffffff,0063ce,ffffff,444444,20"), /* 14 */
            InfoBoxStyle.FromString("444444,ffc21d,ffffff,444444,20"), /* 15 */
            InfoBoxStyle.FromString("444444,cbff1d,ffffff,444444,20"), /* 16 */
            InfoBoxStyle.FromString("444444,1dcaff,ffffff,444444,20"), /* 17 */
            InfoBoxStyle.FromString("ffffff,00005f,00005f,41bfef,20"), /* 18 */
            InfoBoxStyle.FromString("ffffff,007834,007834,72bb2b,20"), /* 19 */
            InfoBoxStyle.FromString("ffffff,007834,00005f,41bfef,20"), /* 20 */
            InfoBoxStyle.FromString("ffffff,054561,054561,1db1e7,20"), /* 21 */
            InfoBoxStyle.FromString("ffffff,056120,056120,61e986,20"), /* 22 */
            InfoBoxStyle.FromString("ffffff,610517,610517,e9c961,20"), /* 23 */
            InfoBoxStyle.FromString("ffffff,1f497d,464646,f6f5ef,20"), /* 24 */
            InfoBoxStyle.FromString("ffffff,1f787d,464646,f6f5ef,20"), /* 25 */
            InfoBoxStyle.FromString("ffffff,1f7d23,464646,f6f5ef,20"), /* 26 */
            InfoBoxStyle.FromString("ffffff,7d221f,464646,f6f5ef,20"), /* 27 */
            InfoBoxStyle.FromString("ffffff,7d1f49,464646,f6f5ef,20"), /* 28 */
            InfoBoxStyle.FromString("ffffff,06305d,ffffff,2989a9,20"), /* 29 */
            InfoBoxStyle.FromString("ffffff,2c8aa7,06305d,f5f2f1,20"), /* 30 */
            InfoBoxStyle.FromString("ffffff,a7482b,5d3306,f1f3f5,20"), /* 31 */
            InfoBoxStyle.FromString("ffffff,395e8a,ffffff,5779a3,20"), /* 32 */
            InfoBoxStyle.FromString("ffffff,38868a,ffffff,579fa3,20"), /* 33 */
            InfoBoxStyle.FromString("ffffff,388a3c,ffffff,57a35a,20"), /* 34 */
            InfoBoxStyle.FromString("ffffff,858a38,ffffff,a0a357,20"), /* 35 */
            InfoBoxStyle.FromString("ffffff,8a3c38,ffffff,a35957,20"), /* 36 */
            InfoBoxStyle.FromString("ffffff,8a3885,ffffff,a357a1,20"), /* 37 */
            InfoBoxStyle.FromString("395e8a,d4e0f0,395e8a,ecf0f5,20"), /* 38 */
            InfoBoxStyle.FromString("38868a,d3edf0,38868a,ecf4f5,20"), /* 39 */
            InfoBoxStyle.FromString("8a3c38,f0d5d3,8a3c38,f5ecec,20"), /* 40 */
            InfoBoxStyle.FromString("858a38,eef0d3,858a38,f5f5ec,20"), /* 41 */
            InfoBoxStyle.FromString("8a8a8a,efefef,8a8a8a,f5f5f5,20"), /* 42 */
            InfoBoxStyle.FromString("38848a,d3eef0,858a38,f5f5ec,20"), /* 43 */
            InfoBoxStyle.FromString("8a6538,f0e4d3,395e8a,ecf0f5,20"), /* 44 */
            InfoBoxStyle.FromString("1d1d1b,ffe200,1d1d1b,bbe1f8,20"), /* 45 */
            InfoBoxStyle.FromString("ffffff,e59500,ffffff,0077e5,20"), /* 46 */
            InfoBoxStyle.FromString("ffffff,a51716,ffffff,df0000,20"), /* 47 */
            InfoBoxStyle.FromString("ffffff,5ba515,ffffff,6fdf00,20"), /* 48 */
            InfoBoxStyle.FromString("ffffff,155ba5,ffffff,006fdf,20"), /* 49 */
            InfoBoxStyle.FromString("ffffff,a56015,ffffff,df7000,20"), /* 50 */
            InfoBoxStyle.FromString("ffffff,e34925,000000,f0eeec,20"), /* 51 */
            InfoBoxStyle.FromString("265f98,7babe5,ffffff,154986,20"), /* 52 */
            InfoBoxStyle.FromString("ffffff,000000,ffffff,81b737,20"), /* 53 */
            InfoBoxStyle.FromString("ffffff,000000,ffffff,b73741,20"), /* 54 */
            InfoBoxStyle.FromString("ffffff,000000,ffffff,3781b7,20"), /* 55 */
            InfoBoxStyle.FromString("ffffff,000000,ffffff,ad37b7,20"), /* 56 */
            InfoBoxStyle.FromString("ffffff,ff5900,ffffff,00b1eb,20"), /* 57 */
            InfoBoxStyle.FromString("ffffff,ff5900,004563,00b1eb,20"), /* 58 */
            InfoBoxStyle.FromString("004563,00b1eb,ffffff,ff5900,20"), /* 59 */
            InfoBoxStyle.FromString("ffffff,1c73db,df4d02,fcc446,20"), /* 60 */
            InfoBoxStyle.FromString("df4c21,fcc246,ffffff,1c73db,20"), /* 61 */
            InfoBoxStyle.FromString("ffffff,fcc246,d74c21,fed56d,20"), /* 62 */
            InfoBoxStyle.FromString("ffffff,3d4d2d,3d4d2d,dfd9cc,0"), /* 63 */
            InfoBoxStyle.FromString("ffffff,6b9037,3d4d2d,dfd9cc,0"), /* 64 */
            InfoBoxStyle.FromString("ffffff,366b90,2c3c4d,dfd9cc,0") /* 65 */
        };

        /// <summary>
        /// The array must exist before it is bound, which the field initializer guarantees.
        /// </summary>
        public WindowGallery()
        {
            this.InitializeComponent();
            // The list box shows the array elements themselves, so SelectedItem is one of these
            // InfoBoxStyle instances and not a copy.
            listBox.ItemsSource = styles;
        }

        public static InfoBoxStyle Show(Window owner)
        {
            // Owner is set in the initializer so that CenterOwner has a window to centre on when
            // ShowDialog runs.
            WindowGallery window = new WindowGallery {
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // ShowDialog returns bool?. Only an explicit true yields the chosen style. False or
            // null (for example, the window closed from its title bar without OK) yields null.
            return (window.ShowDialog() == true)
                ? window.infoBoxStyle
                : null;
        }

        /// <summary>
        /// Convenience overload for callers that hold a control rather than a window. It finds the
        /// hosting window with NGUI.GetParentWindow and defers to the window overload.
        /// </summary>
        public static InfoBoxStyle Show(Control owner)
        {
            return Show(NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Validation comes before reading, so a failed check leaves infoBoxStyle untouched and the
        /// dialog open.
        /// </summary>
        bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return (true);
            }
            return (false);
        }

        void WriteToControls()
        {
        }

        void ReadFromControls()
        {
            // The as-cast gives null for anything that is not an InfoBoxStyle. Since the items
            // come only from the styles array, a non-null selection always casts successfully.
            infoBoxStyle = listBox.SelectedItem as InfoBoxStyle;
        }

        bool Validate()
        {
            // Nothing selected means nothing to return. The warning text comes from the window
            // resource "noneSelected" and is cast to string. Returning false keeps the dialog open
            // so the user can pick an entry.
            if (listBox.SelectedItem == null)
            {
                MessageBox.Show((string)this.Resources["noneSelected"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return (false);
            }
            return (true);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// OK handler. It sets DialogResult only when Accept succeeds, so an invalid attempt leaves
        /// the window open.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Assigning DialogResult on a window opened with ShowDialog closes it, and
                // ShowDialog then returns true to Show.
                this.DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded, once the controls from InitializeComponent exist.
            this.WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Help command handler. It opens the help for this window through the help helper
            // exposed by NGPluginParagraphFactoryInfoBox.
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryInfoBox.HelpFileHelper, this);
        }
    }
}
