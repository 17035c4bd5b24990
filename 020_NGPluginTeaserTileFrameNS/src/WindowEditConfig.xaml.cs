/*
 * Lets the user edit a tile layout's appearance settings in a modal WPF dialog; the settings are
 * kept as a string-to-string dictionary. A static Show overload builds the window around the
 * caller's dictionary. On load, WriteToControls parses each key with a typed GetConfigValue
 * helper, clamping some numbers and falling back to built-in defaults, and fills the controls.
 * Only OK writes back: Accept runs Validate and then ReadFromControls, which overwrites the keys
 * in that same dictionary before DialogResult closes the dialog. The nested Settings class holds
 * the same values as typed fields and serializes them to XML, which Copy, Paste and Defaults use
 * to move values in and out of the controls without touching the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserTileFrameNS
{
    public partial class WindowEditConfig : Window
    {
        /// <summary>
        /// Dependency property holding the session, default null; DataContext is set to the window
        /// itself, so XAML bindings can reach it.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
        DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditConfig), new UIPropertyMetadata(null));
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// The caller's dictionary itself, not a copy: it is read on load and written on OK. It
        /// must be non-null, since every read calls ContainsKey on it.
        /// </summary>
        private Dictionary<String, String> configuration = null;

        /// <summary>
        /// Each ID string is both a dictionary key and the XML element name used by Settings, so
        /// renaming one stops stored values and copied clipboard data from being found.
        /// </summary>
        private const String IDTileColumns = "TileColumns";
        private const String IDTileRatio = "TileRatio";
        private const String IDTileRatioMobile = "TileRatioMobile";
        private const String IDTileRoundedCorners = "TileRoundedCorners";
        private const String IDTilePadding = "TilePadding";
        private const String IDTileMargin = "TileMargin";
        private const String IDTileShadow = "TileShadow";
        private const String IDTileHover = "TileHover";
        private const String IDTileBackgroundColor = "TileBackgroundColor";
        private const String IDTileBackgroundColorFade = "TileBackgroundColorFade";
        private const String IDTileCaptionSize = "TileCaptionSize";
        private const String IDTileCaptionColor = "TileCaptionColor";
        private const String IDTileCaptionBold = "TileCaptionBold";
        private const String IDTileCaptionUppercase = "TileCaptionUppercase";
        private const String IDTileCaptionAlignment = "TileCaptionAlignment";
        private const String IDTileSummarySize = "TileSummarySize";
        private const String IDTileSummaryColor = "TileSummaryColor";
        private const String IDTileSummaryBold = "TileSummaryBold";
        private const String IDTileSummaryUppercase = "TileSummaryUppercase";
        private const String IDTileSummaryAlignment = "TileSummaryAlignment";
        private const String IDTileLinkSize = "TileLinkSize";
        private const String IDTileLinkColor = "TileLinkColor";
        private const String IDTileLinkBackground = "TileLinkBackground";
        private const String IDTileLinkBold = "TileLinkBold";
        private const String IDTileLinkUppercase = "TileLinkUppercase";
        private const String IDTileLinkAlignment = "TileLinkAlignment";
        private const String IDTileIconColor = "TileIconColor";
        private const String IDTileIconSize = "TileIconSize";

        /// <summary>
        /// configuration and Session are assigned and DataContext set before InitializeComponent,
        /// so bindings see them when the XAML loads. Named controls exist only after
        /// InitializeComponent, so the item sources must follow it. The controls are filled later
        /// in Window_Loaded, not here.
        /// </summary>
        public WindowEditConfig(Dictionary<String, String> configuration, NGSession session)
        {
            this.configuration = configuration;
            Session = session;
            DataContext = this;

            InitializeComponent();

            comboBoxSizeCaption.ItemsSource = HTMLSerializer.FontSizes;
            // Each entry maps an Alignments value to a label from the window resources. The
            // Alignments value is what SelectedValue carries, as WriteToControls sets it and
            // ReadFromControls casts it back. Only the summary list below adds Justify.
            comboBoxAlignmentCaption.ItemsSource = new Dictionary<Alignments, string> { { Alignments.Left, (string)Resources["left"] }, { Alignments.Center, (string)Resources["center"] }, { Alignments.Right, (string)Resources["right"] } };

            comboBoxSizeSummary.ItemsSource = HTMLSerializer.FontSizes;
            comboBoxAlignmentSummary.ItemsSource = new Dictionary<Alignments, string> { { Alignments.Left, (string)Resources["left"] }, { Alignments.Center, (string)Resources["center"] }, { Alignments.Right, (string)Resources["right"] }, { Alignments.Justify, (string)Resources["justify"] } };

            comboBoxSizeLink.ItemsSource = HTMLSerializer.FontSizes;
            comboBoxAlignmentLink.ItemsSource = new Dictionary<Alignments, string> { { Alignments.Left, (string)Resources["left"] }, { Alignments.Center, (string)Resources["center"] }, { Alignments.Right, (string)Resources["right"] } };
        }

        #region Accept / Cancel

        /// <summary>
        /// ShowDialog returns a nullable bool, and comparing it with true turns both false and null
        /// into false. The result is therefore true only when OK set DialogResult.
        /// </summary>
        public static Boolean Show(Dictionary<String, String> configuration, NGSession session)
        {
            WindowEditConfig window = new WindowEditConfig(configuration, session);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return (window.ShowDialog() == true);
        }

        /// <summary>
        /// Same as the overload above, but the dialog is owned by and centered on the given window.
        /// </summary>
        public static Boolean Show(Dictionary<String, String> configuration, NGSession session, Window owner)
        {
            WindowEditConfig window = new WindowEditConfig(configuration, session);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return (window.ShowDialog() == true);
        }

        /// <summary>
        /// Forwards to the Window overload with the window that NGUI.GetParentWindow returns for
        /// the control.
        /// </summary>
        public static Boolean Show(Dictionary<String, String> configuration, NGSession session, Control owner)
        {
            return Show(configuration, session, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Validate always returns true, so OK always writes the controls back into the dictionary.
        /// A false result would leave the dictionary untouched and the dialog open, because
        /// ButtonOK_Click sets DialogResult only on true.
        /// </summary>
        private Boolean Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            return false;
        }
        #endregion // Accept / Cancel

        #region Misc
        /// <summary>
        /// Parses an int and clamps it into [minValue, maxValue]: with min 0 and max 100, "250"
        /// gives 100 and "-5" gives 0. A missing key, or text int.TryParse rejects such as "abc" or
        /// "22.5", returns defaultValue, and that default is not clamped.
        /// </summary>
        private int GetConfigValue(String id, int minValue, int maxValue, int defaultValue)
        {
            int v;
            // ContainsKey comes first so the indexer never throws KeyNotFoundException for an
            // absent key.
            if (configuration.ContainsKey(id) && int.TryParse(configuration[id], out v))
            {
                if (v < minValue)
                {
                    return minValue;
                }
                else if (v > maxValue)
                {
                    return maxValue;
                }
                else
                {
                    return v;
                }
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Same parse without bounds, so any int the dictionary holds reaches the control
        /// unchanged.
        /// </summary>
        private int GetConfigValue(String id, int defaultValue)
        {
            int v;
            if (configuration.ContainsKey(id) && int.TryParse(configuration[id], out v))
            {
                return v;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Used for enum settings. For int, Color and Boolean arguments C# picks the matching
        /// non-generic overload over this one, so only Alignments and crop ratios arrive here.
        /// Turning the text into an enum, and any use of defaultValue for a present but unknown
        /// name, is left to NG.StringToEnum.
        /// </summary>
        private T GetConfigValue<T>(String id, T defaultValue) where T : struct
        {
            if (configuration.ContainsKey(id))
            {
                return NG.StringToEnum<T>(configuration[id], defaultValue);
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// A present key is converted by NGColor.ConvertWebColorToRGB, which also receives the
        /// default to fall back on.
        /// </summary>
        private Color GetConfigValue(String id, Color defaultValue)
        {
            if (configuration.ContainsKey(id))
            {
                return NGColor.ConvertWebColorToRGB(configuration[id], defaultValue);
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Unlike the other overloads, defaultValue is used only when the key is missing; a present
        /// value always goes through NG.StringToBool without the default.
        /// </summary>
        private Boolean GetConfigValue(String id, Boolean defaultValue)
        {
            if (configuration.ContainsKey(id))
            {
                return NG.StringToBool(configuration[id]);
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Called from Window_Loaded. Every fallback default here matches the corresponding
        /// Settings field initializer, so a missing key shows the same value as pressing Defaults.
        /// </summary>
        private void WriteToControls()
        {
            // The range comes from the column control's own MinValue and MaxValue, so a stored
            // count outside its choices is pulled to the nearest end.
            comboBoxColumns.SelectedValue = GetConfigValue(IDTileColumns, comboBoxColumns.MinValue, comboBoxColumns.MaxValue, 3);

            comboBoxRatioDesktop.SelectedRatio = GetConfigValue(IDTileRatio, NGPicture.CropSetting.CropRatios.Ratio1by1);
            comboBoxRatioMobile.SelectedRatio = GetConfigValue(IDTileRatioMobile, NGPicture.CropSetting.CropRatios.Ratio1by1);

            textBoxRoundedCorners.Value = GetConfigValue(IDTileRoundedCorners, textBoxRoundedCorners.MinValue, textBoxRoundedCorners.MaxValue, 15);
            textBoxPadding.Value = GetConfigValue(IDTilePadding, textBoxPadding.MinValue, textBoxPadding.MaxValue, 30);
            textBoxMargin.Value = GetConfigValue(IDTileMargin, textBoxMargin.MinValue, textBoxMargin.MaxValue, 30);

            // Shadow bounds are fixed at 0..100 here rather than read from the slider, so "250"
            // shows as 100.
            sliderShadow.Value = GetConfigValue(IDTileShadow, 0, 100, 0);

            Color backgroundColor = GetConfigValue(IDTileBackgroundColor, Color.FromRgb(244,244,244));
            Color backgroundColorFade = GetConfigValue(IDTileBackgroundColorFade, Colors.Transparent);
            colorSelectorBackgroundColor.SelectedColor = backgroundColor;
            // A transparent fade color marks a single-color background, and the fade selector is
            // then seeded with the base color so that switching to fade starts from it. Any other
            // fade color selects fade mode.
            if (backgroundColorFade == Colors.Transparent)
            {
                radioButtonColor.IsChecked = true;
                colorSelectorBackgroundFade.SelectedColor = backgroundColor;
            }
            else
            {
                radioButtonFade.IsChecked = true;
                colorSelectorBackgroundFade.SelectedColor = backgroundColorFade;
            }

            // Cast to double because ReadFromControls(Settings) reads the size back with an
            // is-double test, matching the double values of the size lists. The stored size is not
            // clamped or checked against the list.
            comboBoxSizeCaption.SelectedValue = (double)GetConfigValue(IDTileCaptionSize, 22);
            colorSelectorCaption.SelectedColor = GetConfigValue(IDTileCaptionColor, Color.FromRgb(36, 36, 36));
            checkBoxBoldCaption.IsChecked = GetConfigValue(IDTileCaptionBold, true);
            checkBoxUppercaseCaption.IsChecked = GetConfigValue(IDTileCaptionUppercase, false);
            comboBoxAlignmentCaption.SelectedValue = GetConfigValue(IDTileCaptionAlignment, Alignments.Center);

            comboBoxSizeSummary.SelectedValue = (double)GetConfigValue(IDTileSummarySize, 16);
            colorSelectorSummary.SelectedColor = GetConfigValue(IDTileSummaryColor, Color.FromRgb(36, 36, 36));
            checkBoxBoldSummary.IsChecked = GetConfigValue(IDTileSummaryBold, false);
            checkBoxUppercaseSummary.IsChecked = GetConfigValue(IDTileSummaryUppercase, false);
            comboBoxAlignmentSummary.SelectedValue = GetConfigValue(IDTileSummaryAlignment, Alignments.Center);

            checkBoxHover.IsChecked = GetConfigValue(IDTileHover, false);

            comboBoxSizeLink.SelectedValue = (double)GetConfigValue(IDTileLinkSize, 16);
            colorSelectorLink.SelectedColor = GetConfigValue(IDTileLinkColor, Color.FromRgb(255, 255, 255));
            // The absent-key default here (36,36,36) differs from the fallback handed to the
            // parser (transparent). A missing key shows dark gray; a present key is parsed with
            // transparent as its fallback.
            colorSelectorLinkBackground.SelectedColor = configuration.ContainsKey(IDTileLinkBackground) ? GetConfigValue(IDTileLinkBackground, Colors.Transparent) : Color.FromRgb(36, 36, 36);
            checkBoxBoldLink.IsChecked = GetConfigValue(IDTileLinkBold, false);
            checkBoxUppercaseLink.IsChecked = GetConfigValue(IDTileLinkUppercase, true);
            comboBoxAlignmentLink.SelectedValue = GetConfigValue(IDTileLinkAlignment, Alignments.Center);

            // Uses the int overload without bounds, so the slider gets the stored number as it is.
            sliderIconSize.Value = GetConfigValue(IDTileIconSize, 60);
            colorSelectorIconColor.SelectedColor = GetConfigValue(IDTileIconColor, Colors.Transparent);
            checkBoxHover.IsChecked = GetConfigValue(IDTileHover, false);
        }

        /// <summary>
        /// Typed copy of every dialog value, used by Copy, Paste and Defaults. The field
        /// initializers equal the fallbacks in WriteToControls(), so a new instance represents the
        /// defaults.
        /// </summary>
        public class Settings
        {
            public int TileColumns = 3;
            public NGPicture.CropSetting.CropRatios TileRatio = NGPicture.CropSetting.CropRatios.Ratio1by1;
            public NGPicture.CropSetting.CropRatios TileRatioMobile = NGPicture.CropSetting.CropRatios.Ratio1by1;
            public int TileRoundedCorners = 15;
            public int TilePadding = 30;
            public int TileMargin = 30;
            public int TileShadow = 0;
            public Color TileBackgroundColor = Color.FromRgb(244, 244, 244);
            public Color TileBackgroundColorFade = Colors.Transparent;

            public int TileCaptionSize = 22;
            public Color TileCaptionColor = Color.FromRgb(36, 36, 36);
            public Boolean TileCaptionBold = true;
            public Boolean TileCaptionUppercase = false;
            public Alignments TileCaptionAlignment = Alignments.Center;

            public int TileSummarySize = 16;
            public Color TileSummaryColor = Color.FromRgb(36, 36, 36);
            public Boolean TileSummaryBold = false;
            public Boolean TileSummaryUppercase = false;
            public Alignments TileSummaryAlignment = Alignments.Center;

            public Boolean TileHover = false;

            public int TileLinkSize = 16;
            public Color TileLinkColor = Color.FromRgb(255, 255, 255);
            public Color TileLinkBackground = Color.FromRgb(36, 36, 36);
            public Boolean TileLinkBold = false;
            public Boolean TileLinkUppercase = true;
            public Alignments TileLinkAlignment = Alignments.Center;

            public Color TileIconColor = Colors.Transparent;
            public int TileIconSize = 60;

            /// <summary>
            /// Builds a Settings root with one child element per field, each named by the same ID
            /// constant as its dictionary key and converted by NG or NGColor. The element order
            /// does not matter to ParseString, which looks children up by name.
            /// </summary>
            public override string ToString()
            {
                return new XElement("Settings",
                    new XElement(IDTileColumns, NG.IntToString(TileColumns)),
                    new XElement(IDTileRoundedCorners, NG.IntToString(TileRoundedCorners)),
                    new XElement(IDTilePadding, NG.IntToString(TilePadding)),
                    new XElement(IDTileMargin, NG.IntToString(TileMargin)),
                    new XElement(IDTileBackgroundColor, NGColor.ConvertRGBToWebColor(TileBackgroundColor)),
                    new XElement(IDTileBackgroundColorFade, NGColor.ConvertRGBToWebColor(TileBackgroundColorFade)),
                    new XElement(IDTileCaptionColor, NGColor.ConvertRGBToWebColor(TileCaptionColor)),
                    new XElement(IDTileCaptionSize, NG.IntToString(TileCaptionSize)),
                    new XElement(IDTileCaptionBold, NG.BoolToString(TileCaptionBold)),
                    new XElement(IDTileCaptionUppercase, NG.BoolToString(TileCaptionUppercase)),
                    new XElement(IDTileCaptionAlignment, NG.EnumToString(TileCaptionAlignment)),
                    new XElement(IDTileSummaryColor, NGColor.ConvertRGBToWebColor(TileSummaryColor)),
                    new XElement(IDTileSummarySize, NG.IntToString(TileSummarySize)),
                    new XElement(IDTileSummaryBold, NG.BoolToString(TileSummaryBold)),
                    new XElement(IDTileSummaryUppercase, NG.BoolToString(TileSummaryUppercase)),
                    new XElement(IDTileSummaryAlignment, NG.EnumToString(TileSummaryAlignment)),
                    new XElement(IDTileLinkColor, NGColor.ConvertRGBToWebColor(TileLinkColor)),
                    new XElement(IDTileLinkBackground, NGColor.ConvertRGBToWebColor(TileLinkBackground)),
                    new XElement(IDTileLinkSize, NG.IntToString(TileLinkSize)),
                    new XElement(IDTileLinkBold, NG.BoolToString(TileLinkBold)),
                    new XElement(IDTileLinkUppercase, NG.BoolToString(TileLinkUppercase)),
                    new XElement(IDTileLinkAlignment, NG.EnumToString(TileLinkAlignment)),
                    new XElement(IDTileShadow, NG.IntToString(TileShadow)),
                    new XElement(IDTileRatio, NG.EnumToString(TileRatio)),
                    new XElement(IDTileRatioMobile, NG.EnumToString(TileRatioMobile)),
                    new XElement(IDTileHover, NG.BoolToString(TileHover)),
                    new XElement(IDTileIconSize, NG.IntToString(TileIconSize)),
                    new XElement(IDTileIconColor, NGColor.ConvertRGBToWebColor(TileIconColor))
                    ).ToString();
            }

            /// <summary>
            /// Only elements that are present overwrite fields; absent ones keep the instance's
            /// current values, so the caller seeds the instance first. XElement.Parse throws on
            /// malformed text before any field changes. The root name is not checked, and with
            /// duplicate child names Element returns the first one.
            /// </summary>
            public void ParseString(String data)
            {
                XElement element = XElement.Parse(data);

                // Integers go through NG.StringToInt without range checks, so a pasted column
                // count or padding reaches the controls unclamped.
                if (element.Element(IDTileColumns) != null) { TileColumns = NG.StringToInt(element.Element(IDTileColumns).Value); }

                if (element.Element(IDTileRoundedCorners) != null) { TileRoundedCorners = NG.StringToInt(element.Element(IDTileRoundedCorners).Value); }
                if (element.Element(IDTilePadding) != null) { TilePadding = NG.StringToInt(element.Element(IDTilePadding).Value); }
                if (element.Element(IDTileMargin) != null) { TileMargin = NG.StringToInt(element.Element(IDTileMargin).Value); }

                if (element.Element(IDTileBackgroundColor) != null) { TileBackgroundColor = NGColor.ConvertWebColorToRGB(element.Element(IDTileBackgroundColor).Value, Color.FromRgb(244, 244, 244)); }
                if (element.Element(IDTileBackgroundColorFade) != null) { TileBackgroundColorFade = NGColor.ConvertWebColorToRGB(element.Element(IDTileBackgroundColorFade).Value, Colors.Transparent); }

                if (element.Element(IDTileCaptionColor) != null) { TileCaptionColor = NGColor.ConvertWebColorToRGB(element.Element(IDTileCaptionColor).Value, Color.FromRgb(36, 36, 36)); }
                if (element.Element(IDTileCaptionSize) != null) { TileCaptionSize = NG.StringToInt(element.Element(IDTileCaptionSize).Value); }
                if (element.Element(IDTileCaptionBold) != null) { TileCaptionBold = NG.StringToBool(element.Element(IDTileCaptionBold).Value); }
                if (element.Element(IDTileCaptionUppercase) != null) { TileCaptionUppercase = NG.StringToBool(element.Element(IDTileCaptionUppercase).Value); }
                // The fallback passed here for alignments is Left, and for the desktop ratio below
                // it is Ratio4by3, whereas the field initializers are Center and Ratio1by1.
                if (element.Element(IDTileCaptionAlignment) != null) { TileCaptionAlignment = NG.StringToEnum<Alignments>(element.Element(IDTileCaptionAlignment).Value, Alignments.Left); }

                if (element.Element(IDTileSummaryColor) != null) { TileSummaryColor = NGColor.ConvertWebColorToRGB(element.Element(IDTileSummaryColor).Value, Color.FromRgb(36, 36, 36)); }
                if (element.Element(IDTileSummarySize) != null) { TileSummarySize = NG.StringToInt(element.Element(IDTileSummarySize).Value); }
                if (element.Element(IDTileSummaryBold) != null) { TileSummaryBold = NG.StringToBool(element.Element(IDTileSummaryBold).Value); }
                if (element.Element(IDTileSummaryUppercase) != null) { TileSummaryUppercase = NG.StringToBool(element.Element(IDTileSummaryUppercase).Value); }
                if (element.Element(IDTileSummaryAlignment) != null) { TileSummaryAlignment = NG.StringToEnum<Alignments>(element.Element(IDTileSummaryAlignment).Value, Alignments.Left); }

                if (element.Element(IDTileLinkColor) != null) { TileLinkColor = NGColor.ConvertWebColorToRGB(element.Element(IDTileLinkColor).Value, Color.FromRgb(255, 255, 255)); }
                if (element.Element(IDTileLinkBackground) != null) { TileLinkBackground = NGColor.ConvertWebColorToRGB(element.Element(IDTileLinkBackground).Value, Color.FromRgb(36, 36, 36)); }
                if (element.Element(IDTileLinkSize) != null) { TileLinkSize = NG.StringToInt(element.Element(IDTileLinkSize).Value); }
                if (element.Element(IDTileLinkBold) != null) { TileLinkBold = NG.StringToBool(element.Element(IDTileLinkBold).Value); }
                if (element.Element(IDTileLinkUppercase) != null) { TileLinkUppercase = NG.StringToBool(element.Element(IDTileLinkUppercase).Value); }
                if (element.Element(IDTileLinkAlignment) != null) { TileLinkAlignment = NG.StringToEnum<Alignments>(element.Element(IDTileLinkAlignment).Value, Alignments.Left); }

                if (element.Element(IDTileShadow) != null) { TileShadow = NG.StringToInt(element.Element(IDTileShadow).Value); }
                if (element.Element(IDTileRatio) != null) { TileRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(element.Element(IDTileRatio).Value, NGPicture.CropSetting.CropRatios.Ratio4by3); }
                if (element.Element(IDTileRatioMobile) != null) { TileRatioMobile = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(element.Element(IDTileRatioMobile).Value, NGPicture.CropSetting.CropRatios.Ratio1by1); }

                if (element.Element(IDTileHover) != null) { TileHover = NG.StringToBool(element.Element(IDTileHover).Value); }

                if (element.Element(IDTileIconSize) != null) { TileIconSize = NG.StringToInt(element.Element(IDTileIconSize).Value); }
                if (element.Element(IDTileIconColor) != null) { TileIconColor = NGColor.ConvertWebColorToRGB(element.Element(IDTileIconColor).Value, Colors.Transparent); }
            }
        };

        /// <summary>
        /// Writes every control into the caller's dictionary, overwriting existing keys, and runs
        /// only through Accept. Each value is written in a form that the matching GetConfigValue
        /// overload reads back.
        /// </summary>
        private void ReadFromControls()
        {
            // The column control's SelectedValue is an int (ReadFromControls(Settings) assigns it
            // to an int field), so ToString yields plain digits.
            configuration[IDTileColumns] = comboBoxColumns.SelectedValue.ToString();

            configuration[IDTileRatio] = NG.EnumToString(comboBoxRatioDesktop.SelectedRatio);
            configuration[IDTileRatioMobile] = NG.EnumToString(comboBoxRatioMobile.SelectedRatio);

            // An empty numeric box writes the default (15 here, 30 for padding and margin) rather
            // than leaving the key out.
            configuration[IDTileRoundedCorners] = (textBoxRoundedCorners.Value.HasValue ? textBoxRoundedCorners.Value.Value : 15).ToString();
            configuration[IDTilePadding] = (textBoxPadding.Value.HasValue ? textBoxPadding.Value.Value : 30).ToString();
            configuration[IDTileMargin] = (textBoxMargin.Value.HasValue ? textBoxMargin.Value.Value : 30).ToString();

            // The cast truncates, so a slider at 42.7 is stored as "42".
            configuration[IDTileShadow] = ((int)sliderShadow.Value).ToString();

            configuration[IDTileBackgroundColor] = NGColor.ConvertRGBToWebColor(colorSelectorBackgroundColor.SelectedColor);
            // Solid-color mode writes an empty string rather than a color. On the next load the
            // key is present, so it is parsed by ConvertWebColorToRGB with Transparent as the
            // fallback.
            configuration[IDTileBackgroundColorFade] = radioButtonFade.IsChecked.Value ? NGColor.ConvertRGBToWebColor(colorSelectorBackgroundFade.SelectedColor) : "";

            // A whole double such as 22.0 prints as "22", which int.TryParse in GetConfigValue
            // accepts on the next load. With no selected value, the existing key is left as it
            // was.
            if (comboBoxSizeCaption.SelectedValue != null) configuration[IDTileCaptionSize] = comboBoxSizeCaption.SelectedValue.ToString();
            configuration[IDTileCaptionColor] = NGColor.ConvertRGBToWebColor(colorSelectorCaption.SelectedColor);
            configuration[IDTileCaptionBold] = NG.BoolToString(checkBoxBoldCaption.IsChecked.Value);
            configuration[IDTileCaptionUppercase] = NG.BoolToString(checkBoxUppercaseCaption.IsChecked.Value);
            // Unboxes SelectedValue to Alignments, the key type of the dictionaries the
            // constructor built for these lists.
            configuration[IDTileCaptionAlignment] = NG.EnumToString((Alignments)comboBoxAlignmentCaption.SelectedValue);

            if (comboBoxSizeSummary.SelectedValue != null) configuration[IDTileSummarySize] = comboBoxSizeSummary.SelectedValue.ToString();
            configuration[IDTileSummaryColor] = NGColor.ConvertRGBToWebColor(colorSelectorSummary.SelectedColor);
            configuration[IDTileSummaryBold] = NG.BoolToString(checkBoxBoldSummary.IsChecked.Value);
            configuration[IDTileSummaryUppercase] = NG.BoolToString(checkBoxUppercaseSummary.IsChecked.Value);
            configuration[IDTileSummaryAlignment] = NG.EnumToString((Alignments)comboBoxAlignmentSummary.SelectedValue);

            if (comboBoxSizeLink.SelectedValue != null) configuration[IDTileLinkSize] = comboBoxSizeLink.SelectedValue.ToString();
            configuration[IDTileLinkColor] = NGColor.ConvertRGBToWebColor(colorSelectorLink.SelectedColor);
            // The link background is always written, so after the first OK the absent-key branch
            // in WriteToControls no longer applies to this dictionary.
            configuration[IDTileLinkBackground] = NGColor.ConvertRGBToWebColor(colorSelectorLinkBackground.SelectedColor);
            configuration[IDTileLinkBold] = NG.BoolToString(checkBoxBoldLink.IsChecked.Value);
            configuration[IDTileLinkUppercase] = NG.BoolToString(checkBoxUppercaseLink.IsChecked.Value);
            configuration[IDTileLinkAlignment] = NG.EnumToString((Alignments)comboBoxAlignmentLink.SelectedValue);

            configuration[IDTileIconColor] = NGColor.ConvertRGBToWebColor(colorSelectorIconColor.SelectedColor);
            configuration[IDTileIconSize] = ((int)sliderIconSize.Value).ToString();

            configuration[IDTileHover] = NG.BoolToString(checkBoxHover.IsChecked.Value);
        }

        /// <summary>
        /// Mirror of WriteToControls() fed from Settings fields, with no parsing or clamping; used
        /// by Defaults and Paste.
        /// </summary>
        private void WriteToControls(Settings settings)
        {
            comboBoxColumns.SelectedValue = settings.TileColumns;

            comboBoxRatioDesktop.SelectedRatio = settings.TileRatio;
            comboBoxRatioMobile.SelectedRatio = settings.TileRatioMobile;

            textBoxRoundedCorners.Value = settings.TileRoundedCorners;
            textBoxPadding.Value = settings.TilePadding;
            textBoxMargin.Value = settings.TileMargin;

            sliderShadow.Value = settings.TileShadow;

            colorSelectorBackgroundColor.SelectedColor = settings.TileBackgroundColor;
            // Same transparent-means-single-color rule as the dictionary path, so a Settings value
            // round-trips to the same radio button.
            if (settings.TileBackgroundColorFade == Colors.Transparent)
            {
                radioButtonColor.IsChecked = true;
                colorSelectorBackgroundFade.SelectedColor = settings.TileBackgroundColor;
            }
            else
            {
                radioButtonFade.IsChecked = true;
                colorSelectorBackgroundFade.SelectedColor = settings.TileBackgroundColorFade;
            }

            comboBoxSizeCaption.SelectedValue = (double)settings.TileCaptionSize;
            colorSelectorCaption.SelectedColor = settings.TileCaptionColor;
            checkBoxBoldCaption.IsChecked = settings.TileCaptionBold;
            checkBoxUppercaseCaption.IsChecked = settings.TileCaptionUppercase;
            comboBoxAlignmentCaption.SelectedValue = settings.TileCaptionAlignment;

            comboBoxSizeSummary.SelectedValue = (double)settings.TileSummarySize;
            colorSelectorSummary.SelectedColor = settings.TileSummaryColor;
            checkBoxBoldSummary.IsChecked = settings.TileSummaryBold;
            checkBoxUppercaseSummary.IsChecked = settings.TileSummaryUppercase;
            comboBoxAlignmentSummary.SelectedValue = settings.TileSummaryAlignment;

            comboBoxSizeLink.SelectedValue = (double)settings.TileLinkSize;
            colorSelectorLink.SelectedColor = settings.TileLinkColor;
            colorSelectorLinkBackground.SelectedColor = settings.TileLinkBackground;
            checkBoxBoldLink.IsChecked = settings.TileLinkBold;
            checkBoxUppercaseLink.IsChecked = settings.TileLinkUppercase;
            comboBoxAlignmentLink.SelectedValue = settings.TileLinkAlignment;

            sliderIconSize.Value = settings.TileIconSize;
            colorSelectorIconColor.SelectedColor = settings.TileIconColor;
            checkBoxHover.IsChecked = settings.TileHover;
        }

        /// <summary>
        /// Fills settings from the controls, for Copy and to seed Paste. Unlike ReadFromControls(),
        /// nothing is written to the dictionary.
        /// </summary>
        private void ReadFromControls(Settings settings)
        {
            // Assigned to an int without a cast, so the column control's SelectedValue is typed
            // int.
            settings.TileColumns = comboBoxColumns.SelectedValue;

            settings.TileRatio = comboBoxRatioDesktop.SelectedRatio;
            settings.TileRatioMobile = comboBoxRatioMobile.SelectedRatio;

            settings.TileRoundedCorners = textBoxRoundedCorners.Value.HasValue ? textBoxRoundedCorners.Value.Value : 15;
            settings.TilePadding = textBoxPadding.Value.HasValue ? textBoxPadding.Value.Value : 30;
            settings.TileMargin = textBoxMargin.Value.HasValue ? textBoxMargin.Value.Value : 30;

            settings.TileShadow = (int)sliderShadow.Value;

            settings.TileBackgroundColor = colorSelectorBackgroundColor.SelectedColor;
            // Transparent marks solid-color mode here, where ReadFromControls() writes an empty
            // string instead.
            settings.TileBackgroundColorFade = radioButtonFade.IsChecked.Value ? colorSelectorBackgroundFade.SelectedColor : Colors.Transparent;

            // The reverse cast, unbox to double and then truncate to int. With no size selected
            // (a stored size not in the list), the settings value is kept.
            settings.TileCaptionSize = comboBoxSizeCaption.SelectedValue is double captionSize ? (int)captionSize : settings.TileCaptionSize;
            settings.TileCaptionColor = colorSelectorCaption.SelectedColor;
            settings.TileCaptionBold = checkBoxBoldCaption.IsChecked.Value;
            settings.TileCaptionUppercase = checkBoxUppercaseCaption.IsChecked.Value;
            settings.TileCaptionAlignment = (Alignments)comboBoxAlignmentCaption.SelectedValue;

            settings.TileSummarySize = comboBoxSizeSummary.SelectedValue is double summarySize ? (int)summarySize : settings.TileSummarySize;
            settings.TileSummaryColor = colorSelectorSummary.SelectedColor;
            settings.TileSummaryBold = checkBoxBoldSummary.IsChecked.Value;
            settings.TileSummaryUppercase = checkBoxUppercaseSummary.IsChecked.Value;
            settings.TileSummaryAlignment = (Alignments)comboBoxAlignmentSummary.SelectedValue;

            settings.TileLinkSize = comboBoxSizeLink.SelectedValue is double linkSize ? (int)linkSize : settings.TileLinkSize;
            settings.TileLinkColor = colorSelectorLink.SelectedColor;
            settings.TileLinkBackground = colorSelectorLinkBackground.SelectedColor;
            settings.TileLinkBold = checkBoxBoldLink.IsChecked.Value;
            settings.TileLinkUppercase = checkBoxUppercaseLink.IsChecked.Value;
            settings.TileLinkAlignment = (Alignments)comboBoxAlignmentLink.SelectedValue;

            settings.TileIconSize = (int)sliderIconSize.Value;
            settings.TileIconColor = colorSelectorIconColor.SelectedColor;

            settings.TileHover = checkBoxHover.IsChecked.Value;
        }

        /// <summary>
        /// Replaces only what the controls show; the dictionary changes only if the user then
        /// presses OK.
        /// </summary>
        private void ResetToDefaults()
        {
            Settings settings = new Settings();
            WriteToControls(settings);
        }

        /// <summary>
        /// Checked by Accept before anything is written; a false result keeps the dialog open and
        /// the dictionary unchanged.
        /// </summary>
        private Boolean Validate()
        {
            return true;
        }

        private void ButtonDefaults_Click(object sender, RoutedEventArgs e)
        {
            ResetToDefaults();
        }

        /// <summary>
        /// Empty handler: it leaves DialogResult unset and writes nothing, so the dictionary keeps
        /// its values.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Setting DialogResult to true closes the modal dialog and makes ShowDialog return true,
        /// which Show passes on to its caller. When Accept fails, the window stays open.
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                DialogResult = true;
            }
        }
        #endregion // Misc

        #region Commands

        /// <summary>
        /// Controls are filled on Loaded, after InitializeComponent created them and the
        /// constructor set the item sources that the selections refer to.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginTeaserTileFrame.HelpFileHelper, this);
        }

        /// <summary>
        /// Enables Paste only when the clipboard holds the "NGTileSettings" format that Copy
        /// writes; otherwise CanExecute stays false. Clipboard access can throw while another
        /// process holds the clipboard, so errors are swallowed and the command stays disabled.
        /// </summary>
        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // The as-cast yields null for any other IDataObject implementation, which also
                // leaves paste disabled.
                DataObject dataObject = Clipboard.GetDataObject() as DataObject;
                if (dataObject != null && dataObject.GetDataPresent("NGTileSettings"))
                {
                    e.Handled = true;
                    e.CanExecute = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Exceptions from the clipboard or ParseString are swallowed. When one is raised before
        /// WriteToControls runs, the controls stay as they were.
        /// </summary>
        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                DataObject dataObject = Clipboard.GetDataObject() as DataObject;
                if (dataObject != null)
                {
                    String data = dataObject.GetData("NGTileSettings") as string;
                    if (data != null)
                    {
                        // The instance is seeded from the controls first, so elements missing from
                        // the pasted XML keep their on-screen values instead of reverting to
                        // defaults.
                        Settings settings = new Settings();
                        ReadFromControls(settings);
                        settings.ParseString(data);
                        WriteToControls(settings);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies the current control values, not the dictionary, as Settings XML under the
        /// "NGTileSettings" format that Paste looks for.
        /// </summary>
        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Settings settings = new Settings();
            ReadFromControls(settings);

            Clipboard.SetDataObject(new DataObject("NGTileSettings", settings.ToString()));
        }

        #endregion // Commands

        private void buttonLanguage_Click(object sender, RoutedEventArgs e)
        {
            // Passes the session, a fixed resource path and this window as owner.
            WindowEditLanguageResourceDictionaries.Show(Session, "classes/plugins/ngpluginparagraph/ngpluginparagraphteaser/language/langteaser.xml", this);
        }

        /// <summary>
        /// Justify is offered only in the summary alignment list; the caption and link lists end at
        /// Right.
        /// </summary>
        public enum Alignments {Left, Center, Right, Justify};
    }
}
