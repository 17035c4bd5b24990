/*
 * Holds the slider paragraph's settings and slide list as properties that the host maps to stored
 * values in the paragraphslider domain. Typed values such as fonts, colors and the crop ratio are
 * stored through companion Verbose string properties that convert in both directions. The slide
 * list is one XML string in Items, turned into ListItemSlide objects by StringToItems and back by
 * ItemsToString. Drag support works both ways: GetRelatedData offers the slides as a picture
 * bouquet, and ApplyDraggedData replaces the slides with dragged pictures or such a bouquet.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace NGPluginParagraphSliderNS
{
    /// <summary>
    /// Mapped under the class name NGPluginParagraph; the slider's own identity is the PluginName
    /// set in the constructor.
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphSlider : NGPluginParagraph
    {
        /// <summary>
        /// Domain shared by every mapped property below, grouping the slider's stored values.
        /// </summary>
        public const string DomainParagraphSlider = "paragraphslider";

        #region Constructor

        /// <summary>
        /// Sets the values a new slider starts with. These are: no slides, the Ratio1by3 crop, zero
        /// delay, a white Raleway caption at size 36 with shadow over a transparent background, a
        /// size 18 subcaption over black without shadow, a margin of 20, default bullet and
        /// prev/next styles, a gray letterbox and controls off.
        /// </summary>
        public NGPluginParagraphSlider()
        {
            PluginName = "NGPluginParagraphSlider";
            Items = "";
            Crop = NGPicture.CropSetting.CropRatios.Ratio1by3;
            Delay = 0;

            CaptionFont = new NGFont("Raleway", 36, false, false, false, Colors.White);
            CaptionBackground = Colors.Transparent;
            CaptionShadow = true;

            SubCaptionFont = new NGFont("Raleway", 18, false, false, true, Colors.White);
            SubCaptionBackground = Colors.Black;
            SubCaptionShadow = false;

            Margin = 20;

            // bullets
            BulletStyle = "default";
            BulletColorA = Color.FromRgb(175,175,175);
            BulletColorB = Color.FromRgb(215, 215, 215);

            // prevnext
            PrevNextStyle = "default";
            PrevNextColorA = Colors.White;
            PrevNextColorB = Colors.Black;

            Letterbox = Colors.Gray;

            Controls = false;
        }

        #endregion

        #region Properties, Methods, Events

        /// <summary>
        /// Slide list as an XML string in the form written by ItemsToString; it is the only mapped
        /// property here marked Localized.
        /// </summary>
        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphSlider, Localized = true)]
        public string Items { get; set; }

        /// <summary>
        /// Not mapped itself; it is persisted through CropVerbose.
        /// </summary>
        public NGPicture.CropSetting.CropRatios Crop { get; set; }

        [NGObjectMappedProperty("crop", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlider)]
        public string CropVerbose
        {
            get
            {
                return NG.EnumToString(Crop);
            }
            set
            {
                // Ratio1by3, the constructor's default, is passed as the default for a stored name
                // that cannot be read.
                Crop = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.Ratio1by3);
            }
        }

        [NGObjectMappedProperty("delay", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSlider)]
        public int Delay { get; set; }

        public NGFont CaptionFont { get; set; }

        [NGObjectMappedProperty("captionfont", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlider)]
        public string CaptionFontVerbose
        {
            get
            {
                // The font round-trips as text: ToString writes it and the NGFont string
                // constructor reads it back.
                return CaptionFont.ToString();
            }
            set
            {
                CaptionFont = new NGFont(value);
            }
        }

        public Color CaptionBackground { get; set; }

        [NGObjectMappedProperty("captionbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlider)]
        public string CaptionBackgroundVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(CaptionBackground);
            }
            set
            {
                // Colors are stored as web color strings. When reading, Transparent is passed as
                // the default for input NGColor cannot convert, whatever the constructor default
                // was, and for SubCaptionBackground that default is black and for Letterbox gray.
                CaptionBackground = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
            }
        }

        public Color Letterbox { get; set; }

        [NGObjectMappedProperty("letterbox", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlider)]
        public string LetterboxVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(Letterbox);
            }
            set
            {
                Letterbox = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
            }
        }

        [NGObjectMappedProperty("captionshadow", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSlider)]
        public bool CaptionShadow { get; set; }

        public NGFont SubCaptionFont { get; set; }

        [NGObjectMappedProperty("subcaptionfont", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlider)]
        public string SubCaptionFontVerbose
        {
            get
            {
                return SubCaptionFont.ToString();
            }
            set
            {
                SubCaptionFont = new NGFont(value);
            }
        }

        public Color SubCaptionBackground { get; set; }

        [NGObjectMappedProperty("subcaptionbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlider)]
        public string SubCaptionBackgroundVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(SubCaptionBackground);
            }
            set
            {
                SubCaptionBackground = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
            }
        }

        [NGObjectMappedProperty("subcaptionshadow", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSlider)]
        public bool SubCaptionShadow { get; set; }

        [NGObjectMappedProperty("margin", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphSlider)]
        public int Margin { get; set; }

        [NGObjectMappedProperty("controls", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSlider)]
        public bool Controls { get; set; }

        [NGObjectMappedProperty("bulletstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlider)]
        public string BulletStyle { get; set; }

        public Color BulletColorA { get; set; }

        [NGObjectMappedProperty("bulletcolora", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlider)]
        public string BulletColorAVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(BulletColorA);
            }
            set
            {
                BulletColorA = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
            }
        }

        public Color BulletColorB { get; set; }

        [NGObjectMappedProperty("bulletcolorb", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlider)]
        public string BulletColorBVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(BulletColorB);
            }
            set
            {
                BulletColorB = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
            }
        }

        [NGObjectMappedProperty("prevnextstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlider)]
        public string PrevNextStyle { get; set; }

        public Color PrevNextColorA { get; set; }

        [NGObjectMappedProperty("prevnextcolora", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlider)]
        public string PrevNextColorAVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(PrevNextColorA);
            }
            set
            {
                PrevNextColorA = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
            }
        }

        public Color PrevNextColorB { get; set; }

        [NGObjectMappedProperty("prevnextcolorb", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSlider)]
        public string PrevNextColorBVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(PrevNextColorB);
            }
            set
            {
                PrevNextColorB = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
            }
        }

        #region Cloning, Preview, Related

        /// <summary>
        /// Creates a fresh slider, whose constructor sets defaults, and lets CloneTo copy this
        /// instance's values over them.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            var clonedObject = new NGPluginParagraphSlider();

            CloneTo(clonedObject);

            return clonedObject;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        /// <summary>
        /// Parses the Items XML. Null or empty input yields an empty list; otherwise each item
        /// child of the root becomes one slide. Absent child elements become empty strings and an
        /// absent cappos becomes BottomLeft. For example, an items root holding one item with only
        /// a picture element p1 gives one slide with PictureUID p1 and everything else at its
        /// default. Text that is not well-formed XML makes XElement.Parse throw.
        /// </summary>
        internal static IEnumerable<ListItemSlide> StringToItems(string value)
        {
            var result = new List<ListItemSlide>();

            if (!string.IsNullOrEmpty(value))
            {
                var xdocument = XElement.Parse(value);
                // Only direct item children are read; other elements under the root are ignored.
                foreach (var xIt in xdocument.Elements("item"))
                {
                    result.Add(new ListItemSlide()
                    {
                        AudioMP3UID = xIt.Element("audiomp3").SafeValue(""),
                        AudioOggUID = xIt.Element("audioogg").SafeValue(""),
                        Caption = xIt.Element("caption").SafeValue(""),
                        Link = xIt.Element("link").SafeValue(""),
                        PictureUID = xIt.Element("picture").SafeValue(""),
                        SubCaption = xIt.Element("subcaption").SafeValue(""),
                        VideoMP4UID = xIt.Element("videomp4").SafeValue(""),
                        VideoOggUID = xIt.Element("videoogg").SafeValue(""),
                        VideoWebMUID = xIt.Element("videowebm").SafeValue(""),
                        CaptionPosition = NG.StringToEnum<ListItemSlide.CaptionPositions>(xIt.Element("cappos").SafeValue("BottomLeft"), ListItemSlide.CaptionPositions.BottomLeft)
                    });
                }
            }

            return result;
        }

        /// <summary>
        /// Writes slides as the XML that StringToItems reads, one item element per slide in
        /// enumeration order. Empty fields and a BottomLeft caption position are left out, so a
        /// slide with only caption c and picture p1 becomes an item holding just caption and
        /// picture elements. Reading it back restores the omitted fields as empty strings and
        /// BottomLeft. An empty sequence gives a bare empty items element.
        /// </summary>
        internal static string ItemsToString(IEnumerable<ListItemSlide> items)
        {
            var result = new XElement("items");
            foreach (var item in items)
            {
                var xItem = new XElement("item");
                if (item.AudioMP3UID != "")
                {
                    xItem.Add(new XElement("audiomp3", item.AudioMP3UID));
                }

                if (item.AudioOggUID != "")
                {
                    xItem.Add(new XElement("audioogg", item.AudioOggUID));
                }

                if (item.Caption != "")
                {
                    xItem.Add(new XElement("caption", item.Caption));
                }

                if (item.Link != "")
                {
                    xItem.Add(new XElement("link", item.Link));
                }

                if (item.PictureUID != "")
                {
                    xItem.Add(new XElement("picture", item.PictureUID));
                }

                if (item.SubCaption != "")
                {
                    xItem.Add(new XElement("subcaption", item.SubCaption));
                }

                if (item.VideoMP4UID != "")
                {
                    xItem.Add(new XElement("videomp4", item.VideoMP4UID));
                }

                if (item.VideoOggUID != "")
                {
                    xItem.Add(new XElement("videoogg", item.VideoOggUID));
                }

                if (item.VideoWebMUID != "")
                {
                    xItem.Add(new XElement("videowebm", item.VideoWebMUID));
                }

                if (item.CaptionPosition != ListItemSlide.CaptionPositions.BottomLeft)
                {
                    xItem.Add(new XElement("cappos", NG.EnumToString(item.CaptionPosition)));
                }

                result.Add(xItem);
            }

            // DisableFormatting keeps the output on one line without indentation.
            return result.ToString(SaveOptions.DisableFormatting);
        }

        #endregion

        /// <summary>
        /// Offers the slides to drag-and-drop as a manually sourced picture bouquet under the
        /// NGPictureBouquet key, the same key that HandleDragOver and ApplyDraggedData accept. Each
        /// slide becomes one bouquet item carrying its picture UID, caption and link, with both
        /// overrides set. Subcaption, caption position and media fields are not carried.
        /// </summary>
        public override IDataObject GetRelatedData()
        {
            var items = StringToItems(Items);
            var result = new DataObject();

            var bouquet = new NGBouquet();
            bouquet.ItemSource = NGBouquet.ItemSources.Manual;
            foreach (var item in items)
            {
                bouquet.Items.Add(new NGBouquetItem()
                {
                    Caption = item.Caption,
                    OverrideCaption = true,
                    ObjectClass = "NGPicture",
                    ObjectUID = item.PictureUID,
                    Link = new NGLink(item.Link),
                    OverrideLink = true
                });
            }

            result.SetData("NGPictureBouquet", bouquet);

            return result;
        }

        /// <summary>
        /// Replaces the slide list from dropped data rather than appending to it. Multi-object
        /// drags take precedence: each NGPicture among the moved objects becomes a slide with its
        /// own caption, and other objects are skipped. Otherwise a picture bouquet is used, keeping
        /// only NGPicture entries and copying link and caption only where the bouquet item
        /// overrides them. If neither form is present, Items is left unchanged.
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            var pictures = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (pictures != null)
            {
                var newItems = new List<ListItemSlide>();

                foreach (var obj in pictures.MovedObjects)
                {
                    var picture = obj as NGPicture;
                    if (picture != null)
                    {
                        newItems.Add(new ListItemSlide(picture));
                    }
                }

                // Assigned even when no picture was found, which leaves an empty items list.
                Items = ItemsToString(newItems);
            }
            else
            {
                var bouquet = draggedObject.GetData("NGPictureBouquet") as NGBouquet;

                if (bouquet != null)
                {
                    var newItems = new List<ListItemSlide>();

                    foreach (var item in bouquet.Items)
                    {
                        if (item.ObjectClass == "NGPicture")
                        {
                            var newItem = new ListItemSlide();
                            newItem.PictureUID = item.ObjectUID;

                            // Without the override the slide keeps its empty link; the caption
                            // below works the same way.
                            if (item.OverrideLink)
                            {
                                newItem.Link = item.Link.ToString();
                            }

                            if (item.OverrideCaption)
                            {
                                newItem.Caption = item.Caption;
                            }

                            newItems.Add(newItem);
                        }
                    }

                    Items = ItemsToString(newItems);
                }
            }
        }

        #endregion
    }
}
