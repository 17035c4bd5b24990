/*
 * Holds every style setting of the drop-down navigation and converts it to and from a
 * comma-separated string of 28 fields, the first being the plugin ID. The constructor splits the
 * string and parses each field by position. A wrong field count, a wrong ID or an exception from
 * any field parser resets every field to fixed defaults. ToString writes the fields back in the
 * same order, escaping commas inside the two font strings so each stays one field, and Equals
 * compares all fields one by one. The plugin class uses this pair to read an old value, change one
 * part and write it back.
 */
using System;
using System.Globalization;
using ZalvaRo;


namespace NGPluginNavigationDropDownNS
{
    //
    // widget type: NGPluginNavigationDropDown
    //

    public struct NGValueDropDown : IEquatable<NGValueDropDown>
    {
        /// <summary>
        /// Declared in the same order as their positions in the string, FontBar at index 1 through
        /// LogoPadding at index 27; the constructor, Equals and ToString all follow this order.
        /// </summary>
        public NGFont FontBar;
        public NGBackground BackgroundBarHover;
        public System.Windows.Media.Color ColorTextBarHover;
        public NGBackground BackgroundBarActive;
        public System.Windows.Media.Color ColorTextBarActive;
        public System.Windows.Media.Color ColorBarDivider;
        public System.Windows.Media.Color ColorPopupBorder;
        public NGBackground BackgroundPopup;
        public NGFont FontPopup;
        public NGBackground BackgroundPopupHover;
        public System.Windows.Media.Color ColorTextPopupHover;
        public bool Animate;
        public string Sound;
        public int Level;
        public NGMargin Margin;
        public bool ShowSearch;
        public System.Windows.Media.Color SearchColor;
        public NGBackground SearchBackground;
        public System.Windows.Media.Color SearchBorderColor;
        public NGMargin SearchBorderWidth;
        public NGRoundedCorners SearchRoundedCorners;
        public string SearchStyle;
        public int SearchTop;
        public int SearchRight;
        public int SearchWidth;
        public string Logo;
        public NGMargin LogoPadding;


