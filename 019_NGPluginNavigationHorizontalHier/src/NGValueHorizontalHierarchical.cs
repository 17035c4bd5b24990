/*
 * Holds the settings for two text groups, A and B, plus level, margins, search box and active
 * colors. It converts them to and from one comma-separated string of exactly 30 fields whose first
 * field is the plugin ID. The constructor parses that string and falls back to a full set of
 * defaults on any mismatch or exception. ToString writes the fields back in the same order, and
 * Equals compares them one by one. Parsing and writing must keep identical field positions, or
 * saved strings decode to defaults or land in the wrong fields.
 */
using System;
using ZalvaRo;
using System.Windows.Media;

namespace NGPluginNavigationHorizontalHierarchicalNS
{
    public struct NGValueHorizontalHierarchical : IEquatable<NGValueHorizontalHierarchical>
    {
        /// <summary>
        /// Serialized at indexes 1 to 7, in declaration order.
        /// </summary>
        public Color ColorTextA;
        public Color ColorTextHoverA;
        public string FontFamilyA;
        public double FontSizeA;
        public bool BoldA;
        public bool ItalicA;
        public bool UppercaseA;

        /// <summary>
        /// Serialized at indexes 8 to 14, mirroring the A group.
        /// </summary>
        public Color ColorTextB;
        public Color ColorTextHoverB;
        public string FontFamilyB;
        public double FontSizeB;
        public bool BoldB;
        public bool ItalicB;
        public bool UppercaseB;

        /// <summary>
        /// Indexes 15 to 27. Each margin, background, border width and corner value is stored as
        /// its own ToString text inside a single field.
        /// </summary>
        public int Level;
        public NGMargin MarginA;
        public NGMargin MarginB;
        public bool ShowSearch;
        public Color SearchColor;
        public NGBackground SearchBackground;
        public Color SearchBorderColor;
        public NGMargin SearchBorderWidth;
        public NGRoundedCorners SearchRoundedCorners;
        public string SearchStyle;
        public int SearchTop;
        public int SearchRight;
        public int SearchWidth;

        /// <summary>
        /// Indexes 28 and 29, the last two fields of the string.
        /// </summary>
        public Color ColorTextActiveA;
        public Color ColorTextActiveB;

        /// <summary>
        /// Split runs before the try, so a null data throws instead of falling back to defaults.
        /// Any other problem goes to the catch, which assigns every field again so nothing
        /// half-parsed survives: a field count other than 30, a different first field, or an
        /// exception from a parse helper or nested constructor. A comma inside a font family,
        /// search style or nested value's text adds parts, so such a string decodes to defaults.
        /// Example: the ID followed by only 28 fields splits into 29 parts and takes the defaults.
        /// </summary>
        public NGValueHorizontalHierarchical(string data)
        {
            string[] parts = data.Split(new char[] { ',' });
            try
            {
                // The count check guards every index up to 29 before any field is read.
                if ((parts.Length == 30) && (parts[0] == NGPluginNavigationHorizontalHierarchical.ID))
                {
                    ColorTextA = NGColor.ConvertWebColorToRGB(parts[1], Colors.Black);
                    ColorTextHoverA = NGColor.ConvertWebColorToRGB(parts[2], Colors.Black);
                    FontFamilyA = parts[3];
                    FontSizeA = NG.StringToFloat(parts[4]);
                    BoldA = NG.StringToBool(parts[5]);
                    ItalicA = NG.StringToBool(parts[6]);
                    UppercaseA = NG.StringToBool(parts[7]);

                    ColorTextB = NGColor.ConvertWebColorToRGB(parts[8], Colors.Black);
                    ColorTextHoverB = NGColor.ConvertWebColorToRGB(parts[9], Colors.Black);
                    FontFamilyB = parts[10];
                    FontSizeB = NG.StringToFloat(parts[11]);
                    BoldB = NG.StringToBool(parts[12]);
                    ItalicB = NG.StringToBool(parts[13]);
                    UppercaseB = NG.StringToBool(parts[14]);

                    Level = NG.StringToInt(parts[15]);
                    MarginA = new NGMargin(parts[16]);
                    MarginB = new NGMargin(parts[17]);
                    ShowSearch = NG.StringToBool(parts[18]);
                    SearchColor = NGColor.ConvertWebColorToRGB(parts[19], Colors.Black);
                    SearchBackground = new NGBackground(parts[20]);
                    // The search border is the only color here read with LightGray rather than
                    // Black as the second argument.
                    SearchBorderColor = NGColor.ConvertWebColorToRGB(parts[21], Colors.LightGray);
                    SearchBorderWidth = new NGMargin(parts[22]);
                    SearchRoundedCorners = new NGRoundedCorners(parts[23]);
                    SearchStyle = parts[24];
                    SearchTop = NG.StringToInt(parts[25]);
                    SearchRight = NG.StringToInt(parts[26]);
                    SearchWidth = NG.StringToInt(parts[27]);

                    ColorTextActiveA = NGColor.ConvertWebColorToRGB(parts[28], Colors.Black);
                    ColorTextActiveB = NGColor.ConvertWebColorToRGB(parts[29], Colors.Black);
                }
                else throw new Exception();
            }
            catch (Exception)
            {
                // None of these default colors is Transparent, which is why ExtractDependencies
                // reports every plain color for a string that failed to parse.
                ColorTextA = Colors.Black;
                ColorTextHoverA = Colors.SteelBlue;
                FontFamilyA = "Tahoma";
                FontSizeA = 12;
                BoldA = false;
                ItalicA = false;
                UppercaseA = true;

                ColorTextB = Colors.DimGray;
                ColorTextHoverB = Colors.SteelBlue;
                FontFamilyB = "Tahoma";
                FontSizeB = 11;
                BoldB = false;
                ItalicB = false;
                UppercaseB = false;

                Level = 1;
                MarginA = new NGMargin(10);
                MarginB = new NGMargin(0, 10, 10, 10);
                ShowSearch = false;
                SearchColor = Colors.Black;
                // The default search background is a solid white style; its other arguments are
                // passed through as they stand.
                SearchBackground = new NGBackground(NGBackground.BackgroundStyles.SolidColor, Colors.White, Colors.Transparent, 0, "", false, false);
                SearchBorderColor = Colors.LightGray;
                SearchBorderWidth = new NGMargin(1);
                SearchRoundedCorners = new NGRoundedCorners();
                SearchStyle = "default";
                SearchTop = 5;
                SearchRight = 5;
                SearchWidth = 160;

                ColorTextActiveA = Colors.Black;
                ColorTextActiveB = Colors.Black;
            }
        }

