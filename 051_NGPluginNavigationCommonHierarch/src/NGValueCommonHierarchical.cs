/*
 * Holds the fifteen style settings of the hierarchical navigation and converts them to and from
 * one comma-separated string. The string starts with the plugin ID and carries sixteen fields in a
 * fixed order. The constructor reads them by index, and ToString writes them back in that same
 * order, so the two must change together. Any string that cannot be read yields a full set of
 * defaults instead of an error.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using ZalvaRo;

namespace NGPluginNavigationCommonHierarchicalNS
{
    /// <summary>
    /// A mutable struct: EditControl edits its public fields directly and then calls ToString to
    /// store the result.
    /// </summary>
    public struct NGValueCommonHierarchical : IEquatable<NGValueCommonHierarchical>
    {
        public Color ColorTextFolder;
        public string FontFamilyFolder;
        public double FontSizeFolder;
        public bool BoldFolder;
        public bool ItalicFolder;
        public bool UppercaseFolder;

        public Color ColorTextPage;
        public string FontFamilyPage;
        public double FontSizePage;
        public bool BoldPage;
        public bool ItalicPage;
        public bool UppercasePage;
        public Color ColorTextHoverPage;
        public bool UnderlineHoverPage;

        public bool Lightbox;

        /// <summary>
        /// data must not be null, because Split runs outside the try.
        /// </summary>
        public NGValueCommonHierarchical(string data)
        {
            // Font family names containing a comma would add fields, changing the count and
            // sending the parse to the defaults.
            string[] d = data.Split(',');

            try
            {
                // Requires exactly sixteen fields with the ID first, e.g.
                // "NGPluginNavigationCommonHierarchical,<folder colour>,Tahoma,12,…" gives d[1]
                // through d[15] in ToString's order.
                if (d.Length == 16 && d[0] == NGPluginNavigationCommonHierarchical.ID)
                {
                    ColorTextFolder = NGColor.ConvertWebColorToRGB(d[1], Colors.Black);
                    FontFamilyFolder = d[2];
                    // Sizes go through the NG helper, paired with NG.FloatToString in ToString.
                    FontSizeFolder = NG.StringToFloat(d[3]);
                    BoldFolder = NG.StringToBool(d[4]);
                    ItalicFolder = NG.StringToBool(d[5]);
                    UppercaseFolder = NG.StringToBool(d[6]);
                    Lightbox = NG.StringToBool(d[7]);

                    ColorTextPage = NGColor.ConvertWebColorToRGB(d[8], Colors.Black);
                    FontFamilyPage = d[9];
                    FontSizePage = NG.StringToFloat(d[10]);
                    BoldPage = NG.StringToBool(d[11]);
                    ItalicPage = NG.StringToBool(d[12]);
                    UppercasePage = NG.StringToBool(d[13]);
                    ColorTextHoverPage = NGColor.ConvertWebColorToRGB(d[14], Colors.Black);
                    UnderlineHoverPage = NG.StringToBool(d[15]);
                }
                else
                {
                    // Sends a wrong field count or wrong ID into the same default path as a
                    // failing conversion.
                    throw new Exception();
                }
            }
            catch (System.Exception)
            {

                // The catch assigns every field, so a parse that failed partway leaves no
                // half-read values; folders default to bold, and hover underline defaults to on.
                ColorTextFolder = Colors.Black;
                FontFamilyFolder = "Tahoma";
                FontSizeFolder = 12;
                BoldFolder = true;
                ItalicFolder = false;
                UppercaseFolder = false;
                Lightbox = false;

                ColorTextPage = Colors.Black;
                FontFamilyPage = "Tahoma";
                FontSizePage = 12;
                BoldPage = false;
                ItalicPage = false;
                UppercasePage = false;
                ColorTextHoverPage = Colors.Black;
                UnderlineHoverPage = true;
            }
        }

        /// <summary>
        /// Compares all fifteen fields one by one, stopping at the first difference; doubles are
        /// compared exactly and font names as ordinal strings.
        /// </summary>
        public bool Equals(NGValueCommonHierarchical other)
        {
            if (this.ColorTextFolder != other.ColorTextFolder)
            {
                return false;
            }

            if (this.ColorTextHoverPage != other.ColorTextHoverPage)
            {
                return false;
            }

            if (this.FontFamilyFolder != other.FontFamilyFolder)
            {
                return false;
            }

            if (this.FontSizeFolder != other.FontSizeFolder)
            {
                return false;
            }

            if (this.BoldFolder != other.BoldFolder)
            {
                return false;
            }

            if (this.ItalicFolder != other.ItalicFolder)
            {
                return false;
            }

            if (this.UppercaseFolder != other.UppercaseFolder)
            {
                return false;
            }

            if (this.UnderlineHoverPage != other.UnderlineHoverPage)
            {
                return false;
            }

            if (this.Lightbox != other.Lightbox)
            {
                return false;
            }

            if (this.ColorTextPage != other.ColorTextPage)
            {
                return false;
            }

            if (this.FontFamilyPage != other.FontFamilyPage)
            {
                return false;
            }

            if (this.FontSizePage != other.FontSizePage)
            {
                return false;
            }

            if (this.BoldPage != other.BoldPage)
            {
                return false;
            }

            if (this.ItalicPage != other.ItalicPage)
            {
                return false;
            }

            if (this.UppercasePage != other.UppercasePage)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Field order mirrors the constructor's indexes, with Lightbox as d[7], so a value written
        /// here parses back to the same fields.
        /// </summary>
        public override string ToString()
        {
            string[] d = new string[] {
                NGPluginNavigationCommonHierarchical.ID,
                NGColor.ConvertRGBToWebColor(ColorTextFolder),
                FontFamilyFolder,
                NG.FloatToString(FontSizeFolder),
                NG.BoolToString(BoldFolder),
                NG.BoolToString(ItalicFolder),
                NG.BoolToString(UppercaseFolder),
                NG.BoolToString(Lightbox),

                NGColor.ConvertRGBToWebColor(ColorTextPage),
                FontFamilyPage,
                NG.FloatToString(FontSizePage),
                NG.BoolToString(BoldPage),
                NG.BoolToString(ItalicPage),
                NG.BoolToString(UppercasePage),
                NGColor.ConvertRGBToWebColor(ColorTextHoverPage),
                NG.BoolToString(UnderlineHoverPage),
            };

            // Fields are joined with commas and not escaped.
            return string.Join(",", d);
        }
    }
}
