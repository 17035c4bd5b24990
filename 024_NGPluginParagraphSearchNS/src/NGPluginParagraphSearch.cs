/*
 * Holds the settings of a search paragraph as properties that the mapping attributes tie to stored
 * properties in the paragraphsearch domain. The constructor sets the defaults a new paragraph
 * starts with. The two colors are kept as Color values for the editor, and each is stored through
 * a string companion property that converts to and from web color text, passing the constructor's
 * default color as the second argument. Clone and CreatePreview let the host duplicate the
 * paragraph and show a preview of it.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ZalvaRo.UI;
using ZalvaRo;
using System.Runtime.CompilerServices;

namespace NGPluginParagraphSearchNS
{
    /// <summary>
    /// Diese Klasse repräsentiert ein Paragraph-Objekt.
    /// Das Paragraph-Objekt kann bzw. sollte von der Paragraph-Factory instanziert werden
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphSearch : NGPluginParagraph
    {

        /// <summary>
        /// A domain name like this will be added for every properties of this plugin
        /// </summary>
        public const string DomainParagraphSearch = "paragraphsearch";

        /// <summary>
        /// Constructor for NGPluginParagraphSearch
        /// </summary>
        public NGPluginParagraphSearch() : base()
        {
            // Matches the Name that the factory reports.
            this.PluginName = "NGPluginParagraphSearch";
            SearchField = true;
            // The same value the editor falls back to for unknown page sizes.
            ItemsPerPage = 5;
            SearchStyle = "default";
            // The same RGB value that ColorValueIcon's setter passes to the conversion.
            ColorIcon = Color.FromRgb(85, 85, 85);
            ShowPictures = false;
            PictureBorderWidth = 0;
            PictureWidth = 100;
            PictureBorderColor = Colors.Gray;
            SearchFTS = true;
            SearchKeywords = true;
            SuggestKeywords = true;
            ShowResults = true;
        }

        /// <summary>
        /// Each attribute gives the stored key, its value type and the plugin domain.
        /// </summary>
        [NGObjectMappedProperty("searchfield", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSearch)]
        public bool SearchField { get; set; }

        [NGObjectMappedProperty("showresults", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSearch)]
        public bool ShowResults { get; set; }

        [NGObjectMappedProperty("searchfts", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSearch)]
        public bool SearchFTS { get; set; }

        [NGObjectMappedProperty("searchkeywords", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSearch)]
        public bool SearchKeywords { get; set; }

        [NGObjectMappedProperty("suggestkeywords", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSearch)]
        public bool SuggestKeywords { get; set; }

        /// <summary>
        /// Holds whatever integer is stored; the editor only offers 5, 10, 15 and 20.
        /// </summary>
        [NGObjectMappedProperty("itemsperpage", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSearch)]
        public int ItemsPerPage { get; set; }

        [NGObjectMappedProperty("searchstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSearch)]
        public string SearchStyle { get; set; }

        [NGObjectMappedProperty("showpictures", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSearch)]
        public bool ShowPictures { get; set; }

        [NGObjectMappedProperty("pictureborderwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSearch)]
        public int PictureBorderWidth { get; set; }

        [NGObjectMappedProperty("picturewidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSearch)]
        public int PictureWidth { get; set; }

        /// <summary>
        /// This property has no mapping attribute, so it is saved and loaded only through
        /// ColorValueIcon.
        /// </summary>
        public Color ColorIcon { get; set; }

        [NGObjectMappedProperty("coloricon", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSearch)]
        public string ColorValueIcon
        {
            // Converts the current Color to web color text for storage.
            get { return NGColor.ConvertRGBToWebColor(ColorIcon); }
            // Parses stored text back into ColorIcon, passing the constructor default as the
            // second argument.
            set { ColorIcon = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(85, 85, 85)); }
        }

        /// <summary>
        /// Like ColorIcon, this is persisted only through PictureBorderColorVerbose.
        /// </summary>
        public Color PictureBorderColor { get; set; }

        [NGObjectMappedProperty("picturebordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSearch)]
        public string PictureBorderColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(PictureBorderColor); }
            // Passes Gray, the constructor default, as the second argument.
            set { PictureBorderColor = NGColor.ConvertWebColorToRGB(value, Colors.Gray); }
        }

        public override NGObjectMapped Clone()
        {
            // Starts from a fresh instance with constructor defaults and lets CloneTo copy the
            // values over, so the copy keeps the search type behind the base return type.
            NGPluginParagraphSearch newObject = new NGPluginParagraphSearch();
            this.CloneTo(newObject);
            return newObject;
        }


        public override System.Windows.FrameworkElement CreatePreview()
        {
            // Returns a new Preview element on each call.
            return new Preview();
        }
    }
}
