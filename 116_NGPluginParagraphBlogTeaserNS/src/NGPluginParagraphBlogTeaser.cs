/*
 * Defines the data model of the blog-teaser paragraph. Each setting that is persisted carries a
 * mapped-property attribute in the "paragraphblogteaser" domain. The three enum settings are not
 * mapped directly. Instead, Verbose string properties convert them with NG.EnumToString and
 * NG.StringToEnum, falling back to a default on unrecognised text. The constructor sets every
 * default, Clone copies into a fresh instance through CloneTo, and CreatePreview binds a Preview
 * control to this object's PreviewData.
 */
using System;
using ZalvaRo;
using static ZalvaRo.NGPicture;
using System.Windows;

namespace NGPluginParagraphBlogTeaserNS
{
    public enum BlogTeaserSortModes
    {
        DateDescending,
        DateAscending
    }


    /// <summary>
    /// Stored as text through SearchModeVerbose. Pages and Topics use ParentFolder, while the child
    /// modes leave it empty.
    /// </summary>
    public enum BlogTeaserSearchModes
    {
        ChildPages,
        Pages,
        ChildTopics,
        Topics
    }

    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphBlogTeaser : NGPluginParagraph
    {
        public const string DomainParagraphBlogTeaser = "paragraphblogteaser";

        public BlogTeaserSearchModes SearchMode
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("searchmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphBlogTeaser)]
        public string SearchModeVerbose
        {
            get
            {
                return NG.EnumToString(SearchMode);
            }

            set
            {
                // Text that does not parse as a search mode falls back to ChildPages, the same as
                // the constructor default.
                SearchMode = NG.StringToEnum<BlogTeaserSearchModes>(value, BlogTeaserSearchModes.ChildPages);
            }
        }

        /// <summary>
        /// Holds a UID, or an empty string when a child search mode is selected.
        /// </summary>
        [NGObjectMappedPropertyAttribute("parentfolder", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphBlogTeaser)]
        public string ParentFolder
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("showpicture", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogTeaser)]
        public bool ShowPicture
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("showissuedate", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogTeaser)]
        public bool ShowIssueDate
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("showauthor", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogTeaser)]
        public bool ShowAuthor
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("showauthorpicture", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogTeaser)]
        public bool ShowAuthorPicture
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("showintro", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogTeaser)]
        public bool ShowIntro
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("showreadmore", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogTeaser)]
        public bool ShowReadmode
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("showcaptions", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogTeaser)]
        public bool ShowCaptions
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the editor's combo index, where 0 is the "none" entry and n skips n items.
        /// </summary>
        [NGObjectMappedPropertyAttribute("skipitems", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphBlogTeaser)]
        public int SkipItems
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the editor's combo index, where 0 is the "max" entry and n limits the list to n
        /// items.
        /// </summary>
        [NGObjectMappedPropertyAttribute("maxitems", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphBlogTeaser)]
        public int MaxItems
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("twocols", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogTeaser)]
        public bool TwoCols
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("animate", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogTeaser)]
        public bool Animate
        {
            get;
            set;
        }

        public CropSetting.CropRatios CropRatio
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("cropratio", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphBlogTeaser)]
        public string CropRatioVerbose
        {
            get
            {
                return NG.EnumToString(CropRatio);
            }

            set
            {
                // Unknown stored text falls back to Ratio3by2, matching the constructor default.
                CropRatio = NG.StringToEnum<CropSetting.CropRatios>(value, CropSetting.CropRatios.Ratio3by2);
            }
        }

        public BlogTeaserSortModes SortMode
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphBlogTeaser)]
        public string SortModeVerbose
        {
            get
            {
                return NG.EnumToString(SortMode);
            }

            set
            {
                // Unknown stored text falls back to DateDescending, which matches the constructor
                // default and combo index 0.
                SortMode = NG.StringToEnum<BlogTeaserSortModes>(value, BlogTeaserSortModes.DateDescending);
            }
        }

        /// <summary>
        /// Starting from a new instance gives the copy its PluginName and defaults before CloneTo
        /// writes the source's values over them.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphBlogTeaser tocOut = new NGPluginParagraphBlogTeaser();
            this.CloneTo(tocOut);

            return tocOut;
        }

        /// <summary>
        /// With these defaults, both combo boxes open on their first entry and the preview shows
        /// one column until TwoCols is set.
        /// </summary>
        public NGPluginParagraphBlogTeaser()
        {
            base.PluginName = "NGPluginParagraphBlogTeaser";
            SearchMode = BlogTeaserSearchModes.ChildPages;
            CropRatio = CropSetting.CropRatios.Ratio3by2;
            SortMode = BlogTeaserSortModes.DateDescending;
            ParentFolder = "";
            ShowAuthor = true;
            ShowAuthorPicture = true;
            ShowIssueDate = true;
            ShowPicture = true;
            ShowIntro = true;
            ShowReadmode = true;
            ShowCaptions = true;
            TwoCols = false;
            Animate = true;
            SkipItems = 0;
            MaxItems = 0;
        }

        public override FrameworkElement CreatePreview()
        {
            Preview preview = new Preview();

            // The path names PreviewData on this paragraph, which ReadFromControls sets to "1" or
            // "2" from TwoCols.
            System.Windows.Data.Binding bindingThumbnailUrl = new System.Windows.Data.Binding("PreviewData");
            bindingThumbnailUrl.Source = this;

            preview.SetBinding(Preview.PreviewDataProperty, bindingThumbnailUrl);

            return preview;
        }
    }
}
