/*
 * Dialog for editing a OneOfThreeSettings object. It keeps the caller's object in `settings` and
 * fills the controls from it when the window loads. Every control change is copied into a separate
 * preview.Settings object, so the caller's object stays untouched while the user edits. OK runs
 * Accept, which writes the control values back into the caller's object. Save, Open and Design
 * move values between the controls and a fresh settings object, going through ReadFromControls or
 * WriteToControls. The static Show overloads return true only when OK set DialogResult.
 */
using System.Windows.Media;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;
using System.Xml.Linq;
using System.IO;
using System;
using System.Windows.Input;
using Microsoft.Win32;

namespace NGPluginParagraphOneOfThreeNS
{
    /// <summary>
    /// Interaktionslogik für WindowEditSettings.xaml
    /// </summary>
    public partial class WindowEditSettings : Window
    {
        /// <summary>
        /// Backing store for Session, registered with a null default.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditSettings), new UIPropertyMetadata(null));

        /// <summary>
        /// Object handed in by the caller; it is written only by Accept, and the controls are
        /// filled from it in Window_Loaded.
        /// </summary>
        private OneOfThreeSettings settings;

        /// <summary>
        /// Holds the values 0 to 20; the constructor fills it.
        /// </summary>
        public int[] Widths { get; private set; }

        /// <summary>
        /// Holds the values 0 to 60; the constructor fills it.
        /// </summary>
        public int[] Offsets { get; private set; }

        public WindowEditSettings(NGSession session, OneOfThreeSettings settings)
        {
            Session = session;
            this.settings = settings;

            // Both arrays are filled before InitializeComponent, so anything that reads them while
            // the markup loads sees every entry.
            Widths = new int[21];
            for (int i = 0; i <= 20; i++)
            {
                Widths[i] = i;
            }

            Offsets = new int[61];
            for (int i = 0; i <= 60; i++)
            {
                Offsets[i] = i;
            }

            InitializeComponent();
            // Set after InitializeComponent because the named preview element only exists after
            // that call. The fresh object keeps live edits away from the caller's settings until
            // OK is pressed.
            preview.Settings = new OneOfThreeSettings();
        }

        #region properties
        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        #endregion

