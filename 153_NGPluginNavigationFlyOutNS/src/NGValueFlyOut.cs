/*
 * Holds every setting of the fly-out navigation style and converts it to and from one
 * comma-separated string. The constructor reads a fixed tag and 17 fields, and ToString writes
 * them back in the same order, so a parsed value reserializes to the same layout. Font strings
 * carry commas of their own, so they are escaped on write and unescaped on read. A failure inside
 * the parse replaces the whole value with fixed defaults instead of throwing.
 */
using ZalvaRo;
using System;
using System.Windows.Media;

namespace NGPluginNavigationFlyOutNS
{
    public struct NGValueFlyOut : IEquatable<NGValueFlyOut>
    {
        public NGFont FontBar;
        public NGBackground BackgroundBarHover;
        public Color ColorTextBarHover;
        public NGBackground BackgroundBarActive;
        public Color ColorTextBarActive;
        public Color ColorBarDivider;
        public Color ColorPopupBorder;
        public NGBackground BackgroundPopup;
        public NGFont FontPopup;
        public NGBackground BackgroundPopupHover;
        public Color ColorTextPopupHover;
        /// <summary>
        /// The fields from here on have no dependency keys in ExtractDependencies; they are only
        /// stored, compared and serialized.
        /// </summary>
        public bool Animate;
        public string Sound;
        public int Level;
        public NGMargin Margin;
        public bool OpenToLeft;
        public Color ColorPopupDivider;

        public NGValueFlyOut(string data)
        {
            // Split runs before the try, so a null data throws from the constructor rather than
            // falling back. An unescaped comma inside a font string adds a part, the count is no
            // longer 18, and the defaults are used.
            var dataSplit = data.Split(new char[] { ',' });
            try
            {
                // Exactly 18 parts with the exact tag first; anything else reaches the defaults
                // through the throw below.
                if (dataSplit.Length == 18 && dataSplit[0] == "NGPluginNavigationFlyOut")
                {
                    // A color that does not convert falls back to the color named in its call, so
                    // one bad color keeps the other fields. If a parser for another field throws,
                    // the catch resets everything.
                    FontBar                 = new NGFont(NG.UnEscapeComma(dataSplit[1]));
                    BackgroundBarHover      = new NGBackground(dataSplit[2]);
                    ColorTextBarHover       = NGColor.ConvertWebColorToRGB(dataSplit[3], Colors.Black);
                    BackgroundBarActive      = new NGBackground(dataSplit[4]);
                    ColorTextBarActive      = NGColor.ConvertWebColorToRGB(dataSplit[5], Colors.Black);
                    ColorBarDivider         = NGColor.ConvertWebColorToRGB(dataSplit[6], Colors.Transparent);
                    ColorPopupBorder        = NGColor.ConvertWebColorToRGB(dataSplit[7], Colors.LightGray);
                    BackgroundPopup       = new NGBackground(dataSplit[8]);
                    FontPopup               = new NGFont(NG.UnEscapeComma(dataSplit[9]));
                    BackgroundPopupHover = new NGBackground(dataSplit[10]);
                    ColorTextPopupHover     = NGColor.ConvertWebColorToRGB(dataSplit[11], Colors.Black);
                    Animate                 = NG.StringToBool(dataSplit[12]);
                    Sound                   = dataSplit[13];
                    Level                   = NG.StringToInt(dataSplit[14]);
                    Margin                  = new NGMargin(dataSplit[15]);
                    OpenToLeft              = NG.StringToBool(dataSplit[16]);
                    ColorPopupDivider       = NGColor.ConvertWebColorToRGB(dataSplit[17], Colors.Transparent);
                }
                else
                    throw new Exception();
            }
            catch (Exception)
            {
                // Reassigns every field, discarding values parsed before the failure and meeting
                // the struct rule that a constructor assigns all fields on each path. A new field
                // must be set here, in the parse branch, in Equals and in ToString, and the
                // expected count of 18 must grow.
                FontBar                 = new NGFont("Tahoma", 12, false, false, false, Colors.Black);
                BackgroundBarHover      = new NGBackground(NGBackground.BackgroundStyles.SolidColor, Color.FromRgb(240, 240, 240), Colors.White);
                ColorTextBarHover       = Colors.Black;
                BackgroundBarActive      = new NGBackground(NGBackground.BackgroundStyles.SolidColor, Color.FromRgb(220, 220, 220), Colors.White);
                ColorTextBarActive      = Colors.Black;
                ColorBarDivider         = Colors.Transparent;
                ColorPopupBorder        = Colors.LightGray;
                BackgroundPopup       = new NGBackground(NGBackground.BackgroundStyles.SolidColor, Colors.White,  Colors.White);
                FontPopup               = new NGFont("Tahoma", 12, false, false, false, Colors.Black);
                BackgroundPopupHover = new NGBackground(NGBackground.BackgroundStyles.SolidColor, Color.FromRgb(240, 240, 240), Colors.White);
                ColorTextPopupHover     = Colors.Black;
                Animate                 = false;
                Sound                   = "";
                // Level defaults to 1 and the margin to 10 when parsing fails.
                Level                   = 1;
                Margin                  = new NGMargin(10);
                OpenToLeft              = false;
                ColorPopupDivider       = Colors.Transparent;
            }
        }

        /// <summary>
        /// Stops at the first differing field. Nested font, background and margin values use their
        /// own Equals, colors and scalars use ==, and Sound is compared by string content.
        /// </summary>
        public bool Equals(NGValueFlyOut other)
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
            if (OpenToLeft != other.OpenToLeft) return false;
            if (ColorPopupDivider != other.ColorPopupDivider) return false;
            return true;
        }

        /// <summary>
        /// Writes the tag and the 17 fields in the constructor's read order. Only the two fonts are
        /// comma-escaped, so the split on read lines up only while the other parts contain no
        /// commas.
        /// </summary>
        public override string ToString()
        {
            return string.Join(",", new string[] {
                                "NGPluginNavigationFlyOut",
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
                                NG.BoolToString(OpenToLeft),
                                NGColor.ConvertRGBToWebColor(ColorPopupDivider)});
        }
    }
}
