/*
 * Holds the style settings of a vertical navigation menu as a mutable struct of strings, flags and
 * a level, with Default supplying the starting values. Fonts are comma-separated strings handled
 * through NGFont, and ApplyFontFamily rewrites the five font fields to use a single family.
 */
using ZalvaRo;

namespace NGPluginLayoutFlexRNS
{
    public struct NGVerticalNavigation
    {
        public string StyleExpander;

        public string StyleCart;

        public bool IncludeHome;

        public string FontPri;
        public string FontSec;
        public string FontTer;
        public string FontQua;

        public string PaddingPri;
        public string PaddingSec;
        public string PaddingTer;
        public string PaddingQua;

        public string BackgroundPri;
        public string BackgroundSec;
        public string BackgroundTer;
        public string BackgroundQua;

        public bool Divider;
        public bool Hover;

        public string BackgroundSearch;

        public string StyleSearch;
        public string FontSearch;

        public bool ShowSearch;

        public bool SearchSuggestKeywords;

        public string Logo;

        public string StyleMenu;

        public string ColorBubble;
        public string BackgroundBubble;

        public bool MarkActive;
        public int Level;
       

        /// <summary>
        /// Changes the struct it is called on and returns a copy of the result. Called directly on
        /// the static Default field, it changes Default itself, so a caller that needs the default
        /// unchanged should copy it first. Padding, backgrounds and the other fields are not
        /// touched.
        /// </summary>
        internal NGVerticalNavigation ApplyFontFamily(string fontFamily)
        {
            FontPri = new NGFont(FontPri).ApplyFontFamily(fontFamily).ToString();
            FontSec = new NGFont(FontSec).ApplyFontFamily(fontFamily).ToString();
            FontTer = new NGFont(FontTer).ApplyFontFamily(fontFamily).ToString();
            FontQua = new NGFont(FontQua).ApplyFontFamily(fontFamily).ToString();
            FontSearch = new NGFont(FontSearch).ApplyFontFamily(fontFamily).ToString();
            return this;
        }

        /// <summary>
        /// Mutable static field of a value type: reading it yields a copy, but members called on
        /// the field itself change it.
        /// </summary>
        public static NGVerticalNavigation Default;

        /// <summary>
        /// Runs once, before Default is first used. The four padding strings differ only in their
        /// fourth value: 16, 32 and 48 for Pri to Ter, with Qua also ending in 48.
        /// </summary>
        static NGVerticalNavigation()
        {
            Default = new NGVerticalNavigation()
            {
                StyleExpander = "moredefault",
                StyleCart = "none",
                IncludeHome = true,
                FontPri = "Open Sans,15,false,false,false,444444",
                FontSec = "Open Sans,15,false,false,false,444444",
                FontTer = "Open Sans,15,false,false,false,444444",
                FontQua = "Open Sans,13,false,false,false,666666",
                PaddingPri = "12 12 12 16",
                PaddingSec = "12 12 12 32",
                PaddingTer = "12 12 12 48",
                PaddingQua = "8 12 8 48",
                BackgroundPri = "",
                BackgroundSec = "",
                BackgroundTer = "",
                BackgroundQua = "",
                Divider = false,
                Hover = false,
                BackgroundSearch = "solid ffffff",
                StyleSearch = "searchdefault",
                FontSearch = "Open Sans,15,false,false,false,828282",
                ShowSearch = true,
                SearchSuggestKeywords = true,
                Logo = "",
                StyleMenu = "menudefault",
                ColorBubble = "ffffff",
                BackgroundBubble = "solid f79646",
                MarkActive = true,
                Level = 1
            };
        }
  
    }
}