        #region static methods
        /// <summary>
        /// Opens the dialog modally, centred on screen. ShowDialog returns a nullable bool, so both
        /// a null and a false result become false here.
        /// </summary>
        public static bool Show(NGSession session, OneOfThreeSettings settings)
        {
            WindowEditSettings window = new WindowEditSettings(session, settings);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Same as the screen-centred overload, but the dialog is owned by and centred on the given
        /// window.
        /// </summary>
        public static bool Show(NGSession session, OneOfThreeSettings settings, Window owner)
        {
            WindowEditSettings window = new WindowEditSettings(session, settings);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Resolves the window that NGUI.GetParentWindow returns for the control, then uses the
        /// owner-window overload.
        /// </summary>
        public static bool Show(NGSession session, OneOfThreeSettings settings, Control owner)
        {
            return Show(session, settings, NGUI.GetParentWindow(owner));
        }
        #endregion

        /// <summary>
        /// Copies the control values into the caller's settings only after Validate succeeds; when
        /// it returns false, nothing is written and the caller's object is unchanged.
        /// </summary>
        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls(settings);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Used at load, after Open and after Design. Setting SelectedValue can raise the
        /// SelectionChanged handlers, which also update the preview. Programmatic IsChecked changes
        /// do not raise Click, so the checkbox and radio values for the preview are also set
        /// explicitly at the end.
        /// </summary>
        private void WriteToControls(OneOfThreeSettings newSettings)
        {
            comboBorderWidthTop.SelectedValue = newSettings.BorderWidthTop;
            comboBorderWidthLeft.SelectedValue = newSettings.BorderWidthLeft;
            comboBorderWidthRight.SelectedValue = newSettings.BorderWidthRight;
            comboBorderWidthBottom.SelectedValue = newSettings.BorderWidthBottom;
            colorBackground.SelectedColor = newSettings.BackgroundColor;
            colorForeground.SelectedColor = newSettings.ForegroundColor;
            colorColBorder.SelectedColor = newSettings.ColBorderColor;
            checkBoxDropShadow.IsChecked = newSettings.DropShadow;
            comboBorderRadius.SelectedValue = newSettings.BorderRadius;

            comboBorderWidthTopPrimary.SelectedValue = newSettings.BorderWidthTopPrimary;
            comboBorderWidthLeftPrimary.SelectedValue = newSettings.BorderWidthLeftPrimary;
            comboBorderWidthRightPrimary.SelectedValue = newSettings.BorderWidthRightPrimary;
            comboBorderWidthBottomPrimary.SelectedValue = newSettings.BorderWidthBottomPrimary;
            colorBackgroundPrimary.SelectedColor = newSettings.BackgroundColorPrimary;
            colorForegroundPrimary.SelectedColor = newSettings.ForegroundColorPrimary;
            colorColBorderPrimary.SelectedColor = newSettings.ColBorderColorPrimary;
            checkBoxDropShadowPrimary.IsChecked = newSettings.DropShadowPrimary;
            comboBorderRadiusPrimary.SelectedValue = newSettings.BorderRadiusPrimary;

            comboOffset.SelectedValue = newSettings.Offset;
            comboSpacing.SelectedValue = newSettings.Spacing;
            checkBoxPanorama.IsChecked = newSettings.Panorma;
            // PanoramaMaxWidth goes only into the control; the preview block below does not copy
            // Panorama or padding values.
            textBoxMaxWidth.Value = newSettings.PanoramaMaxWidth;

            comboPaddingHorizontal.SelectedValue = newSettings.HorizontalPadding;
            comboPaddingVertical.SelectedValue = newSettings.VerticalPadding;

            checkBoxBiggerPrimary.IsChecked = newSettings.BiggerPrimary;

            // background
            switch (newSettings.BackgroundMode)
            {
                // Colour A is shown for "color" and for "fade"; colour B is shown only for "fade".
                case "none": radioBackgroundNone.IsChecked = true;
                    colorBackgroundA.Visibility = Visibility.Hidden;
                    colorBackgroundB.Visibility = Visibility.Hidden;
                    break;
                case "color": radioBackgroundColor.IsChecked = true;
                    colorBackgroundA.Visibility = Visibility.Visible;
                    colorBackgroundB.Visibility = Visibility.Hidden;
                    break;
                case "fade": radioBackgroundFade.IsChecked = true;
                    colorBackgroundA.Visibility = Visibility.Visible;
                    colorBackgroundB.Visibility = Visibility.Visible;
                    break;
            }
            preview.Settings.BackgroundMode = newSettings.BackgroundMode;            
            colorBackgroundA.SelectedColor = newSettings.BackgroundColorA;
            colorBackgroundB.SelectedColor = newSettings.BackgroundColorB;


            // preview 
            preview.Settings.BorderWidthTop = (int)comboBorderWidthTop.SelectedValue;
            preview.Settings.BorderWidthLeft = (int)comboBorderWidthLeft.SelectedValue;
            preview.Settings.BorderWidthRight = (int)comboBorderWidthRight.SelectedValue;
            preview.Settings.BorderWidthBottom = (int)comboBorderWidthBottom.SelectedValue;
            preview.Settings.ColBorderColor = colorColBorder.SelectedColor;
            preview.Settings.BackgroundColor = colorBackground.SelectedColor;
            preview.Settings.ForegroundColor = colorForeground.SelectedColor;
            preview.Settings.BorderRadius = (int)comboBorderRadius.SelectedValue;
            preview.Settings.DropShadow = (bool)checkBoxDropShadow.IsChecked;

            preview.Settings.BorderWidthTopPrimary = (int)comboBorderWidthTopPrimary.SelectedValue;
            preview.Settings.BorderWidthLeftPrimary = (int)comboBorderWidthLeftPrimary.SelectedValue;
            preview.Settings.BorderWidthRightPrimary = (int)comboBorderWidthRightPrimary.SelectedValue;
            preview.Settings.BorderWidthBottomPrimary = (int)comboBorderWidthBottomPrimary.SelectedValue;
            preview.Settings.BorderRadiusPrimary = (int)comboBorderRadiusPrimary.SelectedValue;
            preview.Settings.ForegroundColorPrimary = colorForegroundPrimary.SelectedColor;
            preview.Settings.ColBorderColorPrimary = colorColBorderPrimary.SelectedColor;
            preview.Settings.BackgroundColorPrimary = colorBackgroundPrimary.SelectedColor;
            preview.Settings.DropShadowPrimary = (bool)checkBoxDropShadowPrimary.IsChecked;

            preview.Settings.Offset = (int)comboOffset.SelectedValue;
            preview.Settings.Spacing = (int)comboSpacing.SelectedValue;
            preview.Settings.BiggerPrimary = checkBoxBiggerPrimary.IsChecked.Value;
        }

        /// <summary>
        /// Copies every control into the given object, overwriting its fields. Accept passes the
        /// caller's object; Save passes a fresh one, so the caller's settings are unchanged.
        /// </summary>
        private void ReadFromControls(OneOfThreeSettings newSettings)
        {
            newSettings.BorderWidthTop = (int)comboBorderWidthTop.SelectedValue;
            newSettings.BorderWidthLeft = (int)comboBorderWidthLeft.SelectedValue;
            newSettings.BorderWidthRight = (int)comboBorderWidthRight.SelectedValue;
            newSettings.BorderWidthBottom = (int)comboBorderWidthBottom.SelectedValue;
            newSettings.BackgroundColor = colorBackground.SelectedColor;
            newSettings.ForegroundColor = colorForeground.SelectedColor;
            newSettings.ColBorderColor = colorColBorder.SelectedColor;
            newSettings.DropShadow = (bool)checkBoxDropShadow.IsChecked;
            newSettings.BorderRadius = (int)comboBorderRadius.SelectedValue;

            newSettings.BorderWidthTopPrimary = (int)comboBorderWidthTopPrimary.SelectedValue;
            newSettings.BorderWidthLeftPrimary = (int)comboBorderWidthLeftPrimary.SelectedValue;
            newSettings.BorderWidthRightPrimary = (int)comboBorderWidthRightPrimary.SelectedValue;
            newSettings.BorderWidthBottomPrimary = (int)comboBorderWidthBottomPrimary.SelectedValue;
            newSettings.BackgroundColorPrimary = colorBackgroundPrimary.SelectedColor;
            newSettings.ForegroundColorPrimary = colorForegroundPrimary.SelectedColor;
            newSettings.ColBorderColorPrimary = colorColBorderPrimary.SelectedColor;
            newSettings.DropShadowPrimary = (bool)checkBoxDropShadowPrimary.IsChecked;
            newSettings.BorderRadiusPrimary = (int)comboBorderRadiusPrimary.SelectedValue;

            newSettings.Offset = (int)comboOffset.SelectedValue;
            newSettings.Spacing = (int)comboSpacing.SelectedValue;
            newSettings.Panorma = (bool)checkBoxPanorama.IsChecked;
            // An empty max-width box is stored as 1000; for example, clearing the field and
            // pressing OK saves PanoramaMaxWidth = 1000.
            newSettings.PanoramaMaxWidth = (!textBoxMaxWidth.Value.HasValue ? 1000 : textBoxMaxWidth.Value.Value);

            newSettings.HorizontalPadding = (int)comboPaddingHorizontal.SelectedValue;
            newSettings.VerticalPadding = (int)comboPaddingVertical.SelectedValue;

            // The three ifs run in order, so a later checked radio overrides an earlier one. When
            // none is checked, BackgroundMode keeps whatever value the target object already had.
            if (radioBackgroundNone.IsChecked.Value) newSettings.BackgroundMode = "none";
            if (radioBackgroundColor.IsChecked.Value) newSettings.BackgroundMode = "color";
            if (radioBackgroundFade.IsChecked.Value) newSettings.BackgroundMode = "fade";
            // Both colours are stored whatever the mode, including colours whose pickers are
            // hidden.
            newSettings.BackgroundColorA = colorBackgroundA.SelectedColor;
            newSettings.BackgroundColorB = colorBackgroundB.SelectedColor;

            newSettings.BiggerPrimary = checkBoxBiggerPrimary.IsChecked.Value;
        }

        private bool Validate()
        {
            // none
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Setting DialogResult to true closes the modal dialog and makes Show return true. When
        /// Accept fails, the window stays open.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept()) DialogResult = true;
        }

        /// <summary>
        /// Populates the controls from the caller's settings once the window has loaded, which also
        /// seeds the preview through WriteToControls.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls(settings);
        }


        /// <summary>
        /// This handler and the ones below mirror a single control into preview.Settings, so the
        /// preview follows each edit without touching the caller's object.
        /// </summary>
        private void comboBorderWidthTop_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            preview.Settings.BorderWidthTop = (int)comboBorderWidthTop.SelectedValue;
        }

