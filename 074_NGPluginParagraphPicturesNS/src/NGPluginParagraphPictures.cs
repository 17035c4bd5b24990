using System;
using System.Collections.Generic;
using System.Linq;
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Xml.Linq;
using System.Windows.Media;
using System.Windows.Data;
using System.Collections;

namespace NGPluginParagraphPicturesNS
{
    /// <summary>
    /// A pictures paragraph.
    /// </summary>
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphPictures : NGPluginParagraph
    {
        #region Domains aka Namespaces
        public const String DomainParagraphPictures = "paragraphpictures";
        #endregion

        /// <summary>
        /// Creates a new NGPluginParagraphPictures.
        /// </summary>
        public NGPluginParagraphPictures()
        {
            // Must stay equal to the factory's Name, which is how the host connects this paragraph
            // to its plugin.
            PluginName = "NGPluginParagraphPictures";
            // These defaults match the ones in Settings, so a new paragraph and a new settings
            // object begin with the same style.
            Items = "";
            PictureMargin = 0;
            PicturePadding = 15;
            PictureRatio = NGPicture.CropSetting.CropRatios.Ratio16by9;
            CaptionUppercase = true;
            CaptionBold = false;
            CaptionItalic = false;
            CaptionWide = true;
            CaptionShadow = true;
            CaptionSize = 2;
            Animate = true;
            Panorama = false;
        }

        #region Content
        /// <summary>
        /// The whole picture list is stored in this one localized property as a single XML string
        /// written by ItemsToString, so each language can keep its own captions and links.
        /// </summary>
        [NGObjectMappedPropertyAttribute("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphPictures, Localized = true)]
        public String Items { get; set; }
        #endregion

        #region Paragraph Style
        [NGObjectMappedPropertyAttribute("picturemargin", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphPictures)]
        public int PictureMargin { get; set; }

        [NGObjectMappedPropertyAttribute("picturepadding", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphPictures)]
        public int PicturePadding { get; set; }

        /// <summary>
        /// Returns or sets the kind of picture ratios.
        /// </summary>
        public NGPicture.CropSetting.CropRatios PictureRatio { get; set; }

        /// <summary>
        /// Returns or sets the kind of picture ratios.
        /// </summary>
        [NGObjectMappedPropertyAttribute("pictureratio", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPictures)]
        public String PictureRatioVerbose
        {
            get
            {
                return NG.EnumToString(PictureRatio);
            }
            set
            {
                // An unknown or empty stored string goes back to 16:9, the same as the constructor
                // default.
                PictureRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio16by9);
            }
        }

        /// <summary>
        /// Returns or sets the uppercase setting for the captions.
        /// </summary>
        [NGObjectMappedPropertyAttribute("captionuppercase", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPictures)]
        public bool CaptionUppercase { get; set; }


        /// <summary>
        /// Returns or sets the bold setting for the captions.
        /// </summary>
        [NGObjectMappedPropertyAttribute("captionbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPictures)]
        public bool CaptionBold { get; set; }

        /// <summary>
        /// Returns or sets the Caption setting for the captions.
        /// </summary>
        [NGObjectMappedPropertyAttribute("captionitalic", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPictures)]
        public bool CaptionItalic { get; set; }

        /// <summary>
        /// Returns or sets the Wide setting for the captions.
        /// </summary>
        [NGObjectMappedPropertyAttribute("captionwide", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPictures)]
        public bool CaptionWide { get; set; }

        /// <summary>
        /// Returns or sets the shadow setting for the captions.
        /// </summary>
        [NGObjectMappedPropertyAttribute("captionshadow", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPictures)]
        public bool CaptionShadow { get; set; }

        /// <summary>
        /// Returns or sets the text size setting for the captions.
        /// </summary>
        [NGObjectMappedPropertyAttribute("captionsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphPictures)]
        public int CaptionSize { get; set; }

        /// <summary>
        /// Returns or sets the picture animation setting.
        /// </summary>
        [NGObjectMappedPropertyAttribute("animate", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPictures)]
        public bool Animate { get; set; }

        /// <summary>
        /// Returns or sets the panorama setting for wider mode
        /// </summary>
        [NGObjectMappedPropertyAttribute("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPictures)]
        public bool Panorama { get; set; }

        #endregion

        /// <summary>
        /// Create a clone.
        /// </summary>
        /// <returns></returns>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphPictures paragraph = new NGPluginParagraphPictures();
            CloneTo(paragraph);

            return paragraph;
        }

        /// <summary>
        /// Create a preview for placement in other frameworkelements.
        /// </summary>
        /// <returns></returns>
        public override FrameworkElement CreatePreview()
        {
            Preview preview = new Preview();
            // The preview is bound to PreviewData, which the editor sets to the item count, so the
            // preview follows changes to that value.
            preview.SetBinding(Preview.PreviewDataProperty, new System.Windows.Data.Binding("PreviewData") { Source = this });
            return preview;
        }

        #region Lists
        /// <summary>
        /// Creates an XML string representation from a ListItemPicture.
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        internal static String ItemsToString(IEnumerable<ListItemPicture> items)
        {
            XElement ItemsElement = new XElement("items");

            foreach (ListItemPicture item in items)
            {
                XElement ItemElement = new XElement("item");

                // Empty caption, link and uid are left out of the XML; StringToItems reads missing
                // elements back as empty strings, so the round trip keeps the values.
                if (item.Caption != "")
                {
                    ItemElement.Add(new XElement("caption", item.Caption));
                }
                if (item.Link != "")
                {
                    ItemElement.Add(new XElement("link", item.Link));
                }
                if (item.PictureUid != "")
                {
                    ItemElement.Add(new XElement("pictureuid", item.PictureUid));
                }
                // Colour and position are always written, so the parser only falls back to white
                // and BottomRight when reading older or hand-made XML.
                ItemElement.Add(new XElement("picturecolor", NGColor.ConvertRGBToWebColor(item.PictureColor)));
                ItemElement.Add(new XElement("pictureposition", NG.EnumToString(item.PicturePosition)));

                ItemsElement.Add(ItemElement);
            }

            // Written without formatting, so no whitespace is added to the stored value. Example:
            // one item gives <items><item>...</item></items> on a single line.
            return ItemsElement.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Converts a XML string to a list of ListItemPicture.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static IEnumerable<ListItemPicture> StringToItems(String value)
        {
            List<ListItemPicture> list = new List<ListItemPicture>();

            // A null or empty Items value gives an empty list rather than a parse error; XML that
            // is not well formed still throws from XElement.Parse.
            if (!String.IsNullOrEmpty(value))
            {
                // Only direct <item> children of the root are read, and they stay in document
                // order.
                foreach (XElement element in XElement.Parse(value).Elements("item"))
                {
                    list.Add(new ListItemPicture()
                    {
                        Caption = element.Element("caption").SafeValue(""),
                        Link = element.Element("link").SafeValue(""),
                        PictureUid = element.Element("pictureuid").SafeValue(""),
                        PictureColor = NGColor.ConvertWebColorToRGB(element.Element("picturecolor").SafeValue(""), System.Windows.Media.Colors.White),
                        PicturePosition = NG.StringToEnum<PicturePositions>(element.Element("pictureposition").SafeValue(""), PicturePositions.BottomRight)
                    });
                }
            }

            return list;
        }
        #endregion

        /// <summary>
        /// Applies the data from the draggaed object to the pragraph, which was dropped over, e.g. 
        /// placing a symbol there. This method is only called by factories whose implementation returned
        /// true when asked for supporting drag and drop.
        /// </summary>
        /// <param name="draggedObject">The dragged object.</param>
        public override void ApplyDraggedData(System.Windows.IDataObject draggedObject)
        {
            // Unlike HandleDragOver this does not check draggedObject for null, so the host must
            // pass a non-null object.
            DragDataMovableMulti data = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

            if (data != null)
            {
                List<ListItemPicture> addedItems = new List<ListItemPicture>();

                foreach (NGObjectNamed objectNamed in data.MovedObjects)
                {
                    NGPicture p = objectNamed as NGPicture;
                    if (p != null)
                    {
                        // Each dropped picture becomes an item with its uid and caption, keeping
                        // the drop order; objects that are not pictures are skipped.
                        addedItems.Add(new ListItemPicture(p));
                    }
                }

                // The dropped pictures replace any existing items instead of being added to them.
                Items = ItemsToString(addedItems);
            }
        }
    }
}
