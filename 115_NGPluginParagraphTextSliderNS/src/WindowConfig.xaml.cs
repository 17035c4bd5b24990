/*
 * Shows a modal dialog that edits a caller-owned LayoutSettings object in place. The static Show
 * overloads create the window and return true only when OK was accepted. Window_Loaded copies the
 * settings into the controls, and the OK handler runs Validate, then ReadFromControls, then sets
 * DialogResult. The settings object is written only on that accepted path, so a cancelled dialog
 * leaves its fields as they were. A stored AutoChange of 0 and slider position 2 are mapped onto
 * each other in both directions.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ZalvaRo.UI;

namespace NGPluginParagraphTextSliderNS
{
    /// <summary>
    /// Interaction logic for WindowConfig.xaml
    /// </summary>
    public partial class WindowConfig : Window
    {
        /// <summary>
        /// Registered as a dependency property with a null default, so it can serve as a binding
        /// source for the window's XAML.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(ZalvaRo.NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public ZalvaRo.NGSession Session { get { return (ZalvaRo.NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

        public static readonly DependencyProperty StyleControllerProperty = DependencyProperty.Register("StyleController", typeof(ZalvaRo.NGStyleController), typeof(WindowConfig), new UIPropertyMetadata(null));
        public ZalvaRo.NGStyleController StyleController { get { return (ZalvaRo.NGStyleController)GetValue(StyleControllerProperty); } set { SetValue(StyleControllerProperty, value); } }

        /// <summary>
        /// A plain field holder passed in by the caller. The dialog reads it on load and overwrites
        /// its fields only when OK is accepted.
        /// </summary>
        public class LayoutSettings
        {
            public string NavStyle;

            public System.Windows.Media.Color ColorBackground;
            public System.Windows.Media.Color ColorForeground;
            public System.Windows.Media.Color ColorFrame;

            public int PaddingLeftRight;
            public int PaddingTopBottom;
            public int PictureSize;
            public int AutoChange;

            public bool RoundPicture;
            public bool DynamicHeight;
        }

        private LayoutSettings layoutSettings;

        /// <summary>
        /// Session and StyleController are set before InitializeComponent, so they are already in
        /// place when the XAML content is built. The controls themselves are filled later, in
        /// Window_Loaded.
        /// </summary>
        public WindowConfig(ZalvaRo.NGSession session, LayoutSettings layoutSettings)
        {
            this.Session = session;
            this.layoutSettings = layoutSettings;

            this.StyleController = new ZalvaRo.NGStyleController(session, "/classes/plugins/ngpluginparagraph/ngpluginparagraphtextslider/styles/");
            InitializeComponent();
        }

        public static bool Show(ZalvaRo.NGSession session, LayoutSettings layoutsettings)
        {
            WindowConfig configWindow = new WindowConfig(session, layoutsettings);
            configWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns a nullable bool, and comparing it with true turns both false and
            // null into false.
            return (configWindow.ShowDialog() == true);
        }

        public static bool Show(ZalvaRo.NGSession session, LayoutSettings layoutsettings, Window owner)
        {
            WindowConfig configWindow = new WindowConfig(session, layoutsettings);
            configWindow.Owner = owner;
            configWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return (configWindow.ShowDialog() == true);
        }

        /// <summary>
        /// Finds the window that hosts the control and passes it to the Window overload, so the
        /// dialog is centred on that window.
        /// </summary>
        public static bool Show(ZalvaRo.NGSession session, LayoutSettings layoutsettings, Control owner)
        {
            return Show(session, layoutsettings, owner.GetParentWindow());
        }

        /// <summary>
        /// Validate must run before ReadFromControls because it may untick the dynamic-height box,
        /// and the read must pick up that change.
        /// </summary>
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
            listBoxStyle.SelectedUID = layoutSettings.NavStyle;

            colorPickerBackground.SelectedColor = layoutSettings.ColorBackground;
            colorPickerForeground.SelectedColor = layoutSettings.ColorForeground;
            colorPickerFrame.SelectedColor = layoutSettings.ColorFrame;

            textBoxPaddingLeftRight.Value = layoutSettings.PaddingLeftRight;
            textBoxPaddingTopBottom.Value = layoutSettings.PaddingTopBottom;
            textBoxPictureSize.Value = layoutSettings.PictureSize;
            checkBoxRoundPicture.IsChecked = layoutSettings.RoundPicture;

            checkBoxDynamicHeight.IsChecked = layoutSettings.DynamicHeight;

            // A stored 0 is shown as slider position 2. For example, AutoChange 0 gives slider 2,
            // and AutoChange 5 gives slider 5.
            sliderAutoChange.Value = layoutSettings.AutoChange == 0 ? 2 : layoutSettings.AutoChange;
        }

        private void ReadFromControls()
        {
            layoutSettings.NavStyle = listBoxStyle.SelectedUID;

            layoutSettings.ColorBackground = colorPickerBackground.SelectedColor;
            layoutSettings.ColorForeground = colorPickerForeground.SelectedColor;
            layoutSettings.ColorFrame = colorPickerFrame.SelectedColor;

            layoutSettings.PaddingLeftRight = textBoxPaddingLeftRight.Value == null ? 0 : textBoxPaddingLeftRight.Value.Value;
            layoutSettings.PaddingTopBottom = textBoxPaddingTopBottom.Value == null ? 0 : textBoxPaddingTopBottom.Value.Value;
            layoutSettings.PictureSize = textBoxPictureSize.Value == null ? 100 : textBoxPictureSize.Value.Value;
            layoutSettings.DynamicHeight = (checkBoxDynamicHeight.IsChecked == true);
            layoutSettings.RoundPicture = (checkBoxRoundPicture.IsChecked == true);

            // This reverses the mapping in WriteToControls. Slider position 2 is stored as 0, and
            // any other position is truncated to int and stored as is, so 4.0 is stored as 4.
            layoutSettings.AutoChange = (int)sliderAutoChange.Value == 2 ? 0 : (int)sliderAutoChange.Value;
        }

        private bool Validate()
        {
            // The prompt appears only when the slider is above 2 and dynamic height is ticked.
            // Cancel aborts the OK, Yes clears dynamic height and continues, and No keeps both
            // settings and continues.
            if ((int)sliderAutoChange.Value > 2 && (checkBoxDynamicHeight.IsChecked == true))
            {
                MessageBoxResult result = MessageBox.Show((string)this.Resources["warningAutoChange"], this.Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation);
                if (result == MessageBoxResult.Cancel)
                {
                    return false;
                }
                else if (result == MessageBoxResult.Yes)
                {
                    checkBoxDynamicHeight.IsChecked = false;
                }
            }

            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is set only when Accept succeeds, so a cancelled validation prompt
            // leaves the dialog open and the settings unchanged.
            if (Accept())
            {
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
