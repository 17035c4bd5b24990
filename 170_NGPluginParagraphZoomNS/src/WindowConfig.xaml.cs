/*
 * A modal dialog that edits a caller-supplied LayoutSettings object for a paragraph zoom layout.
 * The static Show overloads create the window and report whether it closed with a DialogResult of
 * true. On load, WriteToControls copies the settings into the combo boxes, color pickers and
 * padding box. On OK, Accept runs Validate and then ReadFromControls, which writes the control
 * values back into that same LayoutSettings instance. The zoom mode selection decides which of the
 * two zoom factor combos is enabled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphZoomNS
{
    /// <summary>
    /// Interaction logic for WindowConfig.xaml
    /// </summary>
    public partial class WindowConfig : Window
    {
        /// <summary>
        /// A plain mutable holder that the dialog updates in place, so the caller sees accepted
        /// changes through its own reference.
        /// </summary>
        public class LayoutSettings
        {
            public NGPluginParagraphZoom.ZoomModes ZoomMode;
            public NGPicture.CropSetting.CropRatios CropRatio;
            public int ZoomFactorLeft;
            public int ZoomFactorRight;
            public NGPluginParagraphZoom.TextAlignments TextAlignment;
            public int TextPadding;
            public Color ColorBackground;
            public Color ColorForeground;
        }

        /// <summary>
        /// This is the caller's object, not a copy; ReadFromControls writes into it only on a
        /// successful OK.
        /// </summary>
        LayoutSettings            layoutSettings;

        public static readonly DependencyProperty SessionProperty =
                DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowConfig),
                        new UIPropertyMetadata(null));

        /// <summary>
        /// Session (see NGSession)
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        #region construction / destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public WindowConfig(NGSession session, LayoutSettings layoutSettings)
        {
            this.Session = session;
            // This must be non-null before the Loaded event runs WriteToControls, which
            // dereferences it.
            this.layoutSettings = layoutSettings;

            InitializeComponent();
        }

        #endregion construction / destruction

        #region public static methods

        public static bool Show(NGSession session, LayoutSettings layoutSettings)
        {
            // ShowDialog returns a nullable bool, so comparing it with true turns both null and
            // false into false.
            return new WindowConfig(session, layoutSettings)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            }.ShowDialog() == true;
        }

        public static bool Show(NGSession session, LayoutSettings layoutSettings, System.Windows.Window owner)
        {
            return new WindowConfig(session, layoutSettings)
            { 
                Owner = owner, 
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            }.ShowDialog() == true;
        }

        public static bool Show(NGSession session, LayoutSettings layoutSettings, System.Windows.Controls.Control owner)
        {
            // Finds the window that contains the control and delegates to the overload that
            // centers on that owner.
            return Show(session, layoutSettings, NGUI.GetParentWindow(owner));
        }

        #endregion public static methods

        #region private methods

        /// <summary>
        /// Accept current values from controls
        /// </summary>
        /// <returns>true if all input is valid and data transferred to properties, else false</returns>
        private bool Accept()
        {
            // ReadFromControls runs only after validation passes, so a failed check leaves the
            // settings untouched.
            if (Validate())
            {
                ReadFromControls();

                return true;
            }

            return false;
        }

        private void WriteToControls()
        {
            // Zoom mode
            switch (layoutSettings.ZoomMode)
            {
                // Combo indices map as 0 TwoPictures, 1 PictureLeft and 2 PictureRight, the
                // inverse of ReadFromControls; any other mode is shown as index 0.
                case NGPluginParagraphZoom.ZoomModes.PictureLeft:
                    comboBoxZoomMode.SelectedIndex = 1;
                    break;
                case NGPluginParagraphZoom.ZoomModes.PictureRight:
                    comboBoxZoomMode.SelectedIndex = 2;
                    break;
                default:
                    comboBoxZoomMode.SelectedIndex = 0;
                    break;
            }

            // Crop
            comboBoxCrop.SelectedRatio = layoutSettings.CropRatio;

            // Zoom factors
            comboBoxZoomFactorLeft.SelectedIndex = layoutSettings.ZoomFactorLeft - 1;
            // Factors are stored 1-based and the combos are 0-based, so factor 3 selects index 2,
            // while a factor of 0 gives -1, which reads back as 0.
            comboBoxZoomFactorRight.SelectedIndex = layoutSettings.ZoomFactorRight - 1;

            // Text alignment
            switch (layoutSettings.TextAlignment)
            {
                // Indices map as 0 Top, 1 Middle and 2 for Bottom or any other value, the inverse
                // of ReadFromControls.
                case NGPluginParagraphZoom.TextAlignments.Top:
                    comboBoxTextAlign.SelectedIndex = 0;
                    break;
                case NGPluginParagraphZoom.TextAlignments.Middle:
                    comboBoxTextAlign.SelectedIndex = 1;
                    break;
                default:
                    comboBoxTextAlign.SelectedIndex = 2;
                    break;
            }

            // Color settings
            colorPickerBackground.SelectedColor = layoutSettings.ColorBackground;
            // UpdateZoomFactor is called explicitly afterwards, so the enabled state matches the
            // loaded mode even when setting the index raises no SelectionChanged event.
            colorPickerForeground.SelectedColor = layoutSettings.ColorForeground;

            // Text padding
            textBoxPadding.Value = layoutSettings.TextPadding;

            // update other controls
            UpdateZoomFactor();
        }

        private void ReadFromControls()
        {
            // ZoomMode
            switch (comboBoxZoomMode.SelectedIndex)
            {
                // Any index other than 1 or 2, including -1 for no selection, becomes TwoPictures.
                case 1:
                    layoutSettings.ZoomMode = NGPluginParagraphZoom.ZoomModes.PictureLeft;
                    break;
                case 2:
                    layoutSettings.ZoomMode = NGPluginParagraphZoom.ZoomModes.PictureRight;
                    break;
                default:
                    layoutSettings.ZoomMode = NGPluginParagraphZoom.ZoomModes.TwoPictures;
                    break;
            }

            // Crop
            layoutSettings.CropRatio = comboBoxCrop.SelectedRatio;

            // Zoom factor
            layoutSettings.ZoomFactorLeft = comboBoxZoomFactorLeft.SelectedIndex + 1;
            // Adding 1 converts the 0-based index back to the factor, so index 0 stores factor 1.
            layoutSettings.ZoomFactorRight = comboBoxZoomFactorRight.SelectedIndex + 1;

            // Text alignment
            switch (comboBoxTextAlign.SelectedIndex)
            {
                // Index 2, -1 or any other value becomes Bottom.
                case 0:
                    layoutSettings.TextAlignment = NGPluginParagraphZoom.TextAlignments.Top;
                    break;
                case 1:
                    layoutSettings.TextAlignment = NGPluginParagraphZoom.TextAlignments.Middle;
                    break;
                default:
                    layoutSettings.TextAlignment = NGPluginParagraphZoom.TextAlignments.Bottom;
                    break;
            }

            // Colors
            layoutSettings.ColorBackground = colorPickerBackground.SelectedColor;
            // The padding below falls back to 20 when the numeric box holds no value.
            layoutSettings.ColorForeground = colorPickerForeground.SelectedColor;

            // Text padding
            layoutSettings.TextPadding = textBoxPadding.Value ?? 20;
        }

        /// <summary>
        /// Validate all input in the controls
        /// </summary>
        /// <returns>true if input is valid, else false</returns>
        private bool Validate()
        {
            // This currently accepts all input, so Accept always goes on to ReadFromControls.
            return true;
        }

        #endregion private methods

        #region ok/cancel buttons

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the modal window and makes Show return true; if
                // Accept fails, the window stays open.
                this.DialogResult = true;
            }
        }

        #endregion ok/cancel buttons

        #region Window_Loaded

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The controls are filled once here, after InitializeComponent has created them and
            // the settings have been stored.
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens help for this window using the factory's help file helper.
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryZoom.HelpFileHelper, this);
        }

        #endregion Window_Loaded

        #region Combo Box / Selection changed

        private void comboBoxZoomMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateZoomFactor();
        }

        private void UpdateZoomFactor()
        {
            // Mode index 0 (two pictures) enables both factor combos, index 1 enables only the
            // left one and index 2 only the right one; for example, index 2 disables the left
            // combo.
            comboBoxZoomFactorLeft.IsEnabled = (comboBoxZoomMode.SelectedIndex == 0) || (comboBoxZoomMode.SelectedIndex == 1);
            comboBoxZoomFactorRight.IsEnabled = (comboBoxZoomMode.SelectedIndex == 0) || (comboBoxZoomMode.SelectedIndex == 2);
        }

        #endregion Combo Box / Selection changed
    }
}
