/*
 * Runs a modal WPF dialog that edits the look of a tile paragraph: background colour or fade,
 * caption and summary text style, rounded corners, padding, shadow, desktop and mobile crop
 * ratios, layout, widths and hover. The nested Settings class holds these values and turns them
 * into an XML string and back. The static Show overloads build the window around a caller's
 * Settings instance and return whether OK was accepted. Window_Loaded copies that instance into
 * the controls, and OK validates and writes the controls back into the same instance, so the
 * caller's object changes only on a successful OK. Copy and paste move a separate Settings
 * snapshot through the clipboard under the "NGTileSettings" format without touching the held
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTilePictureNS {
    /// <summary>
    /// Interaction logic for WindowAdvancedSettings.xaml
    /// </summary>
    public partial class WindowAdvancedSettings : Window {
        #region Data types
        /// <summary>
        /// Holds plain public fields whose initializers are the defaults, so a new Settings() is a
        /// full default set; ToString and ParseString use the same element names so the two
        /// round-trip.
        /// </summary>
        public class Settings {
            #region Public data
            public int TileRoundedCorners = 15;
            public int TilePadding = 30;

            public Color TileBackgroundColor = Color.FromRgb(244, 244, 244);
            /// <summary>
            /// Transparent here means "no fade": ReadFromSettings selects the solid-colour radio
            /// button for it, and WriteToSettings stores Transparent whenever the fade option is
            /// not checked.
            /// </summary>
            public Color TileBackgroundColorFade = Colors.Transparent;

            public Color TileCaptionColor = Color.FromRgb(36, 36, 36);
            public int TileCaptionSize = 22;
            public bool TileCaptionBold = true;
            public bool TileCaptionUppercase = false;
            public NGPluginParagraphTilePicture.Alignments TileCaptionAlignment = NGPluginParagraphTilePicture.Alignments.Center;

            public Color TileSummaryColor = Color.FromRgb(36, 36, 36);
            public int TileSummarySize = 16;
            public bool TileSummaryBold = false;
            public bool TileSummaryUppercase = false;
            public NGPluginParagraphTilePicture.Alignments TileSummaryAlignment = NGPluginParagraphTilePicture.Alignments.Center;

            public int TileShadow = 0;

            /// <summary>
            /// Serialized under the element name "TileRatio", not "TileRatioDesktop"; ParseString
            /// reads the same name, so keep both sides in step if renaming.
            /// </summary>
            public NGPicture.CropSetting.CropRatios TileRatioDesktop = NGPicture.CropSetting.CropRatios.Ratio3by2;
            public NGPicture.CropSetting.CropRatios TileRatioMobile = NGPicture.CropSetting.CropRatios.Ratio3by4;

            public NGPluginParagraphTilePicture.Layouts TileLayout = NGPluginParagraphTilePicture.Layouts.TextTopPictureBottom;
            public int TileTextWidth = 75;
            public int TilePictureWidth = 100;

            public bool TileHover = false;
            #endregion

            #region Public methods
            /// <summary>
            /// Builds one "Settings" root with a child per field, formatting ints, bools and enums
            /// through the NG helpers and colours as web colour strings, and returns the XML text;
            /// the copy command puts this text on the clipboard.
            /// </summary>
            public override string ToString() {
                return new XElement("Settings",
                    new XElement("TileRoundedCorners", NG.IntToString(TileRoundedCorners)),
                    new XElement("TilePadding", NG.IntToString(TilePadding)),

                    new XElement("TileBackgroundColor", NGColor.ConvertRGBToWebColor(TileBackgroundColor)),
                    new XElement("TileBackgroundColorFade", NGColor.ConvertRGBToWebColor(TileBackgroundColorFade)),

                    new XElement("TileCaptionColor", NGColor.ConvertRGBToWebColor(TileCaptionColor)),
                    new XElement("TileCaptionSize", NG.IntToString(TileCaptionSize)),
                    new XElement("TileCaptionBold", NG.BoolToString(TileCaptionBold)),
                    new XElement("TileCaptionUppercase", NG.BoolToString(TileCaptionUppercase)),
                    new XElement("TileCaptionAlignment", NG.EnumToString(TileCaptionAlignment)),

                    new XElement("TileSummaryColor", NGColor.ConvertRGBToWebColor(TileSummaryColor)),
                    new XElement("TileSummarySize", NG.IntToString(TileSummarySize)),
                    new XElement("TileSummaryBold", NG.BoolToString(TileSummaryBold)),
                    new XElement("TileSummaryUppercase", NG.BoolToString(TileSummaryUppercase)),
                    new XElement("TileSummaryAlignment", NG.EnumToString(TileSummaryAlignment)),

                    new XElement("TileShadow", NG.IntToString(TileShadow)),

                    new XElement("TileRatio", NG.EnumToString(TileRatioDesktop)),
                    new XElement("TileRatioMobile", NG.EnumToString(TileRatioMobile)),

                    new XElement("TileLayout", NG.EnumToString(TileLayout)),
                    new XElement("TileTextWidth", NG.IntToString(TileTextWidth)),
                    new XElement("TilePictureWidth", NG.IntToString(TilePictureWidth)),

                    new XElement("TileHover", NG.BoolToString(TileHover))
                    ).ToString();
            }

            /// <summary>
            /// Overlays rather than resets: only fields whose element is present are replaced, and
            /// every other field keeps its current value, so a caller can preload values and let
            /// the string override just what it contains. XElement.Parse throws on malformed XML
            /// before any field is assigned.
            /// </summary>
            public void ParseString(string data) {
                XElement dataElement;

                dataElement = XElement.Parse(data);

                if (dataElement.Element("TileRoundedCorners") != null) {
                    TileRoundedCorners = NG.StringToInt(dataElement.Element("TileRoundedCorners").Value);
                }
                if (dataElement.Element("TilePadding") != null) {
                    TilePadding = NG.StringToInt(dataElement.Element("TilePadding").Value);
                }

                if (dataElement.Element("TileBackgroundColor") != null) {
                    // The second argument given for each colour equals that field's initializer,
                    // except for the summary colour, whose call passes Colors.White.
                    TileBackgroundColor = NGColor.ConvertWebColorToRGB(dataElement.Element("TileBackgroundColor").Value, Color.FromRgb(244, 244, 244));
                }
                if (dataElement.Element("TileBackgroundColorFade") != null) {
                    TileBackgroundColorFade = NGColor.ConvertWebColorToRGB(dataElement.Element("TileBackgroundColorFade").Value, Colors.Transparent);
                }

                if (dataElement.Element("TileCaptionColor") != null) {
                    TileCaptionColor = NGColor.ConvertWebColorToRGB(dataElement.Element("TileCaptionColor").Value, Color.FromRgb(36, 36, 36));
                }
                if (dataElement.Element("TileCaptionSize") != null) {
                    TileCaptionSize = NG.StringToInt(dataElement.Element("TileCaptionSize").Value);
                }
                if (dataElement.Element("TileCaptionBold") != null) {
                    TileCaptionBold = NG.StringToBool(dataElement.Element("TileCaptionBold").Value);
                }
                if (dataElement.Element("TileCaptionUppercase") != null) {
                    TileCaptionUppercase = NG.StringToBool(dataElement.Element("TileCaptionUppercase").Value);
                }
                if (dataElement.Element("TileCaptionAlignment") != null) {
                    // Both alignment parses pass Left as their second argument, while the field
                    // initializers use Center.
                    TileCaptionAlignment = NG.StringToEnum(dataElement.Element("TileCaptionAlignment").Value, NGPluginParagraphTilePicture.Alignments.Left);
                }

                if (dataElement.Element("TileSummaryColor") != null) {
                    TileSummaryColor = NGColor.ConvertWebColorToRGB(dataElement.Element("TileSummaryColor").Value, Colors.White);
                }
                if (dataElement.Element("TileSummarySize") != null) {
                    TileSummarySize = NG.StringToInt(dataElement.Element("TileSummarySize").Value);
                }
                if (dataElement.Element("TileSummaryBold") != null) {
                    TileSummaryBold = NG.StringToBool(dataElement.Element("TileSummaryBold").Value);
                }
                if (dataElement.Element("TileSummaryUppercase") != null) {
                    TileSummaryUppercase = NG.StringToBool(dataElement.Element("TileSummaryUppercase").Value);
                }
                if (dataElement.Element("TileSummaryAlignment") != null) {
                    TileSummaryAlignment = NG.StringToEnum(dataElement.Element("TileSummaryAlignment").Value, NGPluginParagraphTilePicture.Alignments.Left);
                }

                if (dataElement.Element("TileShadow") != null) {
                    TileShadow = NG.StringToInt(dataElement.Element("TileShadow").Value);
                }

                if (dataElement.Element("TileRatio") != null) {
                    // Reads the desktop ratio from the "TileRatio" element, matching the name
                    // ToString writes.
                    TileRatioDesktop = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(dataElement.Element("TileRatio").Value, NGPicture.CropSetting.CropRatios.Ratio3by2);
                }
                if (dataElement.Element("TileRatioMobile") != null) {
                    TileRatioMobile = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(dataElement.Element("TileRatioMobile").Value, NGPicture.CropSetting.CropRatios.Ratio3by4);
                }

                if (dataElement.Element("TileLayout") != null) {
                    TileLayout = NG.StringToEnum<NGPluginParagraphTilePicture.Layouts>(dataElement.Element("TileLayout").Value, NGPluginParagraphTilePicture.Layouts.TextTopPictureBottom);
                }
                if (dataElement.Element("TileTextWidth") != null) {
                    TileTextWidth = NG.StringToInt(dataElement.Element("TileTextWidth").Value);
                }
                if (dataElement.Element("TilePictureWidth") != null) {
                    TilePictureWidth = NG.StringToInt(dataElement.Element("TilePictureWidth").Value);
                }
                if (dataElement.Element("TileHover") != null) {
                    TileHover = NG.StringToBool(dataElement.Element("TileHover").Value);
                }
            }
            #endregion
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Stored as a dependency property so the session can take part in WPF binding; its default
        /// is null.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowAdvancedSettings), new UIPropertyMetadata(null));
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        #endregion

        #region Private data
        /// <summary>
        /// The caller's instance passed to the constructor; only ReadFromControls, reached through
        /// a successful Accept, writes into it.
        /// </summary>
        private Settings settings;
        #endregion

        #region Public methods
        /// <summary>
        /// ShowDialog returns a nullable bool, and only an explicit true counts: null or false
        /// (window closed without OK) both give false.
        /// </summary>
        public static bool Show(NGSession session, Settings settings) {
            WindowAdvancedSettings window;
            bool? result;

            window = new WindowAdvancedSettings(session, settings) { WindowStartupLocation = WindowStartupLocation.CenterScreen };
            result = window.ShowDialog();

            return (result == true);
        }

        /// <summary>
        /// Same as the overload above, but the dialog is owned by and centred over the given
        /// window.
        /// </summary>
        public static bool Show(NGSession session, Settings settings, Window owner) {
            WindowAdvancedSettings window;
            bool? result;

            window = new WindowAdvancedSettings(session, settings) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            result = window.ShowDialog();

            return (result == true);
        }

        /// <summary>
        /// Resolves the control's containing window with NGUI.GetParentWindow and delegates to the
        /// window-owner overload.
        /// </summary>
        public static bool Show(NGSession session, Settings settings, Control owner) {
            return Show(session, settings, NGUI.GetParentWindow(owner));
        }
        #endregion

        #region Construction
        /// <summary>
        /// Session and settings are stored first, but items sources are filled only after
        /// InitializeComponent, because the combo boxes and the Resources lookups for "left",
        /// "center", "right" and "justify" exist only once the XAML is loaded. Control values are
        /// not set here; Window_Loaded does that.
        /// </summary>
        public WindowAdvancedSettings(NGSession session, Settings settings) {
            Session = session;
            this.settings = settings;

            InitializeComponent();

            // ReadFromSettings sets SelectedValue as a double and WriteToSettings only accepts a
            // double back, so the size lists are matched by double values.
            comboBoxSizeCaption.ItemsSource = HTMLSerializer.FontSizes;

            comboBoxAlignmentCaption.ItemsSource = new Dictionary<NGPluginParagraphTilePicture.Alignments, string>() {
                { NGPluginParagraphTilePicture.Alignments.Left, (string)Resources["left"] },
                { NGPluginParagraphTilePicture.Alignments.Center, (string)Resources["center"] },
                { NGPluginParagraphTilePicture.Alignments.Right, (string)Resources["right"] }
            };

            comboBoxSizeSummary.ItemsSource = HTMLSerializer.FontSizes;

            // The summary alignment list has four entries, adding Justify, while the caption list
            // has three.
            comboBoxAlignmentSummary.ItemsSource = new Dictionary<NGPluginParagraphTilePicture.Alignments, string>() {
                { NGPluginParagraphTilePicture.Alignments.Left, (string)Resources["left"] },
                { NGPluginParagraphTilePicture.Alignments.Center, (string)Resources["center"] },
                { NGPluginParagraphTilePicture.Alignments.Right, (string)Resources["right"] },
                { NGPluginParagraphTilePicture.Alignments.Justify, (string)Resources["justify"] }
            };

            // The list order is the order shown in the dropdown; five layouts are offered.
            comboBoxLayout.ItemsSource = new List<NGPluginParagraphTilePicture.Layouts>() {
                NGPluginParagraphTilePicture.Layouts.PictureTopTextBottom,
                NGPluginParagraphTilePicture.Layouts.TextTopPictureBottom,
                NGPluginParagraphTilePicture.Layouts.PictureLeftTextRight,
                NGPluginParagraphTilePicture.Layouts.TextLeftPictureRight,
                NGPluginParagraphTilePicture.Layouts.Picture
            };
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Writes into the held settings only after Validate passes; on failure nothing is written
        /// and false keeps the dialog open.
        /// </summary>
        private bool Accept() {
            if (Validate()) {
                ReadFromControls();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Named from the controls' side: it pushes the held settings into the controls by calling
        /// ReadFromSettings with them.
        /// </summary>
        private void WriteToControls() {
            ReadFromSettings(settings);
        }

        /// <summary>
        /// Takes the instance as a parameter so the paste command can show a temporary Settings
        /// without touching the held one.
        /// </summary>
        private void ReadFromSettings(Settings settings) {
            colorSelectorBackgroundColor.SelectedColor = settings.TileBackgroundColor;
            // In solid mode the fade selector is seeded with the main background colour, so
            // switching to fade starts from it; for example a background of (244,244,244) with
            // Transparent fade shows that grey in both selectors.
            if (settings.TileBackgroundColorFade == Colors.Transparent) {
                radioButtonColor.IsChecked = true;
                colorSelectorBackgroundFade.SelectedColor = settings.TileBackgroundColor;
            } else {
                radioButtonFade.IsChecked = true;
                colorSelectorBackgroundFade.SelectedColor = settings.TileBackgroundColorFade;
            }

            checkBoxBoldCaption.IsChecked = settings.TileCaptionBold;
            colorSelectorCaption.SelectedColor = settings.TileCaptionColor;
            // Cast to double because SelectedValue matches items by equality and a boxed int 22
            // does not equal a boxed double 22.0, so an int would select nothing.
            comboBoxSizeCaption.SelectedValue = (double)settings.TileCaptionSize;
            checkBoxUppercaseCaption.IsChecked = settings.TileCaptionUppercase;
            comboBoxAlignmentCaption.SelectedValue = settings.TileCaptionAlignment;

            checkBoxBoldSummary.IsChecked = settings.TileSummaryBold;
            colorSelectorSummary.SelectedColor = settings.TileSummaryColor;
            comboBoxSizeSummary.SelectedValue = (double)settings.TileSummarySize;
            checkBoxUppercaseSummary.IsChecked = settings.TileSummaryUppercase;
            comboBoxAlignmentSummary.SelectedValue = settings.TileSummaryAlignment;

            textBoxRoundedCorners.Value = settings.TileRoundedCorners;
            textBoxPadding.Value = settings.TilePadding;

            comboBoxRatioDesktop.SelectedRatio = settings.TileRatioDesktop;
            comboBoxRatioMobile.SelectedRatio = settings.TileRatioMobile;

            sliderShadow.Value = settings.TileShadow;

            comboBoxLayout.SelectedValue = settings.TileLayout;
            sliderPictureWidth.Value = settings.TilePictureWidth;
            sliderTextWidth.Value = settings.TileTextWidth;

            checkBoxHover.IsChecked = settings.TileHover;
        }

        /// <summary>
        /// Named from the controls' side: it reads the controls into the held settings through
        /// WriteToSettings.
        /// </summary>
        private void ReadFromControls() {
            WriteToSettings(settings);
        }

        /// <summary>
        /// Fills the given instance from the controls; the size fallbacks read this.settings, the
        /// held instance, not the parameter, even when copying into a fresh Settings.
        /// </summary>
        private void WriteToSettings(Settings settings) {
            settings.TileBackgroundColor = colorSelectorBackgroundColor.SelectedColor;
            // The fade colour is stored only when the fade radio button is checked; otherwise
            // Transparent is saved, which ReadFromSettings reads back as solid mode.
            settings.TileBackgroundColorFade = (radioButtonFade.IsChecked.Value ? colorSelectorBackgroundFade.SelectedColor : Colors.Transparent);

            settings.TileCaptionBold = (bool)checkBoxBoldCaption.IsChecked;
            settings.TileCaptionColor = colorSelectorCaption.SelectedColor;
            // With no double selected the held size is kept; Convert.ToInt32 rounds to the nearest
            // even integer on a tie, so 16.5 becomes 16 and 17.5 becomes 18.
            settings.TileCaptionSize = comboBoxSizeCaption.SelectedValue is double captionSize ? Convert.ToInt32(captionSize) : this.settings.TileCaptionSize;
            settings.TileCaptionUppercase = (bool)checkBoxUppercaseCaption.IsChecked;
            // The unboxing cast needs an alignment to be selected in the combo box.
            settings.TileCaptionAlignment = (NGPluginParagraphTilePicture.Alignments)comboBoxAlignmentCaption.SelectedValue;

            // Validate checks these two values are not null before Accept and Copy call this; a
            // null value makes the cast throw.
            settings.TileRoundedCorners = (int)textBoxRoundedCorners.Value;
            settings.TilePadding = (int)textBoxPadding.Value;

            settings.TileSummaryBold = (bool)checkBoxBoldSummary.IsChecked;
            settings.TileSummaryColor = colorSelectorSummary.SelectedColor;
            settings.TileSummarySize = comboBoxSizeSummary.SelectedValue is double summarySize ? Convert.ToInt32(summarySize) : this.settings.TileSummarySize;
            settings.TileSummaryUppercase = (bool)checkBoxUppercaseSummary.IsChecked;
            settings.TileSummaryAlignment = (NGPluginParagraphTilePicture.Alignments)comboBoxAlignmentSummary.SelectedValue;

            // The (int) casts on slider values truncate toward zero, so 12.7 becomes 12.
            settings.TileShadow = (int)sliderShadow.Value;
            settings.TileRatioDesktop = comboBoxRatioDesktop.SelectedRatio;
            settings.TileRatioMobile = comboBoxRatioMobile.SelectedRatio;

            settings.TileLayout = (NGPluginParagraphTilePicture.Layouts)comboBoxLayout.SelectedValue;
            settings.TilePictureWidth = (int)sliderPictureWidth.Value;
            settings.TileTextWidth = (int)sliderTextWidth.Value;

            settings.TileHover = (bool)checkBoxHover.IsChecked;
        }

        /// <summary>
        /// Checks only the two numeric boxes, corners first, then padding; at the first empty one
        /// it shows that resource's message, moves focus there and stops.
        /// </summary>
        private bool Validate() {
            if (textBoxRoundedCorners.Value == null) {
                MessageBox.Show((string)Resources["illegalRoundedCorners"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxRoundedCorners.FocusEx();

                return false;
            }

            if (textBoxPadding.Value == null) {
                MessageBox.Show((string)Resources["illegalPadding"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxPadding.FocusEx();
                
                return false;
            }

            return true;
        }
        #endregion

        #region Event handling
        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Setting DialogResult to true closes the modal window and makes ShowDialog return true;
        /// if Accept fails the window stays open.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            if (Accept()) {
                DialogResult = true;
            }
        }

        /// <summary>
        /// Runs after the constructor has set the items sources, so the selected values written
        /// here can match existing items.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            WriteToControls();
        }

        /// <summary>
        /// Snapshots the on-screen values into a new Settings rather than the held instance, so
        /// copying never commits edits; the data goes on the clipboard as XML under the
        /// "NGTileSettings" format.
        /// </summary>
        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e) {
            if (Validate()) {
                Settings settings = new Settings();                
                WriteToSettings(settings);
                Clipboard.SetDataObject(new DataObject("NGTileSettings", settings.ToString()));
            }
        }

        /// <summary>
        /// Seeds a new Settings from the current controls, then lets ParseString overlay the
        /// clipboard values, so any element missing from the clipboard keeps what is on screen. The
        /// result goes back to the controls only, not to the held settings, and any exception,
        /// including malformed XML or an empty numeric box, makes the paste do nothing.
        /// </summary>
        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e) {
            try {
                if (Clipboard.GetDataObject() is DataObject data) {
                    String text = data.GetData("NGTileSettings") as String;
                    if (text != null) {
                        Settings settings = new Settings();
                        WriteToSettings(settings);
                        settings.ParseString(text);
                        ReadFromSettings(settings);
                    }
                }
            } catch (Exception) {
                // No valid data in clipboard
            }
        }

        /// <summary>
        /// Enables paste only when the clipboard holds the "NGTileSettings" format; otherwise, or
        /// if clipboard access throws, CanExecute stays at its default of false.
        /// </summary>
        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            try {
                if ((Clipboard.GetDataObject() is DataObject data) && (data.GetDataPresent("NGTileSettings"))) {
                    e.Handled = true;
                    e.CanExecute = true;
                }
            } catch (Exception) {
                // No valid data in clipboard
            }
        }

        /// <summary>
        /// Opens help for this window through the factory's HelpFileHelper.
        /// </summary>
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTilePicture.HelpFileHelper, this);
        }
        #endregion
    }
}
