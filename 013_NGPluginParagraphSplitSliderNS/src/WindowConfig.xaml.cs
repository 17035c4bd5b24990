/*
 * Runs a modal WPF dialog that edits a caller-owned settings object in place for a paragraph split
 * slider plugin. The constructor keeps a reference to the settings and builds two style
 * controllers before InitializeComponent, so they already hold values when the markup loads. The
 * Loaded handler copies the settings into the controls. Pressing OK runs Accept, which copies the
 * control values back and sets DialogResult. Show returns true only when the dialog closed through
 * that path, and in every other case the caller's object is left unchanged.
 */
namespace NGPluginParagraphSplitSliderNS
{
    using Microsoft.Win32;
    using ZalvaRo;
    using ZalvaRo.UI;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaktionslogik für WindowConfig.xaml
    /// </summary>
    public partial class WindowConfig : Window
    {
        /// <summary>
        /// The value lives in the WPF property system through SessionProperty rather than in a
        /// field, and it stays null until the constructor assigns it.
        /// </summary>
        [Category("Common Properties")]
        public NGSession Session
        {
            get
            {
                return (NGSession)this.GetValue(WindowConfig.SessionProperty);
            }
            set
            {
                this.SetValue(WindowConfig.SessionProperty, value);
            }
        }
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowConfig), new UIPropertyMetadata(null));
        [Category("Common Properties")]
        public NGStyleController StyleController
        {
            get
            {
                return (NGStyleController)this.GetValue(WindowConfig.StyleControllerProperty);
            }
            set
            {
                this.SetValue(WindowConfig.StyleControllerProperty, value);
            }
        }
        public static readonly DependencyProperty StyleControllerProperty = DependencyProperty.Register("StyleController", typeof(NGStyleController), typeof(WindowConfig), new UIPropertyMetadata(null));
        public NGStyleController MoreStyleController
        {
            get
            {
                return (NGStyleController)this.GetValue(WindowConfig.MoreStyleControllerProperty);
            }
            set
            {
                this.SetValue(WindowConfig.MoreStyleControllerProperty, value);
            }
        }
        public static readonly DependencyProperty MoreStyleControllerProperty = DependencyProperty.Register("MoreStyleController", typeof(NGStyleController), typeof(WindowConfig), new UIPropertyMetadata(null));

        /// <summary>
        /// The settings.
        /// </summary>
        private WindowConfig.Settings settings;
        /// <summary>
        /// Plain mutable fields that the caller and the dialog share by reference, so values
        /// accepted in the dialog are visible to the caller as soon as Show returns true.
        /// </summary>
        public class Settings
        {
            public NGPluginParagraphSplitSlider.PicturePositions PicturePosition;
            public NGPluginParagraphSplitSlider.PictureWidths PictureWidth;
            public System.Windows.Media.Color ColorForeground;
            public System.Windows.Media.Color ColorBackground;
            public NGPicture.CropSetting.CropRatios CropRatio;
            /// <summary>
            /// Expected as an integer followed by "%" or "px", for example "10%". WriteToControls
            /// calls EndsWith on it, so it must not be null.
            /// </summary>
            public string PicturePadding;
            /// <summary>
            /// Bound to sliderAutoChange, where 0 is shown with the "null" resource text.
            /// </summary>
            public int AutoChange;
            public string BulletStyle;
            public string MoreStyle;
            public bool Panorama;
        }


        /// <summary>
        /// Stores the settings reference without copying it. ReadFromControls later writes straight
        /// into that object.
        /// </summary>
        public WindowConfig(NGSession session, WindowConfig.Settings settings)
        {
            this.Session = session;
            this.settings = settings;

            // Style-controllers

            this.StyleController = new NGStyleController(session, @"/classes/plugins/ngpluginparagraph/ngpluginparagraphsplitslider/styles/");
            this.MoreStyleController = new NGStyleController(session, @"/classes/plugins/ngpluginparagraph/ngpluginparagraphsplitslider/stylesmore/");

            // Init

            InitializeComponent();
        }




        /// <summary>
        /// Show dialog in windowed mode
        /// </summary>
        public static bool Show(NGSession session, WindowConfig.Settings settings)
        {
            WindowConfig dlg = new WindowConfig(session, settings);
            dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // ShowDialog returns a nullable bool, so both false and null, such as closing through
            // the title bar, map to false.
            bool? result = dlg.ShowDialog();
            return result == true;
        }

        /// <summary>
        /// Show dialog in windowed mode, and with a specific owner window
        /// </summary>
        public static bool Show(NGSession session, WindowConfig.Settings settings, Window owner)
        {
            WindowConfig dlg = new WindowConfig(session, settings);
            dlg.Owner = owner;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            bool? result = dlg.ShowDialog();
            return result == true;
        }

        /// <summary>
        /// Show dialog in windowed mode, and with a specific owner window
        /// </summary>
        public static bool Show(NGSession session, WindowConfig.Settings settings, Control owner)
        {
            // Resolves the control's parent window through NGUI.GetParentWindow and reuses the
            // Window overload, so the dialog is centered on that window.
            return Show(session, settings, NGUI.GetParentWindow(owner));
        }



        /// <summary>
        /// Accept user input.
        /// </summary>
        private bool Accept()
        {
            // Control values are copied into the settings only after Validate succeeds, so
            // rejected input leaves the caller's object untouched.
            if (this.Validate())
            {
                // Read from Controls

                this.ReadFromControls();

                // OK

                return true;
            }

            // NOK
            return false;
        }

        /// <summary>
        /// Write to Controls.
        /// </summary>
        private void WriteToControls()
        {
            // The default label shares the Right branch, so any value other than Left selects the
            // Right radio button.
            switch (this.settings.PicturePosition)
            {
                case NGPluginParagraphSplitSlider.PicturePositions.Left:
                    radioButtonPicturePositionLeft.IsChecked = true;
                    break;

                default:
                case NGPluginParagraphSplitSlider.PicturePositions.Right:
                    radioButtonPicturePositionRight.IsChecked = true;
                    break;
            }

            // Any value that is not Wider or Smaller falls through to the Equal radio button.
            switch (this.settings.PictureWidth)
            {
                case NGPluginParagraphSplitSlider.PictureWidths.Wider:
                    radioButtonPictureWidthWider.IsChecked = true;
                    break;

                case NGPluginParagraphSplitSlider.PictureWidths.Smaller:
                    radioButtonPictureWidthSmaller.IsChecked = true;
                    break;

                default:
                case NGPluginParagraphSplitSlider.PictureWidths.Equal:
                    radioButtonPictureWidthEqual.IsChecked = true;
                    break;
            }

            colorSelectorBackground.SelectedColor = this.settings.ColorBackground;
            colorSelectorForeground.SelectedColor = this.settings.ColorForeground;
            comboBoxCropRatio.SelectedRatio = settings.CropRatio;

            // The unit suffix is stripped and the remainder is parsed. "15%" removes one character
            // and gives slider 15 with unit index 0, while "8px" removes two and gives slider 8
            // with index 1. int.Parse throws FormatException when the remaining text is not an
            // integer, for example "1.5%".
            if (this.settings.PicturePadding.EndsWith("%"))
            {
                this.sliderPadding.Value = int.Parse(this.settings.PicturePadding.Substring(0, this.settings.PicturePadding.Length - 1));
                this.comboBoxPadding.SelectedIndex = 0;
            }
            else if (this.settings.PicturePadding.EndsWith("px"))
            {
                this.sliderPadding.Value = int.Parse(this.settings.PicturePadding.Substring(0, this.settings.PicturePadding.Length - 2));
                this.comboBoxPadding.SelectedIndex = 1;
            }
            else
            {
                // With no recognised suffix, the slider keeps its value from the markup and only
                // the unit falls back to index 0.
                this.comboBoxPadding.SelectedIndex = 0;
            }

            this.sliderAutoChange.Value = this.settings.AutoChange;

            this.listBoxBulletStyle.SelectedUID = this.settings.BulletStyle;
            this.listBoxMoreStyle.SelectedUID = this.settings.MoreStyle;
            
            checkBoxPanorama.IsChecked = this.settings.Panorama;
        }

        /// <summary>
        /// Read from Controls.
        /// </summary>
        private void ReadFromControls()
        {
            // The radio buttons are checked one by one and the last checked one wins. If none is
            // checked, the previous value is kept.
            if (radioButtonPicturePositionLeft.IsChecked == true)
                this.settings.PicturePosition = NGPluginParagraphSplitSlider.PicturePositions.Left;

            if (radioButtonPicturePositionRight.IsChecked == true)
                this.settings.PicturePosition = NGPluginParagraphSplitSlider.PicturePositions.Right;

            if (radioButtonPictureWidthEqual.IsChecked == true)
                this.settings.PictureWidth = NGPluginParagraphSplitSlider.PictureWidths.Equal;

            if (radioButtonPictureWidthSmaller.IsChecked == true)
                this.settings.PictureWidth = NGPluginParagraphSplitSlider.PictureWidths.Smaller;

            if (radioButtonPictureWidthWider.IsChecked == true)
                this.settings.PictureWidth = NGPluginParagraphSplitSlider.PictureWidths.Wider;

            this.settings.ColorBackground = colorSelectorBackground.SelectedColor;
            this.settings.ColorForeground = colorSelectorForeground.SelectedColor;
            this.settings.CropRatio = comboBoxCropRatio.SelectedRatio;

            // The padding string is rebuilt from the slider value and the selected unit, so slider
            // 10 with index 1 gives "10px". Any other index leaves PicturePadding as it was.
            if (this.comboBoxPadding.SelectedIndex == 0)
                this.settings.PicturePadding = $"{this.sliderPadding.Value}%";

            if (this.comboBoxPadding.SelectedIndex == 1)
                this.settings.PicturePadding = $"{this.sliderPadding.Value}px";

            // The cast truncates the slider's double toward zero, so 4.7 is stored as 4.
            this.settings.AutoChange = (int)this.sliderAutoChange.Value;

            this.settings.BulletStyle = this.listBoxBulletStyle.SelectedUID;
            this.settings.MoreStyle = this.listBoxMoreStyle.SelectedUID;
            
            // IsChecked is a nullable bool, so an indeterminate (null) state is stored as false.
            this.settings.Panorama = checkBoxPanorama.IsChecked == true;
        }

        /// <summary>
        /// Validate user input.
        /// </summary>
        private bool Validate()
        {
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Setting DialogResult to true closes the modal window and makes ShowDialog return true.
        /// When Accept returns false, the window stays open.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Check

            if (this.Accept())
            {
                // OK
                DialogResult = true;
            }
        }

        /// <summary>
        /// The controls are filled on Loaded rather than in the constructor, so the named controls
        /// built by InitializeComponent already exist.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.WriteToControls();
        }

        /// <summary>
        /// Refreshes the label whenever the slider moves. A value of 0 uses the "null" resource
        /// string, and any other value is put into the "more" format string, so 5 fills its {0}
        /// placeholder.
        /// </summary>
        private void sliderAutoChange_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.sliderAutoChange.Value == 0)
            {
                textBlockAutoChange.Text = (string)this.Resources["null"];
            }
            else
            {
                textBlockAutoChange.Text = string.Format((string)this.Resources["more"], sliderAutoChange.Value);
            }
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the help associated with the plugin factory's help file helper and passes this
            // window to NGUI.ShowHelpForWindow.
            NGUI.ShowHelpForWindow(NGPluginParagraphFactorySplitSlider.HelpFileHelper, this);
        }
    }
}
