/*
 * Holds the eight gallery settings and converts them to and from a comma-separated string whose
 * first field is the gallery ID, such as ID,Ratio3by1,Slide,6,PrevNext,Left followed by three web
 * colours. The constructor parses this layout, ToString writes the same nine fields, and Equals
 * compares them field by field.
 */
using System;
using System.Linq;
using System.Windows.Media;

namespace NGPluginEyecatcherGalleryNS {
    public struct NGValueGallery : IEquatable<NGValueGallery> {
        public string CropRatio;
        public string ChangeEffect;
        public int AutoChangeDelay;
        public string NavigationStyle;
        public string Position;
        public Color Color;
        public Color ColorHover;
        public Color ColorSelected;

        /// <summary>
        /// A string without exactly nine fields tagged with the ID, or with a delay that int.Parse
        /// rejects, throws into the catch. The catch overwrites every field with the defaults, so a
        /// partly parsed value is never kept. Fields must not contain commas, because an extra
        /// comma changes the count and resets the whole value.
        /// </summary>
        public NGValueGallery(string data) {
            string[] split = data.Split(',');
            try {
                if (split.Length == 9 && split[0] == NGPluginEyecatcherGallery.ID) {
                    this.CropRatio = split[1];
                    this.ChangeEffect = split[2];
                    this.AutoChangeDelay = int.Parse(split[3]);
                    this.NavigationStyle = split[4];
                    this.Position = split[5];
                    // Each colour is passed its own fallback colour to ConvertWebColorToRGB.
                    this.Color = ZalvaRo.NGColor.ConvertWebColorToRGB(split[6], Colors.White);
                    this.ColorHover = ZalvaRo.NGColor.ConvertWebColorToRGB(split[7], Color.FromRgb(240, 240, 240));
                    this.ColorSelected = ZalvaRo.NGColor.ConvertWebColorToRGB(split[8], Color.FromRgb(221, 221, 221));
                } else {
                    throw new Exception();
                }
            } catch (Exception) {
                this.CropRatio = "Ratio3by1";
                this.ChangeEffect = "Slide";
                this.AutoChangeDelay = 6;
                this.NavigationStyle = "PrevNext";
                this.Position = "Left";
                this.Color = Colors.White;
                this.ColorHover = Color.FromRgb(238, 238, 238);
                this.ColorSelected = Color.FromRgb(221, 221, 221);
            }
        }

        public bool Equals(NGValueGallery other) {
            // All eight fields must match: strings are compared by value and colours by their
            // components.
            if (CropRatio != other.CropRatio) {
                return false;
            }
            if (ChangeEffect != other.ChangeEffect) {
                return false;
            }
            if (AutoChangeDelay != other.AutoChangeDelay) {
                return false;
            }
            if (NavigationStyle != other.NavigationStyle) {
                return false;
            }
            if (Position != other.Position) {
                return false;
            }
            if (Color != other.Color) {
                return false;
            }
            if (ColorHover != other.ColorHover) {
                return false;
            }
            if (ColorSelected != other.ColorSelected) {
                return false;
            }
            return true;
        }

        public override string ToString() {
            // Writes the fields in the same order the constructor reads them, so the result can be
            // parsed back.
            return string.Join(",", new string[] { NGPluginEyecatcherGallery.ID,
                this.CropRatio,
                this.ChangeEffect,
                this.AutoChangeDelay.ToString(),
                this.NavigationStyle,
                this.Position,
                ZalvaRo.NGColor.ConvertRGBToWebColor(Color),
                ZalvaRo.NGColor.ConvertRGBToWebColor(ColorHover),
                ZalvaRo.NGColor.ConvertRGBToWebColor(ColorSelected)
            });
        }
    }
}