        private void comboBorderWidthLeft_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            preview.Settings.BorderWidthLeft = (int)comboBorderWidthLeft.SelectedValue;
        }

        private void comboBorderWidthRight_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            preview.Settings.BorderWidthRight = (int)comboBorderWidthRight.SelectedValue;
        }

        private void comboBorderWidthBottom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            preview.Settings.BorderWidthBottom = (int)comboBorderWidthBottom.SelectedValue;
        }

        /// <summary>
        /// The colour handlers ignore their color argument and read SelectedColor from the picker
        /// itself.
        /// </summary>
        private void colorColBorder_ColorChanged(Color color)
        {
            preview.Settings.ColBorderColor = colorColBorder.SelectedColor;
        }

        private void colorBackground_ColorChanged(Color color)
        {
            preview.Settings.BackgroundColor = colorBackground.SelectedColor;
        }

        private void colorForeground_ColorChanged(Color color)
        {
            preview.Settings.ForegroundColor = colorForeground.SelectedColor;
        }

        private void comboBorderRadius_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            preview.Settings.BorderRadius = (int)comboBorderRadius.SelectedValue;
        }

        /// <summary>
        /// Click fires only on user interaction, which is why WriteToControls sets DropShadow on
        /// the preview directly.
        /// </summary>
        private void checkBoxDropShadow_Click(object sender, RoutedEventArgs e)
        {
            preview.Settings.DropShadow = (bool)checkBoxDropShadow.IsChecked;
        }




        private void comboBorderWidthTopPrimary_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            preview.Settings.BorderWidthTopPrimary = (int)comboBorderWidthTopPrimary.SelectedValue;
        }

        private void comboBorderWidthLeftPrimary_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            preview.Settings.BorderWidthLeftPrimary = (int)comboBorderWidthLeftPrimary.SelectedValue;
        }

        private void comboBorderWidthRightPrimary_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            preview.Settings.BorderWidthRightPrimary = (int)comboBorderWidthRightPrimary.SelectedValue;
        }

        private void comboBorderWidthBottomPrimary_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            preview.Settings.BorderWidthBottomPrimary = (int)comboBorderWidthBottomPrimary.SelectedValue;
        }

        private void comboBorderRadiusPrimary_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            preview.Settings.BorderRadiusPrimary = (int)comboBorderRadiusPrimary.SelectedValue;
        }

        private void colorForegroundPrimary_ColorChanged(Color color)
        {
            preview.Settings.ForegroundColorPrimary = colorForegroundPrimary.SelectedColor;
        }

        private void colorColBorderPrimary_ColorChanged(Color color)
        {
            preview.Settings.ColBorderColorPrimary = colorColBorderPrimary.SelectedColor;
        }

        private void colorBackgroundPrimary_ColorChanged(Color color)
        {
            preview.Settings.BackgroundColorPrimary = colorBackgroundPrimary.SelectedColor;
        }

        private void checkBoxDropShadowPrimary_Click(object sender, RoutedEventArgs e)
        {
            preview.Settings.DropShadowPrimary = (bool)checkBoxDropShadowPrimary.IsChecked;
        }

        private void comboOffset_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            preview.Settings.Offset = (int)comboOffset.SelectedValue;
        }

        private void comboSpacing_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            preview.Settings.Spacing = (int)comboSpacing.SelectedValue;
        }


        /// <summary>
        /// These three radio handlers repeat the visibility rules from the switch in
        /// WriteToControls and set the preview's mode to the matching string.
        /// </summary>
        private void radioBackgroundNone_Click(object sender, RoutedEventArgs e)
        {
            colorBackgroundA.Visibility = Visibility.Hidden;
            colorBackgroundB.Visibility = Visibility.Hidden;
            preview.Settings.BackgroundMode = "none";
        }

        private void radioBackgroundColor_Click(object sender, RoutedEventArgs e)
        {
            colorBackgroundA.Visibility = Visibility.Visible;
            colorBackgroundB.Visibility = Visibility.Hidden;
            preview.Settings.BackgroundMode = "color";
        }

        private void radioBackgroundFade_Click(object sender, RoutedEventArgs e)
        {
            colorBackgroundA.Visibility = Visibility.Visible;
            colorBackgroundB.Visibility = Visibility.Visible;
            preview.Settings.BackgroundMode = "fade";
        }


        private void colorBackgroundA_ColorChanged(Color color)
        {
            preview.Settings.BackgroundColorA = colorBackgroundA.SelectedColor;
        }

        private void colorBackgroundB_ColorChanged(Color color)
        {
            preview.Settings.BackgroundColorB = colorBackgroundB.SelectedColor;
        }

        /// <summary>
        /// IsChecked.Value throws if the checkbox is ever in the indeterminate (null) state.
        /// </summary>
        private void checkBoxBiggerPrimary_Click(object sender, RoutedEventArgs e)
        {
            preview.Settings.BiggerPrimary = checkBoxBiggerPrimary.IsChecked.Value;
        }

        /// <summary>
        /// Opens help for this window, using the help file helper from
        /// NGPluginParagraphFactoryOneOfThree.
        /// </summary>
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryOneOfThree.HelpFileHelper, this);
        }

        /// <summary>
        /// Exports the current control values, not the caller's settings, to an XML file. The
        /// folder picked is stored under "ngoneofthree" in NGUserPaths before writing, so it is
        /// remembered even when the write fails.
        /// </summary>
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.DefaultExt = (string)FindResource("extensionOneOfThree");
            dialog.Filter = (string)FindResource("filterOneOfThree");
            dialog.InitialDirectory = NGUserPaths.Instance["ngoneofthree"];
            dialog.Title = (string)FindResource("saveOneOfThree");
            dialog.FileName = (string)FindResource("filenameOneOfThree");
            dialog.ValidateNames = true;
            if (dialog.ShowDialog(NGUI.GetParentWindow(this)) == true)
            {
                NGUserPaths.Instance["ngoneofthree"] = Path.GetDirectoryName(dialog.FileName);

                try
                {
                    // A fresh object is filled, so saving never changes the caller's settings or
                    // the preview.
                    OneOfThreeSettings apply = new OneOfThreeSettings();

                    ReadFromControls(apply);

                    apply.ToXmlDocument().Save(dialog.FileName);
                }
                catch (Exception)
                {
                    MessageBox.Show((string)FindResource("errorSaveOneOfThree"), (string)FindResource("saveOneOfThree"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }


        /// <summary>
        /// Loads an XML file into a fresh settings object and shows it in the controls. The
        /// caller's settings only change if the user then presses OK.
        /// </summary>
        private void buttonOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.DefaultExt = (string)FindResource("extensionOneOfThree");
            dialog.Filter = (string)FindResource("filterOneOfThree");
            dialog.InitialDirectory = NGUserPaths.Instance["ngoneofthree"];
            dialog.Title = (string)FindResource("openOneOfThree");
            dialog.CheckFileExists = true;
            if (dialog.ShowDialog(NGUI.GetParentWindow(this)) == true)
            {
                NGUserPaths.Instance["ngoneofthree"] = Path.GetDirectoryName(dialog.FileName);
                try
                {
                    OneOfThreeSettings apply = new OneOfThreeSettings();
                    // If parsing throws, WriteToControls is never reached, so the controls keep
                    // their previous values.
                    apply.ParseXmlDocument(XDocument.Load(dialog.FileName));

                    WriteToControls(apply);
                }
                catch (Exception)
                {
                    // The warning text is the errorOpenOneOfThree resource, formatted with the
                    // file name without its extension.
                    MessageBox.Show(String.Format((string)FindResource("errorOpenOneOfThree"), Path.GetFileNameWithoutExtension(dialog.FileName)), (string)FindResource("openOneOfThree"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// Lets the user pick a stored design through WindowSelectDesign and loads it into the
        /// controls. A null result leaves every control and the preview as they were.
        /// </summary>
        private void buttonDesign_Click(object sender, RoutedEventArgs e)
        {
            OneOfThreeSettings apply = WindowSelectDesign.SelectDesign(this);
            if (apply != null)
            {
                WriteToControls(apply);
            }            
        }
    }
}
