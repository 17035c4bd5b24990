/*
 * Data model of the picture paragraph. It holds a picture UID, click behaviour, crop ratio, link,
 * an optional local caption and summary, and an optional badge button with three text lines. Enum,
 * link and colour values are persisted through string "Verbose" properties whose setters parse
 * text and fall back to a fixed default when parsing fails. Mapped fields fall into two domains:
 * the plain domain and the "Ex" domain, which holds the font, bold, italic, colour and retina
 * settings. GetRelatedData and ApplyDraggedData move the picture UID in and out of drag-and-drop
 * data, using the formats that the factory's HandleDragOver checks.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphPictureNS
{
    /// <summary>
    /// Mapped under the general paragraph class name, with PluginName telling which plugin the
    /// stored paragraph belongs to.
    /// </summary>
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphPicture : NGPluginParagraph
    {
        /// <summary>
        /// Defaults describe a paragraph with no picture, enlarge-on-click, global caption and no
        /// badge (Position None). The badge texts still start from resource strings, so they are
        /// ready if a position is picked later.
        /// </summary>
        public NGPluginParagraphPicture()
        {
            PluginName = "NGPluginParagraphPicture";
            PictureUID = "";
            SelectedLink = new NGLink();

            // Crop is not set here and keeps the enum's default value.
            ClickBehaviour = NGPicture.PictureClickBehaviours.Enlarge;

            UseLocalCaption = false;
            LocalCaption = "";
            LocalSummary = "";

            Style = "default";
            Position = Positions.None;

            TextA = (string)PluginResources.Instance["texta"];
            ColorA = Colors.White;
            BoldA = true;
            ItalicA = false;
            FontFamilyA = "Arial";

            TextB = (string)PluginResources.Instance["textb"];
            ColorB = Colors.White;
            BoldB = true;
            ItalicB = false;
            FontFamilyB = "Arial";

            TextC = (string)PluginResources.Instance["textc"];
            ColorC = Colors.White;
            BoldC = true;
            ItalicC = false;
            FontFamilyC = "Arial";

            Retina = true;

            Color1 = Colors.Transparent;
            Color2 = Colors.Transparent;

            // Starts with an empty image and zero size; ReadFromControls fills these only when the
            // badge settings change.
            ButtonImage = new NGFileData();
            ButtonWidth = 0;
            ButtonHeight = 0;

            SettingsBorder.BorderStyle = NGSettingsBorder.BorderStyles.GlobalStandard;
        }

        [NGObjectMappedProperty("pictureuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphPicture, Localized = false)]
        public string PictureUID { get; set; }

        /// <summary>
        /// This is not mapped directly. It is persisted as text through ClickBehaviourVerbose,
        /// which falls back to Enlarge when the value cannot be parsed.
        /// </summary>
        public NGPicture.PictureClickBehaviours ClickBehaviour { get; set; }

        [NGObjectMappedProperty("click", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPicture, Localized = false)]
        public string ClickBehaviourVerbose
        {
            get { return NG.EnumToString(ClickBehaviour); }
            set { ClickBehaviour = NG.StringToEnum(value, NGPicture.PictureClickBehaviours.Enlarge); }
        }

        /// <summary>
        /// Persisted through CropVerbose. An unknown value reads back as RatioUnknown.
        /// </summary>
        public NGPicture.CropSetting.CropRatios Crop { get; set; }

        [NGObjectMappedProperty("crop", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPicture, Localized = false)]
        public string CropVerbose
        {
            get { return NG.EnumToString(Crop); }
            set { Crop = NG.StringToEnum(value, NGPicture.CropSetting.CropRatios.RatioUnknown); }
        }

        /// <summary>
        /// Persisted through SelectedLinkVerbose, whose setter parses into this existing object
        /// instead of replacing it, so this property must never be null when loading; the
        /// constructor ensures it is not.
        /// </summary>
        public NGLink SelectedLink { get; set; }

        [NGObjectMappedProperty("link", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPicture, Localized = false)]
        public string SelectedLinkVerbose
        {
            get
            {
                return SelectedLink.ToString();
            }
            set
            {
                SelectedLink.Parse(value);
            }
        }

        [NGObjectMappedProperty("uselocalcaption", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPicture, Localized = false)]
        public bool UseLocalCaption { get; set; }

        [NGObjectMappedProperty("localcaption", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPicture, Localized = true)]
        public string LocalCaption { get; set; }

        [NGObjectMappedProperty("localsummary", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphPicture, Localized = true)]
        public string LocalSummary { get; set; }

        /// <summary>
        /// Font family, bold, italic, colour and retina fields use the Ex domain; all other mapped
        /// fields use the plain domain.
        /// </summary>
        public const string DomainParagraphPicture = "paragraphpicture";
        public const string DomainParagraphPictureEx = "paragraphpictureex";

        [NGObjectMappedProperty("style", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPicture)]
        public string Style { get; set; }

        [NGObjectMappedProperty("texta", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphPicture, Localized = true)]
        public string TextA { get; set; }

        [NGObjectMappedProperty("textb", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphPicture, Localized = true)]
        public string TextB { get; set; }

        [NGObjectMappedProperty("textc", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphPicture, Localized = true)]
        public string TextC { get; set; }

        [NGObjectMappedProperty("fontfamilya", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPictureEx)]
        public string FontFamilyA { get; set; }

        [NGObjectMappedProperty("fontfamilyb", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPictureEx)]
        public string FontFamilyB { get; set; }

        [NGObjectMappedProperty("fontfamilyc", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPictureEx)]
        public string FontFamilyC { get; set; }

        [NGObjectMappedProperty("bolda", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPictureEx)]
        public bool BoldA { get; set; }

        [NGObjectMappedProperty("boldb", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPictureEx)]
        public bool BoldB { get; set; }

        [NGObjectMappedProperty("boldc", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPictureEx)]
        public bool BoldC { get; set; }

        [NGObjectMappedProperty("italica", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPictureEx)]
        public bool ItalicA { get; set; }

        [NGObjectMappedProperty("italicb", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPictureEx)]
        public bool ItalicB { get; set; }

        [NGObjectMappedProperty("italicc", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPictureEx)]
        public bool ItalicC { get; set; }

        [NGObjectMappedProperty("retina", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPictureEx)]
        public bool Retina { get; set; }

        /// <summary>
        /// Persisted as a web colour string through ColorAVerbose; text that cannot be converted
        /// loads as White, as for ColorB and ColorC.
        /// </summary>
        public Color ColorA { get; set; }

        [NGObjectMappedProperty("colora", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPictureEx)]
        public string ColorAVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(ColorA);
            }
            set
            {
                ColorA = NGColor.ConvertWebColorToRGB(value, Colors.White);
            }
        }

        public Color ColorB { get; set; }

        [NGObjectMappedProperty("colorb", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPictureEx)]
        public string ColorBVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(ColorB);
            }
            set
            {
                ColorB = NGColor.ConvertWebColorToRGB(value, Colors.White);
            }
        }

        public Color ColorC { get; set; }

        [NGObjectMappedProperty("colorc", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPictureEx)]
        public string ColorCVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(ColorC);
            }
            set
            {
                ColorC = NGColor.ConvertWebColorToRGB(value, Colors.White);
            }
        }

        /// <summary>
        /// Like the text colours, but unreadable stored text loads as Transparent, which is also
        /// the constructor default for Color1 and Color2.
        /// </summary>
        public Color Color1 { get; set; }

        [NGObjectMappedProperty("color1", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPictureEx)]
        public string Color1Verbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(Color1);
            }
            set
            {
                Color1 = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
            }
        }

        public Color Color2 { get; set; }

        [NGObjectMappedProperty("color2", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPictureEx)]
        public string Color2Verbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(Color2);
            }
            set
            {
                Color2 = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
            }
        }

        /// <summary>
        /// Persisted through PositionVerbose. There an unparsable value loads as TopRightInner, not
        /// the constructor's None, so such a paragraph shows a badge.
        /// </summary>
        public Positions Position { get; set; }

        [NGObjectMappedProperty("position", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPicture, Localized = false)]
        public string PositionVerbose
        {
            get { return NG.EnumToString(Position); }
            set { Position = NG.StringToEnum(value, Positions.TopRightInner); }
        }

        /// <summary>
        /// Stored as a file together with its pixel size below; EditorControlDefault refreshes all
        /// three together.
        /// </summary>
        [NGObjectMappedProperty("buttonimage", NGProperty.PropertyTypes.TypeFile, Domain = DomainParagraphPicture)]
        public NGFileData ButtonImage { get; set; }

        [NGObjectMappedProperty("buttonwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphPicture)]
        public int ButtonWidth { get; set; }

        [NGObjectMappedProperty("buttonheight", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphPicture)]
        public int ButtonHeight { get; set; }

        /// <summary>
        /// None means no badge; the editor's badge indicator and its image import both test against
        /// it.
        /// </summary>
        public enum Positions { None, TopLeftOuter, TopLeftInner, TopRightOuter, TopRightInner, BottomLeftOuter, BottomLeftInner, BottomRightOuter, BottomRightInner }

        /// <summary>
        /// Builds a fresh instance, so all constructor defaults are in place before CloneTo copies
        /// this paragraph's values over them.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            var temp = new NGPluginParagraphPicture();
            CloneTo(temp);
            return temp;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        /// <summary>
        /// Offers the picture in two formats: a bouquet holding one manually sourced item, and the
        /// bare UID under "NGPicture", the format HandleDragOver and ApplyDraggedData accept. An
        /// empty PictureUID is offered as is.
        /// </summary>
        public override IDataObject GetRelatedData()
        {
            var data = new DataObject();

            var pictureBouquet = new NGBouquet();
            pictureBouquet.Items.Add(new NGBouquetItem(PictureUID, "", "NGPicture"));
            pictureBouquet.ItemSource = NGBouquet.ItemSources.Manual;
            data.SetData("NGPictureBouquet", pictureBouquet);

            data.SetData("NGPicture", PictureUID);
            return data;
        }

        /// <summary>
        /// Both checks run. When the data holds a single moved picture and an "NGPicture" string,
        /// the string wins because it is applied second; if neither matches, PictureUID stays
        /// unchanged.
        /// </summary>
        public override void ApplyDraggedData(System.Windows.IDataObject draggedObject)
        {
            var movableObject = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (movableObject != null && movableObject.MovedObjects.Count == 1)
            {
                if (movableObject.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(NGPicture)))
                    PictureUID = movableObject.MovedObjects[0].ObjectUID;
            }
            var uid = draggedObject.GetData("NGPicture") as string;
            if (uid != null)
            {
                PictureUID = uid;
            }
        }

    }

}
