/*
 * Modal dialog that edits the sidebar width choice and the flow and picture-without-text options
 * of an editor control. When loaded, it copies those values from the parent control's own controls
 * into its matching ones. On OK it validates, copies them back, and closes with a true result that
 * Show returns to the caller. Closing any other way leaves the parent control unchanged.
 */
using System.Windows;
using System.Windows.Input;
using ZalvaRo;

namespace NGPluginParagraphTextNS
{
    /// <summary>
    /// Interaction logic for WindowSidebar.xaml
    /// </summary>
    public partial class WindowSidebar : Window
    {
        /// <summary>
        /// The editor control whose check boxes and radio buttons are both the source and the
        /// destination of this dialog's values.
        /// </summary>
        private EditorControlDefault parentControl;

        public WindowSidebar(EditorControlDefault parentControl)
        {
            this.parentControl = parentControl;
            InitializeComponent();
        }

        /// <summary>
        /// Centers the dialog over the window that contains the parent control and blocks until it
        /// closes; returns true only when OK was accepted.
        /// </summary>
        public static bool Show(EditorControlDefault parentControl)
        {
            WindowSidebar windowSidebar = new WindowSidebar(parentControl);
            windowSidebar.Owner = ZalvaRo.UI.NGUI.GetParentWindow(parentControl);
            windowSidebar.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return windowSidebar.ShowDialog() == true;
        }

        /// <summary>
        /// Values are copied back only after Validate succeeds; Validate as written returns true,
        /// so OK always copies.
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
            radioButtonSidebarWidthLarge.IsChecked = parentControl.radioButtonSidebarWidthLarge.IsChecked;
            radioButtonSidebarWidthMedium.IsChecked = parentControl.radioButtonSidebarWidthMedium.IsChecked;
            radioButtonSidebarWidthSmall.IsChecked = parentControl.radioButtonSidebarWidthSmall.IsChecked;
            radioButtonSidebarWidthVeryLarge.IsChecked = parentControl.radioButtonSidebarWidthVeryLarge.IsChecked;
            checkBoxFlow.IsChecked = parentControl.checkBoxFlow.IsChecked;
            checkBoxPictureNoText.IsChecked = parentControl.checkBoxPictureNoText.IsChecked;
            // Visibility is copied in only and never written back, so whether the picture option
            // shows stays decided by the parent control.
            checkBoxPictureNoText.Visibility = parentControl.checkBoxPictureNoText.Visibility;
        }

        private void ReadFromControls()
        {
            parentControl.radioButtonSidebarWidthLarge.IsChecked = radioButtonSidebarWidthLarge.IsChecked;
            parentControl.radioButtonSidebarWidthMedium.IsChecked = radioButtonSidebarWidthMedium.IsChecked;
            parentControl.radioButtonSidebarWidthSmall.IsChecked = radioButtonSidebarWidthSmall.IsChecked;
            parentControl.radioButtonSidebarWidthVeryLarge.IsChecked = radioButtonSidebarWidthVeryLarge.IsChecked;
            parentControl.checkBoxFlow.IsChecked = checkBoxFlow.IsChecked;
            parentControl.checkBoxPictureNoText.IsChecked = checkBoxPictureNoText.IsChecked;
        }

        private bool Validate()
        {
            return true;
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ZalvaRo.UI.NGUI.ShowHelpForWindow(NGPluginParagraphFactoryText.HelpFileHelper, this);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the modal window and makes ShowDialog return true.
                DialogResult = true;
            }
        }

        /// <summary>
        /// Filling the controls on Loaded means each showing starts from the parent control's
        /// current state.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }
    }
}
