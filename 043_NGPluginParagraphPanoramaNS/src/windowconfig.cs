/*
 * A modal WPF dialog that edits a caller-supplied LayoutSettings object in place: caption
 * position, fade mode, caption color and frame color. The static Show overloads construct the
 * window with a session and the settings, open it modally and report whether it ended through OK.
 * When the window loads, WriteToControls copies the settings into the radio buttons and color
 * selectors. OK runs Accept, which validates and then copies the control values back into the same
 * object. The values are written back only through Accept, so a dialog closed any other way leaves
 * the caller's settings as they were.
 */
using System.Windows;

namespace NGPluginParagraphPanoramaNS
{
    public partial class WindowConfig : Window
    {
        /// <summary>
        /// Values start at 1, so a LayoutSettings left at its default has CaptionPosition 0, which
        /// matches no case in WriteToControls.
        /// </summary>
        public enum CaptionPositions
        {
            BottomLeft = 1,
            BottomRight = 2,
            TopLeft = 3,
            TopRight = 4
        }

        public enum FadeModes
        {
            None = 0,
            Bright = 1,
            Dark = 2
        }

        /// <summary>
        /// The caller's own object, held by reference: ReadFromControls mutates it, so accepted
        /// edits are visible through the caller's variable. It must be non-null by the time the
        /// window loads, because WriteToControls reads from it.
        /// </summary>
        private LayoutSettings layoutSettings;

        #region Public Properties

        #region Session

        /// <summary>
        /// Registered as a dependency property with a null default, so the session can be bound
        /// from XAML.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(nameof(Session), typeof(ZalvaRo.NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));
        [System.ComponentModel.Category("Common Properties")]
        public ZalvaRo.NGSession Session
        {
            get
            {
                return (ZalvaRo.NGSession)this.GetValue(SessionProperty);
            }
            set
            {
                this.SetValue(SessionProperty, value);
            }
        }

        #endregion

        #endregion
        #region Public Methods

        #region Show
        /// <summary>
        /// A mutable reference type with public fields; the dialog edits the instance it is given
        /// rather than returning a new one.
        /// </summary>
        public class LayoutSettings
        {
            public CaptionPositions CaptionPosition;
            public System.Windows.Media.Color CaptionColor;
            public System.Windows.Media.Color FrameColor;
            public FadeModes FadeMode;
        }

        /// <summary>
        /// Returns true only when ShowDialog returns true, which happens when buttonOK_Click sets
        /// DialogResult; a false or null result both map to false.
        /// </summary>
        public static bool Show(
        ZalvaRo.NGSession session,
        LayoutSettings layoutsettings
        )
        {

            WindowConfig windowconfig = new WindowConfig(session, layoutsettings);
            windowconfig.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return windowconfig.ShowDialog() == true;

        }

        public static bool Show(
            ZalvaRo.NGSession session,
            LayoutSettings layoutsettings,
            Window owner
            )
        {

            WindowConfig windowconfig = new WindowConfig(session, layoutsettings);
            // Setting Owner is what lets CenterOwner place the dialog over that window.
            windowconfig.Owner = owner;
            windowconfig.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return windowconfig.ShowDialog() == true;
        }

        public static bool Show(
            ZalvaRo.NGSession session,
            LayoutSettings layoutsettings,
            System.Windows.Controls.Control owner
            )
        {
            // Resolves the window hosting the control and delegates to the owner overload.
            return Show(session, layoutsettings, ZalvaRo.UI.NGUI.GetParentWindow(owner));

        }


        #endregion

        #endregion
        #region Constructors

        /// <summary>
        /// The fields are stored before InitializeComponent; the controls are filled later, by the
        /// Loaded handler, not here.
        /// </summary>
        public WindowConfig(
            ZalvaRo.NGSession session,
            LayoutSettings layoutSettings
            )
        {

            this.Session = session;
            this.layoutSettings = layoutSettings;

            InitializeComponent();

        }

        #endregion

        #region Private Methods

        #region Accept

        /// <summary>
        /// Validate gates the write-back, so a failed validation would leave the settings
        /// untouched. Validate returns true unconditionally, so Accept always reads the controls
        /// and returns true.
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

        #endregion

        #region Write/Read controls

