/*
 * Converts colors between 0–255 RGB, HSV and six-digit hex text, and builds WPF gradient brushes.
 * One brush sweeps the hue circle; the other two vary the brightness or the saturation of a given
 * color. In HSV, hue is in degrees from 0 up to 360, and saturation and value run from 0 to 1. The
 * brightness and saturation brushes first convert the color to HSV with ConvertRgbToHsv, change
 * one component, and convert back with ConvertHsvToRgb.
 */
using System;
using System.Windows.Media;
using System.Windows;

namespace ZalvaRo
{
    /// <summary>
    /// Holds a hue in degrees plus saturation and value from 0 to 1, as produced by
    /// ConvertRgbToHsv.
    /// </summary>
    public struct HsvColor
    {
        public double H;
        public double S;
        public double V;

        public HsvColor(double h, double s, double v)
        {
            this.H = h;
            this.S = s;
            this.V = v;
        }
    }

    public static class NGColor
    {
        public const string Transparent = "transparent";

        public const string ClipboardFormat = "NGColor";

        /// <summary>
        /// V is the largest component and S is the spread between largest and smallest divided by
        /// V. Hue starts at 0, 2 or 4 depending on which component is largest, adds the scaled
        /// difference of the other two, and is multiplied by 60. Example: 0,0,255 gives b largest,
        /// h = 4 + 0 = 4, times 60 = 240.
        /// </summary>
        public static HsvColor ConvertRgbToHsv(int r, int g, int b)
        {
            double delta, min;
            double h = 0, s, v;

            min = Math.Min(Math.Min(r, g), b);
            v = Math.Max(Math.Max(r, g), b);
            delta = v - min;

            // Black has no saturation, and this branch also avoids dividing by zero.
            if (v == 0.0)
                s = 0;
            else
                s = delta / v;

            // Grays, where all components are equal, get hue 0 and skip the division by delta,
            // which is zero for them.
            if (s == 0)
                h = 0.0;

            else
            {
                if (r == v)
                    h = (g - b) / delta;
                else if (g == v)
                    h = 2 + (b - r) / delta;
                else if (b == v)
                    h = 4 + (r - g) / delta;

                h *= 60;

                // Red-dominant colors with b greater than g give a negative hue. For example,
                // 255,0,128 gives -128/255 × 60 ≈ -30.1, which wraps to about 329.9.
                if (h < 0.0)
                    h = h + 360;
            }

            // Only V is scaled from 0–255 down to 0–1; S is already a ratio.
            return new HsvColor { H = h, S = s, V = v / 255 };
        }

        public static HsvColor ConvertRgbToHsv(Color color)
        {
            return ConvertRgbToHsv((int)color.R, (int)color.G, (int)color.B);
        }

        /// <summary>
        /// h is in degrees, s and v from 0 to 1. The 60-degree sector i decides which of v, p, q
        /// and t goes to each channel. Example: h 120, s 1, v 1 gives h/60 = 2 and f = 0, so p = 0
        /// and t = 0, giving r 0, g 1, b 0, pure green.
        /// </summary>
        public static Color ConvertHsvToRgb(double h, double s, double v)
        {
            double r = 0, g = 0, b = 0;

            if (s == 0)
            {
                r = v;
                g = v;
                b = v;
            }
            else
            {
                int i;
                double f, p, q, t;

                // A hue of exactly 360 is treated as 0 degrees, so it falls into sector 0.
                if (h == 360)
                    h = 0;
                else
                    h = h / 60;

                i = (int)Math.Truncate(h);
                f = h - i;

                p = v * (1.0 - s);
                q = v * (1.0 - (s * f));
                t = v * (1.0 - (s * (1.0 - f)));

                switch (i)
                {
                    case 0:
                        r = v;
                        g = t;
                        b = p;
                        break;

                    case 1:
                        r = q;
                        g = v;
                        b = p;
                        break;

                    case 2:
                        r = p;
                        g = v;
                        b = t;
                        break;

                    case 3:
                        r = p;
                        g = q;
                        b = v;
                        break;

                    case 4:
                        r = t;
                        g = p;
                        b = v;
                        break;

                    // Sector 5, from 300 up to 360 degrees.
                    default:
                        r = v;
                        g = p;
                        b = q;
                        break;
                }
            }

            // Always opaque. Channels are truncated toward zero, so 0.999 × 255 gives 254.
            return Color.FromArgb(
                (byte)255,
                (byte)(r * 255), (byte)(g * 255), (byte)(b * 255));
        }

