/*
 * Plays the exclamation sound and shows a modal warning that can be turned off for the rest of the
 * process. A static flag records the user's choice to hide it; once the flag is set, ShowWarning
 * returns true without opening a window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Media;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowWarningShopParagraph.xaml
    /// </summary>
    public partial class WindowWarningShopParagraph : Window
    {
        /// <summary>
        /// Static, so the choice applies to every later call in this process and is not stored
        /// anywhere else.
        /// </summary>
        private static bool hideWarning = false;

        public WindowWarningShopParagraph()
        {
            InitializeComponent();
            // Runs in the constructor, so the sound plays each time the window is actually
            // created.
            SystemSounds.Exclamation.Play();
        }

        public static bool ShowWarning()
        {
            // While the warning is suppressed, callers get true, as if OK had been pressed.
            if (hideWarning)
                return true;

            WindowWarningShopParagraph warningShopParagraph = new WindowWarningShopParagraph();
            warningShopParagraph.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return warningShopParagraph.ShowDialog() == true;
        }

        public static bool ShowWarning(Window owner)
        {
            if (hideWarning)
                return true;

            WindowWarningShopParagraph warningShopParagraph = new WindowWarningShopParagraph();
            warningShopParagraph.Owner = owner;
            warningShopParagraph.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return warningShopParagraph.ShowDialog() == true;
        }

        public static bool ShowWarning(Control owner)
        {
            return ShowWarning(NGUI.GetParentWindow(owner));
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Only OK updates the flag, so closing the window any other way leaves it unchanged
            // and ShowDialog returns false.
            hideWarning = checkBoxHideWarning.IsChecked == true;
            DialogResult = true;
        }
    }
}
