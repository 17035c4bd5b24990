/*
 * Holds every setting of one vertical navigation style as public fields. The string constructor
 * reads a fifteen-field comma-separated form whose first field is the plugin ID, and falls back to
 * a fixed set of defaults when the shape is wrong or any conversion throws. ToString writes the
 * fields back in the same order, so a parsed and re-serialized value round-trips field for field,
 * and Equals compares them one by one.
 */
using System;
using System.Linq;
using System.Windows.Media;

namespace NGPluginNavigationVerticalNS
{
    public struct NGValueVertical : IEquatable<NGValueVertical>
    {
        public Color ColorText;
        public Color ColorBorder;
        public Color ColorTextHover;
        public string FontFamily;
        public double FontSize;
        public bool Bold;
        public bool Italic;
        public bool Uppercase;
        public string Bullet;
        public int Level;

        public ZalvaRo.NGBackground BackgroundHover;
        public ZalvaRo.NGMargin Margin;

        public ZalvaRo.NGBackground BackgroundActive;
        public Color ColorTextActive;

        public NGValueVertical(string data)
        {
            // The count check below relies on this split: a background or margin whose own text
            // contained a comma would shift the fields and send parsing to the defaults.
            string[] split = data.Split(',');

            try
            {
                // A valid value has the ID followed by fourteen fields in the order read below;
                // "NGPluginNavigationVertical" alone splits to one element and fails this test.
                if (split.Length == 15 && split[0] == NGPluginNavigationVertical.ID)
                {
                    ColorText = ZalvaRo.NGColor.ConvertWebColorToRGB(split[1], Colors.Black);
                    ColorBorder = ZalvaRo.NGColor.ConvertWebColorToRGB(split[2], Colors.Transparent);
                    ColorTextHover = ZalvaRo.NGColor.ConvertWebColorToRGB(split[3], Colors.Black);
                    FontFamily = split[4];
                    FontSize = ZalvaRo.NG.StringToFloat(split[5]);
                    Bold = ZalvaRo.NG.StringToBool(split[6]);
                    Italic = ZalvaRo.NG.StringToBool(split[7]);
                    Uppercase = ZalvaRo.NG.StringToBool(split[8]);
                    Bullet = split[9];
                    Level = ZalvaRo.NG.StringToInt(split[10]);
                    BackgroundHover = new ZalvaRo.NGBackground(split[11]);
                    Margin = new ZalvaRo.NGMargin(split[12]);
                    BackgroundActive = new ZalvaRo.NGBackground(split[13]);
                    ColorTextActive = ZalvaRo.NGColor.ConvertWebColorToRGB(split[14], Colors.Black);
                }
                else
                {
                    // Thrown only so that a wrong field count and a failed conversion share the
                    // single default path below.
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                // Every field is reset here, including those already parsed before the failure;
                // for example, a bad font size at index 5 also discards the three colors read
                // before it.
                ColorText = Colors.Black;
                ColorBorder = Colors.Transparent;
                ColorTextHover = Colors.SteelBlue;
                FontFamily = "Tahoma";
                FontSize = 12;
                Bold = false;
                Italic = false;
                Uppercase = false;
                Bullet = "";
                Level = 1;
                BackgroundHover = new ZalvaRo.NGBackground(ZalvaRo.NGBackground.BackgroundStyles.None, Colors.Transparent, Colors.Transparent, 1, "", false, false);
                Margin = new ZalvaRo.NGMargin(10);
                BackgroundActive = new ZalvaRo.NGBackground(ZalvaRo.NGBackground.BackgroundStyles.None, Colors.Transparent, Colors.Transparent, 1, "", false, false);
                ColorTextActive = Colors.Gray;
            }
        }

        /// <summary>
        /// Backgrounds and margin are compared with Equals, the colors and scalars with their
        /// operators; any single difference makes the values unequal.
        /// </summary>
        public bool Equals(NGValueVertical other)
        {
            if (ColorText != other.ColorText) return false;
            if (ColorBorder != other.ColorBorder) return false;
            if (ColorTextHover != other.ColorTextHover) return false;
            if (FontFamily != other.FontFamily) return false;
            if (FontSize != other.FontSize) return false;
            if (Bold != other.Bold) return false;
            if (Italic != other.Italic) return false;
            if (Uppercase != other.Uppercase) return false;
            if (Bullet != other.Bullet) return false;
            if (Level != other.Level) return false;
            if (!BackgroundHover.Equals(other.BackgroundHover)) return false;
            if (!Margin.Equals(other.Margin)) return false;
            if (!BackgroundActive.Equals(other.BackgroundActive)) return false;
            if (ColorTextActive != other.ColorTextActive) return false;
            return true;
        }

        public override string ToString()
        {
            // The order here must match the indices read by the constructor, with the ID first, or
            // saved values will no longer parse.
            return string.Join(",", NGPluginNavigationVertical.ID,
                                    ZalvaRo.NGColor.ConvertRGBToWebColor(ColorText),
                                    ZalvaRo.NGColor.ConvertRGBToWebColor(ColorBorder),
                                    ZalvaRo.NGColor.ConvertRGBToWebColor(ColorTextHover),
                                    FontFamily, ZalvaRo.NG.FloatToString(FontSize),
                                    ZalvaRo.NG.BoolToString(Bold),
                                    ZalvaRo.NG.BoolToString(Italic),
                                    ZalvaRo.NG.BoolToString(Uppercase),
                                    Bullet,
                                    ZalvaRo.NG.IntToString(Level),
                                    BackgroundHover.ToString(),
                                    Margin.ToString(),
                                    BackgroundActive.ToString(),
                                    ZalvaRo.NGColor.ConvertRGBToWebColor(ColorTextActive)
            );
        }
    }
}