        public static Color ConvertHsvToRgb(HsvColor hsvColor)
        {
            return ConvertHsvToRgb(hsvColor.H, hsvColor.S, hsvColor.V);
        }

        /// <summary>
        /// Adds 36 stops, one every 10 degrees from 0 to 350 at full saturation and value, running
        /// from top-left to bottom-right. The last stop sits at offset 35/36.
        /// </summary>
        public static LinearGradientBrush GenerateSpectrumBrush()
        {
            LinearGradientBrush brush = new LinearGradientBrush();
            brush.StartPoint = new Point(0, 0);
            brush.EndPoint = new Point(1, 1);

            for (int i = 0; i < 36; i++)
            {
                brush.GradientStops.Add(new GradientStop(ConvertHsvToRgb(i * 10, 1.0, 1.0), i / 36.0));
            }

            return brush;
        }

        /// <summary>
        /// Ramps from black to the color's hue and saturation at full value.
        /// </summary>
        public static LinearGradientBrush GenerateBrightnessBrush(Color baseColor)
        {
            HsvColor hsv = NGColor.ConvertRgbToHsv(baseColor);

            return new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 1),
                GradientStops =
                 {
                     new GradientStop(ConvertHsvToRgb(hsv.H, hsv.S, 0.0), 0.0),
                     new GradientStop(ConvertHsvToRgb(hsv.H, hsv.S, 1.0), 1.0)
                 }
            };
        }

        /// <summary>
        /// Ramps from a gray at the color's value to full saturation, with hue and value unchanged.
        /// </summary>
        public static LinearGradientBrush GenerateSaturationBrush(Color baseColor)
        {
            HsvColor hsv = NGColor.ConvertRgbToHsv(baseColor);

            return new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 1),
                GradientStops =
                 {
                     new GradientStop(ConvertHsvToRgb(hsv.H, 0.0, hsv.V), 0.0),
                     new GradientStop(ConvertHsvToRgb(hsv.H, 1.0, hsv.V), 1.0) 
                 }
            };
        }

        #region Converting colors
        /// <summary>
        /// Returns six lowercase hex digits with no #, so 255,128,0 gives ff8000. Only a color
        /// equal to Colors.Transparent gives transparentValue. Any other color is written from its
        /// RGB alone, even if its alpha is 0.
        /// </summary>
        public static string ConvertRGBToWebColor(Color color, string transparentValue)
        {
            if (color == Colors.Transparent)
                return transparentValue;
            else
            {
                System.Text.StringBuilder result = new System.Text.StringBuilder(6);
                result.Append(GetHexBit(color.R));
                result.Append(GetHexBit(color.G));
                result.Append(GetHexBit(color.B));
                return result.ToString().ToLowerInvariant();
            }
        }

        /// <summary>
        /// Colors.Transparent becomes empty text.
        /// </summary>
        public static string ConvertRGBToWebColor(Color color)
        {
            return ConvertRGBToWebColor(color, "");
        }

        /// <summary>
        /// Accepts six hex digits, with or without surrounding spaces or #. Any other length, or a
        /// non-hex digit, gives defaultColor. The result always has alpha 255.
        /// </summary>
        public static Color ConvertWebColorToRGB(string hexcolor, Color defaultColor)
        {
            hexcolor = hexcolor.Trim(' ', '#');
            if (hexcolor.Length != 6)
                return defaultColor;
            else
            {
                try
                {
                    return Color.FromRgb(
                        Convert.ToByte(hexcolor.Substring(0, 2), 16),
                        Convert.ToByte(hexcolor.Substring(2, 2), 16),
                        Convert.ToByte(hexcolor.Substring(4, 2), 16));
                }
                catch
                {
                    return defaultColor;
                }
            }
        }

        /// <summary>
        /// Two uppercase hex digits per byte, so 10 gives 0A. ConvertRGBToWebColor lowercases the
        /// result.
        /// </summary>
        private static string GetHexBit(byte value)
        {
            return String.Format("{0:X}", value).PadLeft(2, '0');
        }

        #endregion
    }
}
