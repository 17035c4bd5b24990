/*
 * Runs a modal WPF dialog that edits a SliderSettings object handed in by the caller, keeps a live
 * preview in step with the controls, and saves or loads settings as XML files. A static Show
 * overload builds the window, and once it is loaded the caller's settings are copied into the
 * controls and into the preview's own SliderSettings. While the dialog is open, the change
 * handlers copy single control values into the preview's settings. Only the OK path, through
 * Accept, reads every control back into the caller's object and sets DialogResult to true, which
 * Show turns into its boolean result. Saving reads the controls into a new object and loading only
 * fills the controls, so neither one writes to the caller's settings.
 */
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using ZalvaRo;
using ZalvaRo.UI;
using System.Xml.Serialization;
using System;
using Brushes = System.Windows.Media.Brushes;

namespace NGPluginParagraphSliderNS
{
    /// <summary>
    /// Window for settings.
    /// </summary>
    public partial class WindowSettings : Window
    {
        #region Properties

        /// <summary>
        /// The caller's object, edited in place: ReadFromControls writes into it only after Accept
        /// succeeds, so the caller sees the new values through its own reference once Show returns
        /// true.
        /// </summary>
        private SliderSettings settings; // settings to edit

        /// <summary>
        /// Current NetGallery-session.
        /// </summary>
        [Category("Common Properties")]
        public NGSession Session
        {
            // Session is a dependency property with a null default, so XAML bindings can reach it
            // through the DataContext set in the constructor.
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        /// <summary>
        /// Dependency-Property for Session.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSettings), new UIPropertyMetadata(null));

        #endregion

        #region Construction

        /// <summary>
        /// Creates and initializes the window-object for settings. 
        /// </summary>
        public WindowSettings(NGSession session, SliderSettings settings)
        {
            // Session is stored before DataContext and InitializeComponent, so bindings created
            // while the XAML loads already find a value.
            Session = session;
            this.settings = settings;
            // The window is its own DataContext, so XAML bindings resolve against properties of
            // this class such as Session.
            DataContext = this;
            InitializeComponent();

            // The preview gets its own SliderSettings after InitializeComponent, because the
            // preview control only exists once the XAML has loaded; the controls themselves are
            // filled later in Window_Loaded.
            preview.Settings = new SliderSettings();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the settings window for the specified settings with NG specific defaults. 
        /// </summary>
        /// <returns>true if settings were accepted; otherwise false</returns>
        public static bool Show(NGSession session, SliderSettings settings)
        {
            // The window is centered on the screen because no owner is given.
            WindowSettings windowMySlider = new WindowSettings(session, settings);
            windowMySlider.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns a nullable bool; only an explicit true counts as accepted, so
            // closing the window or getting null or false all give false.
            return windowMySlider.ShowDialog() == true;
        }
        /// <summary>
        /// Shows the settings window for the specified settings with NG specific defaults. 
        /// </summary>
        /// <returns>true if settings were accepted; otherwise false</returns>
        public static bool Show(NGSession session, SliderSettings settings, Window owner)
        {
            WindowSettings windowMySlider = new WindowSettings(session, settings);
            // Setting the owner keeps the dialog above that window and lets CenterOwner place it
            // in the middle of it.
            windowMySlider.Owner = owner;
            windowMySlider.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return windowMySlider.ShowDialog() == true;
        }
        /// <summary>
        /// Shows the settings window for the specified settings with NG specific defaults. 
        /// </summary>
        /// <returns>true if settings were accepted; otherwise false</returns>
        public static bool Show(NGSession session, SliderSettings settings, Control owner)
        {
            // Finds the window that hosts the control and hands it to the owner overload, so the
            // dialog is centered on that window.
            return Show(session, settings, owner.GetParentWindow());
        }

        /// <summary>
        /// Shows gui for saving settings to XML-file.
        /// </summary>
        private void ShowSaveGui()
        {
            // A new object is filled from the controls, so saving writes what is on screen without
            // touching the caller's settings.
            SliderSettings settingsToSave = new SliderSettings();
            ReadSettingsFromControls(settingsToSave);

            // Extension, filter, title and default file name come from window resources; the start
            // folder is the last folder remembered under the "ngslidersettings" user path.
            SaveFileDialog ofd = new SaveFileDialog()
            {
                DefaultExt = (string)FindResource("extensionSliderSettings"),
                Filter = (string)FindResource("filterSliderSettings"),
                InitialDirectory = NGUserPaths.Instance["ngslidersettings"],
                Title = (string)FindResource("saveSliderSettings"),
                FileName = (string)FindResource("filenameSliderSettings"),
                ValidateNames = true
            };

            // Anything other than true (cancel or close) skips both the save and the folder
            // update.
            if (ofd.ShowDialog(this.GetParentWindow()) == true)
            {
                // The chosen folder is remembered before the write is tried, so it is kept for the
                // next dialog even if saving then fails.
                NGUserPaths.Instance["ngslidersettings"] = Path.GetDirectoryName(ofd.FileName);

                // Any exception from serializing or writing the file is shown as a warning instead
                // of escaping to the caller.
                try
                {
                    SaveSettingsToFile(settingsToSave, ofd.FileName);
                }
                catch (Exception)
                {
                    // The message text and caption both come from resources; the error itself is
                    // not shown.
                    MessageBox.Show((string)FindResource("errorSaveSliderSettings"), (string)FindResource("saveSliderSettings"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// Saves settings to XML-File.
        /// </summary>
        /// <param name="settingsToSave">settings to save</param>
        /// <param name="fileName">name of the XML-file</param>
        private void SaveSettingsToFile(SliderSettings settingsToSave, string fileName)
        {
            // Serializes the whole SliderSettings with XmlSerializer, so only the public members
            // it can handle reach the file.
            XmlSerializer serializer = new XmlSerializer(typeof(SliderSettings));
            // StreamWriter creates or overwrites the file; the using block closes it even if
            // serializing throws, and the exception still goes on to ShowSaveGui.
            using (TextWriter tw = new StreamWriter(fileName))
            {
                serializer.Serialize(tw, settingsToSave);
            }
        }

        /// <summary>
        /// Shows gui for loading settings from XML-file.
        /// </summary>
        private void ShowOpenGui()
        {
            // CheckFileExists makes the dialog itself reject names of files that do not exist, so
            // only existing files reach the loading code.
            OpenFileDialog ofd = new OpenFileDialog()
            {
                DefaultExt = (string)FindResource("extensionSliderSettings"),
                Filter = (string)FindResource("filterSliderSettings"),
                InitialDirectory = NGUserPaths.Instance["ngslidersettings"],
                Title = (string)FindResource("openSliderSettings"),
                CheckFileExists = true
            };

            // Cancelling the dialog leaves the controls and the remembered folder unchanged.
            if (ofd.ShowDialog(this.GetParentWindow()) == true)
            {
                // As with saving, the folder is remembered before the load is tried, whatever the
                // result.
                NGUserPaths.Instance["ngslidersettings"] = Path.GetDirectoryName(ofd.FileName);

                try
                {
                    // Loaded settings only go into the controls and the preview; the caller's
                    // object changes only if the user then presses OK.
                    WriteSettingsToControls(LoadSettingsFromFile(ofd.FileName));
                }
                catch (Exception)
                {
                    // The resource string is used as a format pattern, with the chosen file name,
                    // minus folder and extension, as its argument.
                    MessageBox.Show(string.Format((string)FindResource("errorOpenSliderSettings"), Path.GetFileNameWithoutExtension(ofd.FileName)), (string)FindResource("openSliderSettings"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// Loads settings from XML-File.
        /// </summary>
        /// <returns>Loaded settings</returns>
        /// <param name="filename">name of the XML-file</param>
        private SliderSettings LoadSettingsFromFile(string filename)
        {
            // Deserializes into a new SliderSettings; a missing or malformed file throws, and
            // ShowOpenGui catches that.
            XmlSerializer serializer = new XmlSerializer(typeof(SliderSettings));
            using (TextReader textReader = new StreamReader(filename))
            {
                // The return inside the using block still disposes the reader before the value
                // leaves the method.
                return (SliderSettings)serializer.Deserialize(textReader);
            }
        }

        /// <summary>
        /// Accepts the entered settings and validate them.
        /// </summary>
        /// <returns>true, if settings were accepted</returns>
        private bool Accept()
        {
            // Validate gates the copy: when it returns false, nothing is read into settings and OK
            // leaves the dialog open.
            if (Validate())
            {
                // Copies every control value into the caller's object, so this is the only step
                // that changes what the caller passed in.
                ReadFromControls();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes the settings to the user controls.
        /// </summary>
        private void WriteToControls()
        {
            // Fills the controls from the caller's object; Window_Loaded calls this once, when the
            // window is shown.
            WriteSettingsToControls(settings);
        }
        /// <summary>
        /// Writes the settings to the user controls.
        /// </summary>
        private void WriteSettingsToControls(SliderSettings settingsToWrite)
        {
            // crop
            comboBoxCrop.SelectedRatio = settingsToWrite.Crop;
            // delay
            sliderDelay.Value = settingsToWrite.Delay;
            // Caption
            fontCaption.SelectedFontFamily = settingsToWrite.CaptionFont.FontFamily;
            // The check boxes are nullable; assigning the font's plain bool values leaves each box
            // either checked or unchecked.
            checkBoxCaptionBold.IsChecked = settingsToWrite.CaptionFont.Bold;
            checkBoxCaptionItalic.IsChecked = settingsToWrite.CaptionFont.Italic;
            checkBoxCaptionUppercase.IsChecked = settingsToWrite.CaptionFont.UpperCase;
            colorCaption.SelectedColor = settingsToWrite.CaptionFont.Color;
            colorCaptionBackground.SelectedColor = settingsToWrite.CaptionBackground;
            checkBoxCaptionShadow.IsChecked = settingsToWrite.CaptionShadow;
            fontSizeCaption.SelectedFontSize = settingsToWrite.CaptionFont.FontSize;
            // SubCaption
            fontSubCaption.SelectedFontFamily = settingsToWrite.SubCaptionFont.FontFamily;
            checkBoxSubCaptionBold.IsChecked = settingsToWrite.SubCaptionFont.Bold;
            checkBoxSubCaptionItalic.IsChecked = settingsToWrite.SubCaptionFont.Italic;
            checkBoxSubCaptionUppercase.IsChecked = settingsToWrite.SubCaptionFont.UpperCase;
            colorSubCaption.SelectedColor = settingsToWrite.SubCaptionFont.Color;
            colorSubCaptionBackground.SelectedColor = settingsToWrite.SubCaptionBackground;
            checkBoxSubCaptionShadow.IsChecked = settingsToWrite.SubCaptionShadow;
            fontSizeSubCaption.SelectedFontSize = settingsToWrite.SubCaptionFont.FontSize;
            // Letterbox
            colorLetterbox.SelectedColor = settingsToWrite.Letterbox;
            // Controls
            chkBoxControls.IsChecked = settingsToWrite.Controls;
            // Margin
            sliderMargin.Value = settingsToWrite.Margin;
            // BulletStyle
            comboBoxBulletStyle.SelectedId = settingsToWrite.BulletStyle;
            // BulletColorA
            colorBulletA.SelectedColor = settingsToWrite.BulletColorA;
            // BulletColorB
            colorBulletB.SelectedColor = settingsToWrite.BulletColorB;
            // PrevNextStyle
            comboBoxPrevNextStyle.SelectedId = settingsToWrite.PrevNextStyle;
            // PrevNextColorA
            colorPrevNextA.SelectedColor = settingsToWrite.PrevNextColorA;
            // PrevNextColorB
            colorPrevNextB.SelectedColor = settingsToWrite.PrevNextColorB;

            // set only relevant parts for buildung preview
            preview.Settings.CaptionFont = settingsToWrite.CaptionFont;
            // Setting the controls above may already have raised change handlers, but these direct
            // assignments leave the preview matching settingsToWrite whatever those handlers did;
            // crop, delay, letterbox and controls are not copied because the preview does not get
            // them.
            preview.Settings.CaptionBackground = settingsToWrite.CaptionBackground;
            preview.Settings.CaptionShadow = settingsToWrite.CaptionShadow;
            preview.Settings.SubCaptionFont = settingsToWrite.SubCaptionFont;
            preview.Settings.SubCaptionBackground = settingsToWrite.SubCaptionBackground;
            preview.Settings.SubCaptionShadow = settingsToWrite.SubCaptionShadow;
            preview.Settings.Margin = settingsToWrite.Margin;
            preview.Settings.BulletStyle = settingsToWrite.BulletStyle;
            preview.Settings.BulletColorA = settingsToWrite.BulletColorA;
            preview.Settings.BulletColorB = settingsToWrite.BulletColorB;
            preview.Settings.PrevNextStyle = settingsToWrite.PrevNextStyle;
            preview.Settings.PrevNextColorA = settingsToWrite.PrevNextColorA;
            preview.Settings.PrevNextColorB = settingsToWrite.PrevNextColorB;
        }
        /// <summary>
        /// Reads all settings from user controls.
        /// </summary>
        private void ReadFromControls()
        {
            // Writes into the caller's object; only Accept calls this.
            ReadSettingsFromControls(settings);
        }
        /// <summary>
        /// Reads all settings from user controls.
        /// </summary>
        private void ReadSettingsFromControls(SliderSettings result)
        {
            // crop
            result.Crop = comboBoxCrop.SelectedRatio;
            // delay
            result.Delay = Convert.ToInt32(sliderDelay.Value);
            // Caption
            result.CaptionFont = new NGFont(fontCaption.SelectedFontFamily, Convert.ToInt32(fontSizeCaption.SelectedFontSize), checkBoxCaptionBold.IsChecked == true, checkBoxCaptionItalic.IsChecked == true, checkBoxCaptionUppercase.IsChecked == true, colorCaption.SelectedColor, 0);
            // The font size went through Convert.ToInt32 above, which rounds a fractional size
            // half to even: 10.5 becomes 10 and 11.5 becomes 12.
            result.CaptionBackground = colorCaptionBackground.SelectedColor;
            result.CaptionShadow = checkBoxCaptionShadow.IsChecked == true;
            // Sub Caption
            result.SubCaptionFont = new NGFont(fontSubCaption.SelectedFontFamily, Convert.ToInt32(fontSizeSubCaption.SelectedFontSize), checkBoxSubCaptionBold.IsChecked == true, checkBoxSubCaptionItalic.IsChecked == true, checkBoxSubCaptionUppercase.IsChecked == true, colorSubCaption.SelectedColor, 0);
            result.SubCaptionBackground = colorSubCaptionBackground.SelectedColor;
            result.SubCaptionShadow = checkBoxSubCaptionShadow.IsChecked == true;
            // Letterbox
            result.Letterbox = colorLetterbox.SelectedColor;
            // Controls
            result.Controls = chkBoxControls.IsChecked == true;
            // Margin
            result.Margin = Convert.ToInt32(sliderMargin.Value);
            // BulletStyle
            result.BulletStyle = comboBoxBulletStyle.SelectedId;
            // BulletColorA
            result.BulletColorA = colorBulletA.SelectedColor;
            // BulletColorB
            result.BulletColorB = colorBulletB.SelectedColor;
            // PrevNextStyle
            result.PrevNextStyle = comboBoxPrevNextStyle.SelectedId;
            // PrevNextColorA
            result.PrevNextColorA = colorPrevNextA.SelectedColor;
            // PrevNextColorB
            result.PrevNextColorB = colorPrevNextB.SelectedColor;
        }
        /// <summary>
        /// Validates the entered settings.
        /// </summary>
        /// <returns>true, if settings are valid</returns>
        private bool Validate()
        {
            return true;
        }

        #endregion

        #region Events

        /// <summary>
        /// Handles color change event of CaptionBackground-object.
        /// </summary>
        private void colorCaptionBackground_ColorChanged(Color color)
        {
            // Each color handler writes only its own field into the preview's settings; the
            // caller's object is left alone until OK.
            preview.Settings.CaptionBackground = color;
        }
        private void colorCaption_ColorChanged(Color color)
        {
            // The font is read from the preview, one member is changed and the font is assigned
            // back, so the preview's other font settings stay as they were.
            NGFont currentFont = preview.Settings.CaptionFont;
            currentFont.Color = color;
            preview.Settings.CaptionFont = currentFont;
        }
        private void fontCaption_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the family changes; size, style and color come from the font the preview
            // already has.
            NGFont currentFont = preview.Settings.CaptionFont;
            currentFont.FontFamily = fontCaption.SelectedFontFamily;
            preview.Settings.CaptionFont = currentFont;
        }
        private void fontSizeCaption_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NGFont currentFont = preview.Settings.CaptionFont;
            // The same Convert.ToInt32 rounding applies here as when reading the controls, so the
            // preview and the saved value agree on the size.
            currentFont.FontSize = Convert.ToInt32(fontSizeCaption.SelectedFontSize);
            preview.Settings.CaptionFont = currentFont;
        }
        private void checkBoxCaptionBold_Unchecked(object sender, RoutedEventArgs e)
        {
            NGFont currentFont = preview.Settings.CaptionFont;
            // Reads IsChecked instead of assuming a direction, so the handler gives the correct
            // value whether it runs on check or on uncheck.
            currentFont.Bold = checkBoxCaptionBold.IsChecked == true;
            preview.Settings.CaptionFont = currentFont;
        }
        private void checkBoxCaptionItalic_Checked(object sender, RoutedEventArgs e)
        {
            NGFont currentFont = preview.Settings.CaptionFont;
            currentFont.Italic = checkBoxCaptionItalic.IsChecked == true;
            preview.Settings.CaptionFont = currentFont;
        }
        private void checkBoxCaptionUppercase_Unchecked(object sender, RoutedEventArgs e)
        {
            NGFont currentFont = preview.Settings.CaptionFont;
            currentFont.UpperCase = checkBoxCaptionUppercase.IsChecked == true;
            preview.Settings.CaptionFont = currentFont;
        }
        private void checkBoxCaptionShadow_Checked(object sender, RoutedEventArgs e)
        {
            // The nullable IsChecked is compared with true, so an indeterminate box counts as no
            // shadow.
            preview.Settings.CaptionShadow = checkBoxCaptionShadow.IsChecked == true;
        }
        private void colorSubCaption_ColorChanged(Color color)
        {
            // Same read, change and write-back steps as for the caption font, applied to the sub
            // caption font.
            NGFont currentFont = preview.Settings.SubCaptionFont;
            currentFont.Color = color;
            preview.Settings.SubCaptionFont = currentFont;
        }
        private void colorSubCaptionBackground_ColorChanged(Color color)
        {
            preview.Settings.SubCaptionBackground = color;
        }
        private void fontSubCaption_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NGFont currentFont = preview.Settings.SubCaptionFont;
            currentFont.FontFamily = fontSubCaption.SelectedFontFamily;
            preview.Settings.SubCaptionFont = currentFont;
        }
        private void fontSizeSubCaption_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NGFont currentFont = preview.Settings.SubCaptionFont;
            currentFont.FontSize = Convert.ToInt32(fontSizeSubCaption.SelectedFontSize);
            preview.Settings.SubCaptionFont = currentFont;
        }
        private void checkBoxSubCaptionBold_Checked(object sender, RoutedEventArgs e)
        {
            NGFont currentFont = preview.Settings.SubCaptionFont;
            currentFont.Bold = checkBoxSubCaptionBold.IsChecked == true;
            preview.Settings.SubCaptionFont = currentFont;
        }
        private void checkBoxSubCaptionItalic_Unchecked(object sender, RoutedEventArgs e)
        {
            NGFont currentFont = preview.Settings.SubCaptionFont;
            currentFont.Italic = checkBoxSubCaptionItalic.IsChecked == true;
            preview.Settings.SubCaptionFont = currentFont;
        }
        private void checkBoxSubCaptionUppercase_Checked(object sender, RoutedEventArgs e)
        {
            NGFont currentFont = preview.Settings.SubCaptionFont;
            currentFont.UpperCase = checkBoxSubCaptionUppercase.IsChecked == true;
            preview.Settings.SubCaptionFont = currentFont;
        }
        /// <summary>
        /// As with the caption shadow, this reads the box's current state, so it is right for
        /// either direction of change.
        /// </summary>
        private void checkBoxSubCaptionShadow_Unchecked(object sender, RoutedEventArgs e)
        {
            preview.Settings.SubCaptionShadow = checkBoxSubCaptionShadow.IsChecked == true;
        }
        private void sliderMargin_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The margin is kept as an int; a slider value of 7.6 becomes 8 and 2.5 becomes 2
            // because Convert.ToInt32 rounds half to even.
            preview.Settings.Margin = Convert.ToInt32(sliderMargin.Value);
        }
        private void colorBulletA_ColorChanged(Color color)
        {
            preview.Settings.BulletColorA = color;
        }
        private void colorBulletB_ColorChanged(Color color)
        {
            preview.Settings.BulletColorB = color;
        }
        private void colorPrevNextA_ColorChanged(Color color)
        {
            preview.Settings.PrevNextColorA = color;
        }
        private void colorPrevNextB_ColorChanged(Color color)
        {
            preview.Settings.PrevNextColorB = color;
        }
        private void comboBoxPrevNextStyle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null checks let this handler run while the window is still being built, since
            // the preview and its Settings may not be set yet when the combo box first reports a
            // selection.
            if (preview != null && preview.Settings != null)
            {
                preview.Settings.PrevNextStyle = comboBoxPrevNextStyle.SelectedId;
            }
        }
        private void comboBoxBulletStyle_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (preview != null && preview.Settings != null)
            {
                // Same guard as the prev/next style handler, for the same reason.
                preview.Settings.BulletStyle = comboBoxBulletStyle.SelectedId;
            }
        }

        /// <summary>
        /// Called when user wants to and show help-file.
        /// </summary>
        private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Opens the help linked to this window, using the help helper from the slider factory.
            NGUI.ShowHelpForWindow(NGPluginParagraphFactorySlider.HelpFileHelper, this);
        }
        /// <summary>
        /// Called when user wants to and save settings to file.
        /// </summary>
        private void CommandBindingSave_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Saving works on a copy read from the controls and does not close the dialog.
            ShowSaveGui();
        }
        /// <summary>
        /// Called when user wants to and load settings from file.
        /// </summary>
        private void CommandBindingOpen_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Loading refills the controls and the preview and does not close the dialog.
            ShowOpenGui();
        }
        /// <summary>
        /// Called when canceling.
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Called when accepting.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // When Accept returns false, DialogResult stays unset and the dialog stays open for
            // more edits.
            if (Accept())
            {
                // Setting DialogResult on a modal window closes it and makes ShowDialog return
                // true, which Show passes back to its caller.
                DialogResult = true;
            }
        }
        /// <summary>
        /// Called when window is loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The controls are filled here, once the window is loaded, not in the constructor.
            WriteToControls();
        }
        #endregion
    }
}