        /// <summary>
        /// As a struct constructor it must assign every field on each path, which the try block and
        /// the catch block each do in full.
        /// </summary>
        public NGValueDropDown(string data)
        {
            // Split value.
            string[] split = data.Split(',');

            // Any exception thrown while parsing a field lands in the catch below, so one bad
            // field also discards the fields parsed before it.
            try
            {
                // Exact count check: a value of 27 or 29 fields, or one whose first field is
                // another widget's ID, takes the default path.
                if (split.Length == 28 && split[0] == NGPluginNavigationDropDown.ID)
                {
                    // The font fields were written with their commas escaped so they survive the
                    // split; they are unescaped before NGFont parses them.
                    FontBar = new NGFont(NG.UnEscapeComma(split[1]));
                    BackgroundBarHover = new NGBackground(split[2]);
                    // Each color has its own fallback when its field cannot be converted, equal to
                    // that color's default below: black for text, LightGray for borders,
                    // Transparent for the bar divider.
                    ColorTextBarHover = NGColor.ConvertWebColorToRGB(split[3], System.Windows.Media.Colors.Black);
                    BackgroundBarActive = new NGBackground(split[4]);
                    ColorTextBarActive = NGColor.ConvertWebColorToRGB(split[5], System.Windows.Media.Colors.Black);
                    // A Transparent divider is skipped by ExtractDependencies, so an unreadable
                    // divider color also drops that dependency.
                    ColorBarDivider = NGColor.ConvertWebColorToRGB(split[6], System.Windows.Media.Colors.Transparent);
                    ColorPopupBorder = NGColor.ConvertWebColorToRGB(split[7], System.Windows.Media.Colors.LightGray);
                    BackgroundPopup = new NGBackground(split[8]);
                    FontPopup = new NGFont(NG.UnEscapeComma(split[9]));
                    BackgroundPopupHover = new NGBackground(split[10]);
                    ColorTextPopupHover = NGColor.ConvertWebColorToRGB(split[11], System.Windows.Media.Colors.Black);
                    Animate = NG.StringToBool(split[12]);
                    // Sound, SearchStyle and Logo are taken as raw strings, with no unescaping.
                    Sound = split[13];
                    Level = NG.StringToInt(split[14]);
                    Margin = new NGMargin(split[15]);
                    ShowSearch = NG.StringToBool(split[16]);
                    SearchColor = NGColor.ConvertWebColorToRGB(split[17], System.Windows.Media.Colors.Black);
                    SearchBackground = new NGBackground(split[18]);
                    SearchBorderColor = NGColor.ConvertWebColorToRGB(split[19], System.Windows.Media.Colors.LightGray);
                    SearchBorderWidth = new NGMargin(split[20]);
                    SearchRoundedCorners = new NGRoundedCorners(split[21]);
                    SearchStyle = split[22];
                    SearchTop = NG.StringToInt(split[23]);
                    SearchRight = NG.StringToInt(split[24]);
                    SearchWidth = NG.StringToInt(split[25]);
                    Logo = split[26];
                    LogoPadding = new NGMargin(split[27]);
                }
                else
                {
                    // Sends a wrong count or ID through the same default path as a parsing
                    // failure.
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                // Default.
                FontBar = new NGFont("Tahoma", 12, false, false, false, System.Windows.Media.Colors.Black);
                // Defaults: Tahoma fonts, bar hover and active backgrounds at 240 and 220 per
                // channel, white popup, no animation, empty sound, level 1, margin 10, search
                // hidden and 160 wide at 5 from top and right, and no logo.
                BackgroundBarHover = new NGBackground(NGBackground.BackgroundStyles.SolidColor, System.Windows.Media.Color.FromRgb(240, 240, 240), System.Windows.Media.Colors.White);
                ColorTextBarHover = System.Windows.Media.Colors.Black;
                BackgroundBarActive = new NGBackground(NGBackground.BackgroundStyles.SolidColor, System.Windows.Media.Color.FromRgb(220, 220, 220), System.Windows.Media.Colors.White);
                ColorTextBarActive = System.Windows.Media.Colors.Black;
                ColorBarDivider = System.Windows.Media.Colors.Transparent;
                ColorPopupBorder = System.Windows.Media.Colors.LightGray;
                BackgroundPopup = new NGBackground(NGBackground.BackgroundStyles.SolidColor, System.Windows.Media.Colors.White, System.Windows.Media.Colors.White);
                FontPopup = new NGFont("Tahoma", 12, false, false, false, System.Windows.Media.Colors.Black);
                BackgroundPopupHover = new NGBackground(NGBackground.BackgroundStyles.SolidColor, System.Windows.Media.Color.FromRgb(240, 240, 240), System.Windows.Media.Colors.White);
                ColorTextPopupHover = System.Windows.Media.Colors.Black;
                Animate = false;
                Sound = "";
                Level = 1;
                Margin = new NGMargin(10);
                ShowSearch = false;
                SearchColor = System.Windows.Media.Colors.Black;
                SearchBackground = new NGBackground(NGBackground.BackgroundStyles.SolidColor, System.Windows.Media.Colors.White, System.Windows.Media.Colors.Transparent);
                SearchBorderColor = System.Windows.Media.Colors.LightGray; ;
                SearchBorderWidth = new NGMargin(1);
                SearchRoundedCorners = new NGRoundedCorners();
                SearchStyle = "default";
                SearchTop = 5;
                SearchRight = 5;
                SearchWidth = 160;
                Logo = "";
                LogoPadding = new NGMargin(0, 10, 0, 0);
            }
        }


        /// <summary>
        /// Compares fields in declaration order and stops at the first difference; nested values
        /// use their own Equals, colors use ==, and strings compare by value, so "" and null
        /// differ.
        /// </summary>
        public bool Equals(NGValueDropDown other)
        {
            if (!FontBar.Equals(other.FontBar)) return false;
            if (!BackgroundBarHover.Equals(other.BackgroundBarHover)) return false;
            if (ColorTextBarHover != other.ColorTextBarHover) return false;
            if (!BackgroundBarActive.Equals(other.BackgroundBarActive)) return false;
            if (ColorTextBarActive != other.ColorTextBarActive) return false;
            if (ColorBarDivider != other.ColorBarDivider) return false;
            if (ColorPopupBorder != other.ColorPopupBorder) return false;
            if (!BackgroundPopup.Equals(other.BackgroundPopup)) return false;
            if (!FontPopup.Equals(other.FontPopup)) return false;
            if (!BackgroundPopupHover.Equals(other.BackgroundPopupHover)) return false;
            if (ColorTextPopupHover != other.ColorTextPopupHover) return false;
            if (Animate != other.Animate) return false;
            if (Sound != other.Sound) return false;
            if (Level != other.Level) return false;
            if (!Margin.Equals(other.Margin)) return false;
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
            if (Logo != other.Logo) return false;
            if (!LogoPadding.Equals(other.LogoPadding)) return false;
            return true;
        }


        /// <summary>
        /// The 28 placeholders match split indices 0 to 27, and the result parses back through the
        /// constructor only while the strings written unescaped add no commas of their own, since
        /// an extra comma changes the field count.
        /// </summary>
        public override string ToString()
        {
            // Create string.
            return String.Format(CultureInfo.InvariantCulture,
                "{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},{14},{15},{16},{17},{18},{19},{20},{21},{22},{23},{24},{25},{26},{27}",
                 NGPluginNavigationDropDown.ID,
                 NG.EscapeComma(FontBar.ToString()),
                 BackgroundBarHover.ToString(),
                 NGColor.ConvertRGBToWebColor(ColorTextBarHover),
                 BackgroundBarActive.ToString(),
                 NGColor.ConvertRGBToWebColor(ColorTextBarActive),
                 NGColor.ConvertRGBToWebColor(ColorBarDivider),
                 NGColor.ConvertRGBToWebColor(ColorPopupBorder),
                 BackgroundPopup.ToString(),
                 NG.EscapeComma(FontPopup.ToString()),
                 BackgroundPopupHover.ToString(),
                 NGColor.ConvertRGBToWebColor(ColorTextPopupHover),
                 NG.BoolToString(Animate),
                 Sound,
                 NG.IntToString(Level),
                 Margin.ToString(),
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
                 Logo,
                 LogoPadding.ToString());
        }
    }
}