        /// <summary>
        /// Each switch checks one radio button per group; a value with no matching case, such as
        /// CaptionPosition 0, leaves that group as the XAML defines it.
        /// </summary>
        private void WriteToControls()
        {
            switch (layoutSettings.CaptionPosition)
            {
                case CaptionPositions.BottomLeft:
                    radioButtonCaptionPositionBottomLeft.IsChecked= true;
                    break;

                case CaptionPositions.BottomRight:
                    radioButtonCaptionPositionBottomRight.IsChecked= true;
                    break;

                case CaptionPositions.TopLeft:
                    radioButtonCaptionPositionTopLeft.IsChecked = true;
                    break;

                case CaptionPositions.TopRight:
                    radioButtonCaptionPositionTopRight.IsChecked= true;
                    break;

            }
            switch (layoutSettings.FadeMode)
            {
                case FadeModes.None:
                    radioButtonFadeModeNone.IsChecked = true;
                    break;

                case FadeModes.Dark:
                    radioButtonFadeModeDark.IsChecked = true;
                    break;

                case FadeModes.Bright:
                    radioButtonFadeModeBright.IsChecked = true;
                    break;

            }

            this.colorSelectorCaption.SelectedColor = layoutSettings.CaptionColor;
            this.colorSelectorFrame.SelectedColor = layoutSettings.FrameColor;

        }
        /// <summary>
        /// The checks run in sequence without else, so if several buttons in a group were checked,
        /// the last match wins (TopRight over BottomLeft). If none is checked, the previous value
        /// stays.
        /// </summary>
        private void ReadFromControls()
        {

            if (radioButtonCaptionPositionBottomLeft.IsChecked == true)
            {
                layoutSettings.CaptionPosition = CaptionPositions.BottomLeft;
            }
            if (radioButtonCaptionPositionBottomRight.IsChecked == true)
            {
                layoutSettings.CaptionPosition = CaptionPositions.BottomRight;
            }

            if (radioButtonCaptionPositionTopLeft.IsChecked == true)
            {
                layoutSettings.CaptionPosition = CaptionPositions.TopLeft;
            }
            if (radioButtonCaptionPositionTopRight.IsChecked == true)
            {
                layoutSettings.CaptionPosition = CaptionPositions.TopRight;
            }

            if (radioButtonFadeModeNone.IsChecked == true)
            {
                layoutSettings.FadeMode = FadeModes.None;
            }
            if (radioButtonFadeModeDark.IsChecked == true)
            {
                layoutSettings.FadeMode = FadeModes.Dark;
            }
            if (radioButtonFadeModeBright.IsChecked == true)
            {
                layoutSettings.FadeMode = FadeModes.Bright;
            }


            layoutSettings.CaptionColor= this.colorSelectorCaption.SelectedColor;
            layoutSettings.FrameColor= this.colorSelectorFrame.SelectedColor;

        }

        #endregion

        private bool Validate()
        {

            return true;
        }

        #endregion

        #region Event Handlers
        #region Button Event Handlers

        #region hyperLinkDark_Click

        /// <summary>
        /// A preset that sets white caption text with Dark fade mode. It changes only the controls;
        /// nothing reaches layoutSettings until OK is accepted.
        /// </summary>
        private void hyperLinkDark_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            colorSelectorCaption.SelectedColor = System.Windows.Media.Colors.White;
            radioButtonFadeModeDark.IsChecked= true;
        }

        private void hyperLinkBright_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            colorSelectorCaption.SelectedColor = System.Windows.Media.Colors.Black;
            radioButtonFadeModeBright.IsChecked= true;
        }

        #endregion

        #region buttonOK_Click
        private void buttonCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Setting DialogResult to true closes the modal window and makes ShowDialog return true.
        /// When Accept fails, the dialog stays open.
        /// </summary>
        private void buttonOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.Accept())
            {
                this.DialogResult = true;
            }
        }

        #endregion

        /// <summary>
        /// Filling the controls on Loaded guarantees the named controls from InitializeComponent
        /// exist.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            WriteToControls();
        }
        #endregion


        #region HelpCommand_Executed

        private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ZalvaRo.UI.NGUI.ShowHelpForWindow(NGPluginParagraphFactoryPanorama.HelpFileHelper, this);
        }

        #endregion

        #endregion

    }
}
