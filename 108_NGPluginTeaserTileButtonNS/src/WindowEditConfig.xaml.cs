/*
 * Shows a modal WPF dialog that edits a tile-button configuration held as a string dictionary,
 * plus a nested Settings class that holds the same options as typed fields. On Loaded,
 * WriteToControls fills the controls from the dictionary, clamping, parsing or defaulting each
 * entry. OK runs Accept, which writes every control back into the same dictionary object the
 * caller passed in and closes the dialog with a true result. Copy and paste move a Settings
 * snapshot through the clipboard as XML under a custom format name, and the defaults button loads
 * a fresh Settings into the controls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserTileButtonNS
{
    //############################################################################
    // WindowEditConfig
    //############################################################################

    /// <summary>
    /// Logique d'interaction pour WindowEditConfig.xaml
    /// </summary>
    public partial class WindowEditConfig : Window
    {
        //=======================================================================
        // Types
        //=======================================================================

        public class Settings
        {
            /// <summary>
            /// Field initializers are the factory defaults used by ResetToDefaults, and they match
            /// the fallbacks WriteToControls uses when a key is missing from the dictionary, so
            /// both paths show the same values.
            /// </summary>
            public int TileColumns = 2;
            public NGPicture.CropSetting.CropRatios TileRatio = NGPicture.CropSetting.CropRatios.Ratio16by9;
            public NGPicture.CropSetting.CropRatios TileRatioMobile = NGPicture.CropSetting.CropRatios.Ratio1by1;
            public int TileRoundedCorners = 15;
            public int TilePadding = 30;
            public int TileMargin = 30;
            public int TileShadow = 0;
            public int TileSummarySize = 16;
            public Color TileSummaryColor = Color.FromRgb(255, 255, 255);
            public bool TileSummaryBold = false;
            public bool TileSummaryUppercase = false;
            public Alignments TileSummaryAlignment = Alignments.Left;
            public int TileLinkSize = 16;
            public Color TileLinkColor = Color.FromRgb(255, 255, 255);
            public Color TileLinkBackground = Color.FromRgb(36, 36, 36);
            public bool TileLinkBold = false;
            public bool TileLinkUppercase = true;
            public Alignments TileLinkAlignment = Alignments.Left;
            public bool TileHover = false;
            public int TileTextWidth = 75;
            public int TileFadeOpacity = 50;
            public Color TileFadeColor = Color.FromRgb(0, 0, 0);
            public Alignments TileTextPosition = Alignments.Left;



            /// <summary>
            /// Serializes every field into one XML element, one child per option, named with the
            /// outer window's private key constants, which a nested class can reach. Ints and bools
            /// go through the NG helpers, colors become web color strings and enums become their
            /// names, so ParseString can read the text back.
            /// </summary>
            public override string ToString()
            {
                // Child order has no effect on parsing, because ParseString looks each child up by
                // name.
                var element = new XElement("Settings",
                    new XElement(IDTileColumns, NG.IntToString(TileColumns)),
                    new XElement(IDTileRoundedCorners, NG.IntToString(TileRoundedCorners)),
                    new XElement(IDTilePadding, NG.IntToString(TilePadding)),
                    new XElement(IDTileMargin, NG.IntToString(TileMargin)),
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
                    new XElement(IDTileTextWidth, NG.IntToString(TileTextWidth)),
                    new XElement(IDTileFadeOpacity, NG.IntToString(TileFadeOpacity)),
                    new XElement(IDTileFadeColor, NGColor.ConvertRGBToWebColor(TileFadeColor)),
                    new XElement(IDTilePositionWidth, NG.EnumToString(TileTextPosition)),
                    new XElement(IDTileHover, NG.BoolToString(TileHover))
                    );

                return element.ToString();
            }

            /// <summary>
            /// Overwrites only the fields whose child element is present, so a partial document
            /// leaves the other fields as they were. Malformed XML makes XElement.Parse throw
            /// before any field changes. An enum or color value that does not convert falls back to
            /// the default passed on that line.
            /// </summary>
            public void ParseString(string data)
            {
                var element = XElement.Parse(data);

                // Each element is looked up twice, once for the null check and once to read its
                // Value, so an absent child is skipped instead of dereferenced.
                if (element.Element(IDTileColumns) != null)
                    TileColumns = NG.StringToInt(element.Element(IDTileColumns).Value);
                if (element.Element(IDTileRoundedCorners) != null)
                    TileRoundedCorners = NG.StringToInt(element.Element(IDTileRoundedCorners).Value);
                if (element.Element(IDTilePadding) != null)
                    TilePadding = NG.StringToInt(element.Element(IDTilePadding).Value);
                if (element.Element(IDTileMargin) != null)
                    TileMargin = NG.StringToInt(element.Element(IDTileMargin).Value);
                if (element.Element(IDTileSummaryColor) != null)
                    TileSummaryColor = NGColor.ConvertWebColorToRGB(element.Element(IDTileSummaryColor).Value, Color.FromRgb(36, 36, 36));
                if (element.Element(IDTileSummarySize) != null)
                    TileSummarySize = NG.StringToInt(element.Element(IDTileSummarySize).Value);
                if (element.Element(IDTileSummaryBold) != null)
                    TileSummaryBold = NG.StringToBool(element.Element(IDTileSummaryBold).Value);
                if (element.Element(IDTileSummaryUppercase) != null)
                    TileSummaryUppercase = NG.StringToBool(element.Element(IDTileSummaryUppercase).Value);
                if (element.Element(IDTileSummaryAlignment) != null)
                    TileSummaryAlignment = NG.StringToEnum<Alignments>(element.Element(IDTileSummaryAlignment).Value, Alignments.Left);
                if (element.Element(IDTileLinkColor) != null)
                    TileLinkColor = NGColor.ConvertWebColorToRGB(element.Element(IDTileLinkColor).Value, Color.FromRgb(255, 255, 255));
                if (element.Element(IDTileLinkBackground) != null)
                    TileLinkBackground = NGColor.ConvertWebColorToRGB(element.Element(IDTileLinkBackground).Value, Color.FromRgb(36, 36, 36));
                if (element.Element(IDTileLinkSize) != null)
                    TileLinkSize = NG.StringToInt(element.Element(IDTileLinkSize).Value);
                if (element.Element(IDTileLinkBold) != null)
                    TileLinkBold = NG.StringToBool(element.Element(IDTileLinkBold).Value);
                if (element.Element(IDTileLinkUppercase) != null)
                    TileLinkUppercase = NG.StringToBool(element.Element(IDTileLinkUppercase).Value);
                if (element.Element(IDTileLinkAlignment) != null)
                    TileLinkAlignment = NG.StringToEnum<Alignments>(element.Element(IDTileLinkAlignment).Value, Alignments.Left);
                if (element.Element(IDTileShadow) != null)
                    TileShadow = NG.StringToInt(element.Element(IDTileShadow).Value);
                if (element.Element(IDTileRatio) != null)
                    TileRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(element.Element(IDTileRatio).Value, NGPicture.CropSetting.CropRatios.Ratio16by9);
                if (element.Element(IDTileRatioMobile) != null)
                    TileRatioMobile = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(element.Element(IDTileRatioMobile).Value, NGPicture.CropSetting.CropRatios.Ratio4by3);
                if (element.Element(IDTileHover) != null)
                    TileHover = NG.StringToBool(element.Element(IDTileHover).Value);
                if (element.Element(IDTileTextWidth) != null)
                    TileTextWidth = NG.StringToInt(element.Element(IDTileTextWidth).Value);
                if (element.Element(IDTileFadeOpacity) != null)
                    TileFadeOpacity = NG.StringToInt(element.Element(IDTileFadeOpacity).Value);
                if (element.Element(IDTileFadeColor) != null)
                    TileFadeColor = NGColor.ConvertWebColorToRGB(element.Element(IDTileFadeColor).Value, Color.FromRgb(0, 0, 0));
                if (element.Element(IDTilePositionWidth) != null)
                    TileTextPosition = NG.StringToEnum<Alignments>(element.Element(IDTilePositionWidth).Value, Alignments.Left);
            }
        }
        /// <summary>
        /// Stored by name through NG.EnumToString and StringToEnum, so renaming a member makes
        /// values saved earlier fall back to their defaults.
        /// </summary>
        public enum Alignments
        {
            Left, Center, Right, Justify
        }

        /// <summary>
        /// The caller's dictionary, kept by reference. ReadFromControls writes into it directly,
        /// and those writes are the dialog's output.
        /// </summary>
        Dictionary<string, string> configuration;

        //=======================================================================
        // Clés des paramètres de configuration
        //=======================================================================

        private const string IDTileColumns = "TileColumns";
        private const string IDTileRatio = "TileRatio";
        private const string IDTileRatioMobile = "TileRatioMobile";
        private const string IDTileRoundedCorners = "TileRoundedCorners";
        private const string IDTilePadding = "TilePadding";
        private const string IDTileMargin = "TileMargin";
        private const string IDTileShadow = "TileShadow";
        private const string IDTileHover = "TileHover";
        private const string IDTileSummarySize = "TileSummarySize";
        private const string IDTileSummaryColor = "TileSummaryColor";
        private const string IDTileSummaryBold = "TileSummaryBold";
        private const string IDTileSummaryUppercase = "TileSummaryUppercase";
        private const string IDTileSummaryAlignment = "TileSummaryAlignment";
        private const string IDTileLinkSize = "TileLinkSize";
        private const string IDTileLinkColor = "TileLinkColor";
        private const string IDTileLinkBackground = "TileLinkBackground";
        private const string IDTileLinkBold = "TileLinkBold";
        private const string IDTileLinkUppercase = "TileLinkUppercase";
        private const string IDTileLinkAlignment = "TileLinkAlignment";
        private const string IDTileTextWidth = "TileTextWidth";
        private const string IDTileTextPosition = "TileTextPosition";
        /// <summary>
        /// Holds the same string as IDTileTextPosition, so the clipboard XML and the dictionary use
        /// one key name for the text position.
        /// </summary>
        private const string IDTilePositionWidth = "TileTextPosition";
        private const string IDTileFadeColor = "TileFadeColor";
        private const string IDTileFadeOpacity = "TileFadeOpacity";


        //=======================================================================
        // Session property
        //=======================================================================

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditConfig), new UIPropertyMetadata(null));

        /// <summary>
        /// CLR wrapper over SessionProperty. Because DataContext is the window itself, XAML
        /// bindings can reach it as Session.
        /// </summary>
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        //=======================================================================
        // WindowEditConfig
        //=======================================================================

        public WindowEditConfig(Dictionary<string, string> configuration, NGSession session)
        {
            // The dictionary and session are stored before InitializeComponent, so bindings
            // created while the XAML loads already see them.
            this.configuration = configuration;
            Session = session;
            DataContext = this;

            // Must run before the ItemsSource setup below, because it creates the named combo
            // boxes and loads the window's Resources that the label lookups index.
            InitializeComponent();

            // Initialisation des comboBox

            comboBoxSizeSummary.ItemsSource = HTMLSerializer.FontSizes;
            // Maps each alignment to a label from the window's resource dictionary. The summary
            // list is the only one that offers Justify.
            comboBoxAlignmentSummary.ItemsSource = new Dictionary<Alignments, string>
            {
                { Alignments.Left, (string)Resources["left"] },
                { Alignments.Center, (string)Resources["center"] },
                { Alignments.Right, (string)Resources["right"] },
                { Alignments.Justify, (string)Resources["justify"] },
            };

            comboBoxSizeLink.ItemsSource = HTMLSerializer.FontSizes;
            // The link alignment list has no Justify entry, so a stored Justify value has no
            // matching item here.
            comboBoxAlignmentLink.ItemsSource = new Dictionary<Alignments, string>
            {
                { Alignments.Left, (string)Resources["left"] },
                { Alignments.Center, (string)Resources["center"] },
                { Alignments.Right, (string)Resources["right"] },
            };

            // Uses the same Alignments values as the other lists but its own resource labels,
            // because here they describe where the text block sits in the tile.
            comboBoxTextPosition.ItemsSource = new Dictionary<Alignments, string>
            {
                { Alignments.Left, (string)Resources["positionleft"] },
                { Alignments.Center, (string)Resources["positioncenter"] },
                { Alignments.Right, (string)Resources["positionright"] },
            };
        }

        /// <summary>
        /// Returns true only when the dialog closes with DialogResult true. ShowDialog gives a
        /// nullable bool, and comparing it with true turns null and false into false.
        /// </summary>
        public static bool Show(Dictionary<string, string> configuration, NGSession session)
        {
            var window = new WindowEditConfig(configuration, session);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Same as the plain overload, but centers the dialog over the given owner window and sets
        /// it as the owner.
        /// </summary>
        public static bool Show(Dictionary<string, string> configuration, NGSession session, Window owner)
        {
            var window = new WindowEditConfig(configuration, session);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Resolves the control's parent window through NGUI.GetParentWindow and uses that as the
        /// owner in the overload above.
        /// </summary>
        public static bool Show(Dictionary<string, string> configuration, NGSession session, System.Windows.Controls.Control owner)
        {
            return Show(configuration, session, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Copies control values into the configuration only when Validate returns true. A false
        /// result leaves the dictionary untouched and the dialog open.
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

        /// <summary>
        /// Parses an int entry and clamps it to the inclusive range. A missing key or text that is
        /// not an int gives defaultValue, which is not clamped. For example, with range 0 to 100,
        /// "150" gives 100, "-5" gives 0 and "abc" gives the default.
        /// </summary>
        private int GetConfigValue(string id, int minValue, int maxValue, int defaultValue)
        {
            if (configuration.ContainsKey(id) && int.TryParse(configuration[id], out int value))
            {
                if (value < minValue)
                    return minValue;
                else if (value > maxValue)
                    return maxValue;
                else
                    return value;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Unclamped int read. It returns the parsed value or, for a missing or unparsable entry,
        /// defaultValue.
        /// </summary>
        private int GetConfigValue(string id, int defaultValue)
        {
            if (configuration.ContainsKey(id) && int.TryParse(configuration[id], out int value))
                return value;
            else
                return defaultValue;
        }

        /// <summary>
        /// Enum read. A present key is converted by name through NG.StringToEnum, with defaultValue
        /// as the fallback.
        /// </summary>
        private T GetConfigValue<T>(string id, T defaultValue) where T : struct
        {
            if (configuration.ContainsKey(id))
                return NG.StringToEnum<T>(configuration[id], defaultValue);
            else
                return defaultValue;
        }

        /// <summary>
        /// Color read. A present key is converted from a web color string, with defaultValue as the
        /// fallback for text that does not convert.
        /// </summary>
        private Color GetConfigValue(string id, Color defaultValue)
        {
            if (configuration.ContainsKey(id))
                return NGColor.ConvertWebColorToRGB(configuration[id], defaultValue);
            else
                return defaultValue;
        }

        /// <summary>
        /// Bool read. A present key is always converted through NG.StringToBool, and defaultValue
        /// applies only when the key is absent.
        /// </summary>
        private bool GetConfigValue(string id, bool defaultValue)
        {
            if (configuration.ContainsKey(id))
                return NG.StringToBool(configuration[id]);
            else
                return defaultValue;
        }

        /// <summary>
        /// Fills every control from the dictionary. It runs from Window_Loaded, so opening the
        /// dialog shows the stored configuration, and keys the dictionary lacks show the defaults
        /// written here.
        /// </summary>
        private void WriteToControls()
        {
            // Columns and the three spacing boxes are clamped to each control's own MinValue and
            // MaxValue, so an out-of-range stored value appears as the nearest allowed value.
            comboBoxColumns.SelectedValue = GetConfigValue(IDTileColumns, comboBoxColumns.MinValue, comboBoxColumns.MaxValue, 2);
            comboBoxRatioDesktop.SelectedRatio = GetConfigValue(IDTileRatio, NGPicture.CropSetting.CropRatios.Ratio16by9);
            comboBoxRatioMobile.SelectedRatio = GetConfigValue(IDTileRatioMobile, NGPicture.CropSetting.CropRatios.Ratio1by1);
            textBoxRoundedCorners.Value = GetConfigValue(IDTileRoundedCorners, textBoxRoundedCorners.MinValue, textBoxRoundedCorners.MaxValue, 15);
            textBoxPadding.Value = GetConfigValue(IDTilePadding, textBoxPadding.MinValue, textBoxPadding.MaxValue, 30);
            textBoxMargin.Value = GetConfigValue(IDTileMargin, textBoxMargin.MinValue, textBoxMargin.MaxValue, 30);
            sliderShadow.Value = GetConfigValue(IDTileShadow, 0, 100, 0);
            // The font-size combo boxes are set with a double, so the stored int is cast here.
            // Items in HTMLSerializer.FontSizes must compare equal to that double for the entry to
            // be selected.
            comboBoxSizeSummary.SelectedValue = (double)GetConfigValue(IDTileSummarySize, 16);
            colorSelectorSummary.SelectedColor = GetConfigValue(IDTileSummaryColor, Color.FromRgb(255, 255, 255));
            checkBoxBoldSummary.IsChecked = GetConfigValue(IDTileSummaryBold, false);
            checkBoxUppercaseSummary.IsChecked = GetConfigValue(IDTileSummaryUppercase, false);
            comboBoxAlignmentSummary.SelectedValue = GetConfigValue(IDTileSummaryAlignment, Alignments.Left);
            checkBoxHover.IsChecked = GetConfigValue(IDTileHover, false);
            comboBoxSizeLink.SelectedValue = (double)GetConfigValue(IDTileLinkSize, 16);
            colorSelectorLink.SelectedColor = GetConfigValue(IDTileLinkColor, Color.FromRgb(255, 255, 255));
            // A missing key gives the dark default, while a key that is present but fails to
            // convert gives Transparent, the fallback passed to GetConfigValue.
            colorSelectorLinkBackground.SelectedColor = (configuration.ContainsKey(IDTileLinkBackground)) ? 
                GetConfigValue(IDTileLinkBackground, Colors.Transparent) : Color.FromRgb(36, 36, 36);
            checkBoxBoldLink.IsChecked = GetConfigValue(IDTileLinkBold, false);
            checkBoxUppercaseLink.IsChecked = GetConfigValue(IDTileLinkUppercase, true);
            comboBoxAlignmentLink.SelectedValue = GetConfigValue(IDTileLinkAlignment, Alignments.Left);
            sliderTextWidth.Value = GetConfigValue(IDTileTextWidth, 75);
            colorSelectorFade.SelectedColor = GetConfigValue(IDTileFadeColor, Color.FromRgb(0, 0, 0));
            sliderFadeOpacity.Value = GetConfigValue(IDTileFadeOpacity, 50);
            checkBoxHover.IsChecked = GetConfigValue(IDTileHover, false);
            // Text width and fade opacity are not clamped here, unlike shadow, so the sliders
            // receive the raw stored numbers.
            comboBoxTextPosition.SelectedValue = GetConfigValue(IDTileTextPosition, Alignments.Left);
        }

        /// <summary>
        /// Loads the controls from a typed Settings instead of the dictionary. It is used by the
        /// defaults button and by paste, with no clamping or parsing because the values are already
        /// typed.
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
            checkBoxHover.IsChecked = settings.TileHover;
            sliderTextWidth.Value = settings.TileTextWidth;
            sliderFadeOpacity.Value = settings.TileFadeOpacity;
            colorSelectorFade.SelectedColor = settings.TileFadeColor;
            comboBoxTextPosition.SelectedValue = settings.TileTextPosition;
        }

        /// <summary>
        /// Writes every option back into the caller's dictionary as strings. Empty number boxes
        /// fall back to the same defaults Settings uses, and sliders are truncated to int.
        /// </summary>
        private void ReadFromControls()
        {
            // The columns value is written with plain ToString, which GetConfigValue reads back
            // with int.TryParse.
            configuration[IDTileColumns] = comboBoxColumns.SelectedValue.ToString();
            configuration[IDTileRatio] = NG.EnumToString(comboBoxRatioDesktop.SelectedRatio);
            configuration[IDTileRatioMobile] = NG.EnumToString(comboBoxRatioMobile.SelectedRatio);
            configuration[IDTileRoundedCorners] = (textBoxRoundedCorners.Value.HasValue ? textBoxRoundedCorners.Value.Value : 15).ToString();
            configuration[IDTilePadding] = (textBoxPadding.Value.HasValue ? textBoxPadding.Value.Value : 30).ToString();
            configuration[IDTileMargin] = (textBoxMargin.Value.HasValue ? textBoxMargin.Value.Value : 30).ToString();
            configuration[IDTileShadow] = ((int)sliderShadow.Value).ToString();
            // A font size is written only when something is selected, so with no selection the
            // previous entry, if any, is kept. A double such as 16 prints as "16", which parses
            // back as an int. A fractional size would not parse and would read back as the
            // default.
            if (comboBoxSizeSummary.SelectedValue != null) configuration[IDTileSummarySize] = comboBoxSizeSummary.SelectedValue.ToString();
            configuration[IDTileSummaryColor] = NGColor.ConvertRGBToWebColor(colorSelectorSummary.SelectedColor);
            configuration[IDTileSummaryBold] = NG.BoolToString(checkBoxBoldSummary.IsChecked.Value);
            configuration[IDTileSummaryUppercase] = NG.BoolToString(checkBoxUppercaseSummary.IsChecked.Value);
            configuration[IDTileSummaryAlignment] = NG.EnumToString((Alignments)comboBoxAlignmentSummary.SelectedValue);
            if (comboBoxSizeLink.SelectedValue != null) configuration[IDTileLinkSize] = comboBoxSizeLink.SelectedValue.ToString();
            configuration[IDTileLinkColor] = NGColor.ConvertRGBToWebColor(colorSelectorLink.SelectedColor);
            // Always stores the chosen color, so on the next open the key exists and the
            // WriteToControls branch for a present key applies.
            configuration[IDTileLinkBackground] = NGColor.ConvertRGBToWebColor(colorSelectorLinkBackground.SelectedColor);
            configuration[IDTileLinkBold] = NG.BoolToString(checkBoxBoldLink.IsChecked.Value);
            configuration[IDTileLinkUppercase] = NG.BoolToString(checkBoxUppercaseLink.IsChecked.Value);
            configuration[IDTileLinkAlignment] = NG.EnumToString((Alignments)comboBoxAlignmentLink.SelectedValue);
            configuration[IDTileHover] = NG.BoolToString(checkBoxHover.IsChecked.Value);
            configuration[IDTileTextWidth] = NG.IntToString((int)sliderTextWidth.Value);
            configuration[IDTileFadeColor] = NGColor.ConvertRGBToWebColor(colorSelectorFade.SelectedColor);
            configuration[IDTileFadeOpacity] = NG.IntToString((int)sliderFadeOpacity.Value);
            // Text position is stored under the same key that WriteToControls reads it from.
            configuration[IDTileTextPosition] = NG.EnumToString((Alignments)comboBoxTextPosition.SelectedValue);
        }

        /// <summary>
        /// Copies the controls into the given Settings, the typed counterpart of ReadFromControls.
        /// Paste calls it first so that fields absent from the pasted XML keep the values currently
        /// shown.
        /// </summary>
        private void ReadFromControls(Settings settings)
        {
            // This combo box exposes its SelectedValue as an int, so it is assigned directly with
            // no cast or parse.
            settings.TileColumns = comboBoxColumns.SelectedValue;
            settings.TileRatio = comboBoxRatioDesktop.SelectedRatio;
            settings.TileRatioMobile = comboBoxRatioMobile.SelectedRatio;
            settings.TileRoundedCorners = (textBoxRoundedCorners.Value.HasValue ? textBoxRoundedCorners.Value.Value : 15);
            settings.TilePadding = (textBoxPadding.Value.HasValue ? textBoxPadding.Value.Value : 30);
            settings.TileMargin = (textBoxMargin.Value.HasValue ? textBoxMargin.Value.Value : 30);
            settings.TileShadow = (int)sliderShadow.Value;
            // The pattern match keeps the field's current value when the selection is not a
            // double, for example when nothing is selected.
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
            settings.TileHover = checkBoxHover.IsChecked.Value;
            settings.TileTextWidth = (int)sliderTextWidth.Value;
            settings.TileFadeOpacity = (int)sliderFadeOpacity.Value;
            settings.TileFadeColor = colorSelectorFade.SelectedColor;
            settings.TileTextPosition = (Alignments)comboBoxTextPosition.SelectedValue;
        }

        /// <summary>
        /// A new Settings carries only the field initializer values. Showing it replaces every
        /// control without touching the dictionary, which changes only if the user then presses OK.
        /// </summary>
        private void ResetToDefaults()
        {
            var settings = new Settings();
            WriteToControls(settings);
        }

        private bool Validate()
        {
            return true;
        }

        private void buttonDefaults_Click(object sender, RoutedEventArgs e)
        {
            ResetToDefaults();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Setting DialogResult on a modal window closes it, and Show returns true. If Accept fails
        /// the window stays open.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
                DialogResult = true;
        }

        /// <summary>
        /// Controls are filled here rather than in the constructor, so the values are applied once
        /// the window content has loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the help for this window through the plugin's help file helper.
            NGUI.ShowHelpForWindow(NGPluginTeaserTileButton.HelpFileHelper, this);
        }

        /// <summary>
        /// Enables Paste only when the clipboard holds the custom tile-settings format. Otherwise
        /// CanExecute stays at its default, and exceptions thrown while reading the clipboard are
        /// ignored.
        /// </summary>
        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // The format name must match the one CommandBindingCopy_Executed writes, or paste
                // never becomes available.
                if (Clipboard.GetDataObject() is DataObject dataObject && dataObject.GetDataPresent("NGTileSettings"))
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
        /// Applies pasted settings as a merge: current control values first, then whichever fields
        /// the XML carries. Any exception, such as malformed XML or clipboard access failing, is
        /// caught before WriteToControls runs, so the controls stay as they were.
        /// </summary>
        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (Clipboard.GetDataObject() is DataObject dataObject)
                {
                    if (dataObject.GetData("NGTileSettings") is string data)
                    {
                        var settings = new Settings();

                        // Seeding from the controls means a clipboard snapshot with fewer elements
                        // changes only the options it contains.
                        ReadFromControls(settings);
                        // ParseString throws on text that is not XML, which skips the
                        // WriteToControls call below.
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
        /// Snapshots the current control values, not the dictionary, so unsaved edits are what get
        /// copied.
        /// </summary>
        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var settings = new Settings();
            ReadFromControls(settings);

            // The settings XML is stored under the custom format name that the paste handlers
            // check for.
            var dataObject = new System.Windows.DataObject("NGTileSettings", settings.ToString());
            Clipboard.SetDataObject(dataObject);
        }

        private void buttonLanguage_Click(object sender, RoutedEventArgs e)
        {
            // Opens the language resource editor for the given language file, owned by this dialog
            // and using the same session.
            WindowEditLanguageResourceDictionaries.Show(Session, @"classes/plugins/ngpluginparagraph/ngpluginparagraphteaser/language/langteaser.xml", this);
        }
    }
}