        /// <summary>
        /// Compares all 29 settings in turn and returns false at the first difference. Font sizes
        /// are compared as exact doubles. Margin, background, border width and corner values use
        /// their own Equals, and strings use ordinal equality.
        /// </summary>
        public bool Equals(NGValueHorizontalHierarchical other)
        {
            if (ColorTextA != other.ColorTextA) return false;
            if (ColorTextHoverA != other.ColorTextHoverA) return false;
            if (FontFamilyA != other.FontFamilyA) return false;
            if (FontSizeA != other.FontSizeA) return false;
            if (BoldA != other.BoldA) return false;
            if (ItalicA != other.ItalicA) return false;
            if (UppercaseA != other.UppercaseA) return false;

            if (ColorTextB != other.ColorTextB) return false;
            if (ColorTextHoverB != other.ColorTextHoverB) return false;
            if (FontFamilyB != other.FontFamilyB) return false;
            if (FontSizeB != other.FontSizeB) return false;
            if (BoldB != other.BoldB) return false;
            if (ItalicB != other.ItalicB) return false;
            if (UppercaseB != other.UppercaseB) return false;

            if (Level != other.Level) return false;
            if (!MarginA.Equals(other.MarginA)) return false;
            if (!MarginB.Equals(other.MarginB)) return false;
            if (ShowSearch != other.ShowSearch) return false;
            if (SearchColor != other.SearchColor) return false;
            if (!SearchBackground.Equals(other.SearchBackground)) return false;
            if (SearchBorderColor != other.SearchBorderColor) return false;
            if (!SearchBorderWidth.Equals(other.SearchBorderWidth)) return false;
            if (!SearchRoundedCorners.Equals(other.SearchRoundedCorners)) return false;
            if (SearchStyle != other.SearchStyle) return false;
            if (SearchTop != other.SearchTop) return false;
            if (SearchRight != other.SearchRight) return false;
            if (SearchWidth != other.SearchWidth) return false;

            if (ColorTextActiveA != other.ColorTextActiveA) return false;
            if (ColorTextActiveB != other.ColorTextActiveB) return false;
            return true;
        }

        public override string ToString()
        {
            // Writes the ID first, then the 29 fields in the constructor's index order, so each
            // field lands at the index the constructor reads it from, provided no written piece
            // contains a comma. Font sizes are doubles but go through FloatToString.
            return String.Join(",", new string[] { NGPluginNavigationHorizontalHierarchical.ID,
                                                    NGColor.ConvertRGBToWebColor(ColorTextA),
                                                    NGColor.ConvertRGBToWebColor(ColorTextHoverA),
                                                    FontFamilyA,
                                                    NG.FloatToString(FontSizeA),
                                                    NG.BoolToString(BoldA),
                                                    NG.BoolToString(ItalicA),
                                                    NG.BoolToString(UppercaseA),

                                                    NGColor.ConvertRGBToWebColor(ColorTextB),
                                                    NGColor.ConvertRGBToWebColor(ColorTextHoverB),
                                                    FontFamilyB,
                                                    NG.FloatToString(FontSizeB),
                                                    NG.BoolToString(BoldB),
                                                    NG.BoolToString(ItalicB),
                                                    NG.BoolToString(UppercaseB),

                                                    NG.IntToString(Level),
                                                    MarginA.ToString(),
                                                    MarginB.ToString(),
                                                    NG.BoolToString(ShowSearch),
                                                    NGColor.ConvertRGBToWebColor(SearchColor),
                                                    SearchBackground.ToString(),
                                                    NGColor.ConvertRGBToWebColor(SearchBorderColor),
                                                    SearchBorderWidth.ToString(),
                                                    SearchRoundedCorners.ToString(),
                                                    SearchStyle,
                                                    NG.IntToString(SearchTop),
                                                    NG.IntToString(SearchRight),
                                                    NG.IntToString(SearchWidth),

                                                    NGColor.ConvertRGBToWebColor(ColorTextActiveA),
                                                    NGColor.ConvertRGBToWebColor(ColorTextActiveB)
});
        }
    }
}
