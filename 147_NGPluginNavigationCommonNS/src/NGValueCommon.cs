/*
 * Holds the eleven style settings of the common navigation. It converts them to and from one
 * comma-separated string whose first field is the plugin ID. The constructor and ToString use the
 * same field positions. Input of the wrong shape falls back to one fixed set of defaults for every
 * field together.
 */
using System;
using System.Windows.Media;
using ZalvaRo;

namespace NGPluginNavigationCommonNS {

    public struct NGValueCommon: IEquatable<NGValueCommon> {
        public Color ColorText;
        public Color ColorTextHover;
        public string FontFamily;
        public double FontSize;
        public bool Bold;
        public bool Italic;
        public bool Uppercase;
        public bool UnderlineHover;
        public string Align;
        public string Separator;
        public bool Lightbox;
        public NGValueCommon(string data) {
            string[] items = data.Split(',');
            try {
                // Exactly twelve fields with the ID first are required. For example,
                // "NGPluginNavigationCommon" alone yields one field and takes the default path.
                if (items.Length == 12 && items[0] == "NGPluginNavigationCommon") {
                    // A color that cannot be converted becomes black here rather than raising an
                    // error.
                    ColorText = NGColor.ConvertWebColorToRGB(items[1], Colors.Black);
                    ColorTextHover = NGColor.ConvertWebColorToRGB(items[2], Colors.Black);
                    FontFamily = items[3];
                    // If any converter throws, the catch block overwrites every field, so a
                    // half-parsed mix of read and default values never remains.
                    FontSize = NG.StringToFloat(items[4]);
                    Bold = NG.StringToBool(items[5]);
                    Italic = NG.StringToBool(items[6]);
                    Uppercase = NG.StringToBool(items[7]);
                    UnderlineHover = NG.StringToBool(items[8]);
                    Align = items[9];
                    Separator = items[10];
                    Lightbox = NG.StringToBool(items[11]);
                } else {
                    // Throwing sends a wrong count or a wrong first field into the same default
                    // path as a conversion error.
                    throw new Exception();
                }

            } catch (Exception) {
                ColorText = Colors.Black;
                ColorTextHover = Colors.Black;
                FontFamily = "Tahoma";
                FontSize = 12.0;
                Bold = false;
                Italic = false;
                Uppercase = false;
                UnderlineHover = true;
                Align = "center";
                Separator = "pipe";
                Lightbox = false;
            }
        }
        /// <summary>
        /// Compares all eleven settings one by one. The string fields use ordinal value equality.
        /// </summary>
        public bool Equals(NGValueCommon other) {
            if (ColorText != other.ColorText) return false;
            if (ColorTextHover != other.ColorTextHover) return false;
            if (FontFamily != other.FontFamily) return false;
            if (FontSize != other.FontSize) return false;
            if (Bold != other.Bold) return false;
            if (Italic != other.Italic) return false;
            if (Uppercase != other.Uppercase) return false;
            if (UnderlineHover != other.UnderlineHover) return false;
            if (Align != other.Align) return false;
            if (Separator != other.Separator) return false;
            if (Lightbox != other.Lightbox) return false;
            return true;
        }
        public override string ToString() {
            // The positions here must match the indexes the constructor reads: 1 and 2 colors, 3
            // font, 4 size, 5 to 8 flags, 9 align, 10 separator, 11 lightbox.
            string[] items = new string[] {
                "NGPluginNavigationCommon",
                NGColor.ConvertRGBToWebColor(ColorText),
                NGColor.ConvertRGBToWebColor(ColorTextHover),
                FontFamily,
                NG.FloatToString(FontSize),
                NG.BoolToString(Bold),
                NG.BoolToString(Italic),
                NG.BoolToString(Uppercase),
                NG.BoolToString(UnderlineHover),
                Align,
                Separator,
                NG.BoolToString(Lightbox)
            };
            return string.Join(",", items);
        }
    }

}
