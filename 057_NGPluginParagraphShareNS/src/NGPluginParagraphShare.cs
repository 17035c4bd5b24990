/*
 * Holds the stored settings of a share paragraph. These are the Open Graph title, description and
 * image, which services to show, and how the icons look and are aligned. Each setting is mapped by
 * attribute to a named property in the "paragraphshare" domain. The alignment enum is stored
 * through a string property that converts to and from the enum. Clone copies a paragraph through
 * the base CloneTo, and CreatePreview supplies its preview control.
 */
using System;
using ZalvaRo;
using System.Windows;

namespace NGPluginParagraphShareNS
{
    [NGObjectMappedAttribute("NGPluginParagraph")]

    public class NGPluginParagraphShare : NGPluginParagraph
    {
        /// <summary>
        /// This domain name groups all of this paragraph's mapped properties.
        /// </summary>
        public const string DomainParagraphShare = "paragraphshare";

        #region Constructor & Mapped properties

        public NGPluginParagraphShare()
            : base()
        {
            // Sets the defaults for a new paragraph: empty texts and image, all services shown
            // except Google+, large colour icons aligned right, and no large Twitter image.
            PluginName = @"NGPluginParagraphShare";

            OgTitle = "";
            OgDescription = "";
            OgImageUid = "";
            ShowTwitter = true;
            ShowFacebook = true;
            ShowGooglePlus = false;
            ShowLinkedIn = true;
            ShowXing = true;
            SmallIcons = false;
            ColorIcons = true;
            AlignIcons = IconAlignments.AlignRight;
            TwitterLargeImage = false;
        }

        /// <summary>
        /// Localized is set only on the title and the description, so those two may hold a value
        /// for each language.
        /// </summary>
        [NGObjectMappedProperty("ogtitle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphShare, Localized = true)]
        public string OgTitle
        {
            get;
            set;
        }

        [NGObjectMappedProperty("ogdescription", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphShare, Localized = true)]
        public string OgDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Stores a picture UID as a string; the editor fills it from its picture selector.
        /// </summary>
        [NGObjectMappedProperty("ogimage", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphShare)]
        public string OgImageUid
        {
            get;
            set;
        }

        [NGObjectMappedProperty("showtwitter", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphShare)]
        public bool ShowTwitter
        {
            get;
            set;
        }

        [NGObjectMappedProperty("twitterlargeimage", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphShare)]
        public bool TwitterLargeImage
        {
            get;
            set;
        }

        [NGObjectMappedProperty("showfacebook", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphShare)]
        public bool ShowFacebook
        {
            get;
            set;
        }

        [NGObjectMappedProperty("showgoogleplus", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphShare)]
        public bool ShowGooglePlus
        {
            get;
            set;
        }

        [NGObjectMappedProperty("showlinkedin", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphShare)]
        public bool ShowLinkedIn
        {
            get;
            set;
        }

        [NGObjectMappedProperty("showxing", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphShare)]
        public bool ShowXing
        {
            get;
            set;
        }

        [NGObjectMappedProperty("smallicons", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphShare)]
        public bool SmallIcons
        {
            get;
            set;
        }

        [NGObjectMappedProperty("coloricons", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphShare)]
        public bool ColorIcons
        {
            get;
            set;
        }

        public enum IconAlignments
        {
            AlignLeft,
            AlignCenter,
            AlignRight
        }

        /// <summary>
        /// This property has no mapping attribute of its own; it is saved and loaded through
        /// AlignIconsVebose.
        /// </summary>
        public IconAlignments AlignIcons
        {
            get;
            set;
        }
        [NGObjectMappedPropertyAttribute(@"alignicons", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphShare)]
        public string AlignIconsVebose
        {
            get
            {
                // Converts the enum to text for storage under the "alignicons" key.
                return NG.EnumToString(AlignIcons);
            }
            set
            {
                // Parses the stored text and passes AlignRight as the fallback argument, which
                // matches the constructor's default.
                AlignIcons = NG.StringToEnum<IconAlignments>(value, IconAlignments.AlignRight);
            }
        }
        #endregion

        #region Implementing NGObjectMapped

        public override NGObjectMapped Clone()
        {
            NGPluginParagraphShare clone = new NGPluginParagraphShare();
            // The new instance first gets its constructor defaults, and then CloneTo copies the
            // current values over them.
            CloneTo(clone);

            return clone;
        }

        #endregion

        #region Implementing NGPluginParagraph

        public override FrameworkElement CreatePreview()
        {
            // Each call returns a new Preview control.
            return new Preview();
        }

        #endregion
    }
}
