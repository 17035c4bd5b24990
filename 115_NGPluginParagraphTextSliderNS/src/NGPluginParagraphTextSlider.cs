using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ZalvaRo;
using System.Windows;
using System.Windows.Media;
using NGPluginParagraphTextSliderNS;
using System.Windows.Data;

namespace NGPluginParagraphTextSliderNS
{
    /// <summary>
    /// use the NGObjectMapped attribute once per class to specify the name of the OOMapper (to automatically determine its type at designtime) and the name of its parent class to map to
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphTextSlider : NGPluginParagraph
    {
        public const string DomainParagraphTextSlider = "paragraphtextslider";
        #region layout properties

        /// <summary>
        /// color of background pixels
        /// </summary>
        public Color ColorBackground;

        /// <summary>
        /// color of foreground pixels
        /// </summary>
        public Color ColorForeground;

        /// <summary>
        /// color of frame pixels
        /// </summary>
        public Color ColorFrame;


        /// <summary>
        /// ctor
        /// </summary>
        public NGPluginParagraphTextSlider() : base()
        {
            PluginName = "NGPluginParagraphTextSlider";

            // initialize your database fields here

            Items = new List<string>();
            // Pictures is kept parallel to Items by index; the editor only pairs them when both
            // lists have the same count.
            Pictures = new List<string>();

            // Defaults apply to new paragraphs; the Verbose setters replace these colours when
            // stored values are loaded.
            ColorBackground = Color.FromRgb(0x33, 0x33, 0x33);
            ColorForeground = Color.FromRgb(0xFF, 0xFF, 0xFF);
            ColorFrame = Colors.Transparent;

            PaddingTopBottom = 2;
            PaddingLeftRight = 10;
            PictureSize = 100;
            RoundPicture = true;
            DynamicHeight = true;
            NavStyle = "default";
            // Zero is the starting value for the automatic change interval.
            AutoChange = 0;

        }
        /// <summary>
        /// Items
        /// </summary>
        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain=DomainParagraphTextSlider, Localized=true, Multiplicity=NGObjectMappedPropertyAttribute.PropertyMultiplicity.List)]
        public List<string> Items { set; get; }

        /// <summary>
        /// Pictures
        /// </summary>
        [NGObjectMappedProperty("pictures", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTextSlider, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List)]
        public List<string> Pictures { set; get; }

        /// <summary>
        /// the navigation style
        /// </summary>
        [NGObjectMappedProperty("navstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTextSlider)]
        public string NavStyle { set; get; }

        /// <summary>
        /// padding above and below text
        /// </summary>
        [NGObjectMappedProperty("paddingtopbottom", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTextSlider)]
        public int PaddingTopBottom { set; get; }

        /// <summary>
        /// padding right and left of text
        /// </summary>
        [NGObjectMappedProperty("paddingleftright", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTextSlider)]
        public int PaddingLeftRight { set; get; }

        /// <summary>
        /// decide if background fits text height or remains single line height
        /// </summary>
        [NGObjectMappedProperty("dynamicheight", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTextSlider)]
        public bool DynamicHeight { set; get; }

        /// <summary>
        /// size of the square picture
        /// </summary>
        [NGObjectMappedProperty("picturesize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTextSlider)]
        public int PictureSize { set; get; }


        /// <summary>
        /// render the picture as circle instead of square
        /// </summary>
        [NGObjectMappedProperty("roundpicture", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTextSlider)]
        public bool RoundPicture { set; get; }

        /// <summary>
        /// time to automatically switch pages
        /// </summary>
        [NGObjectMappedProperty("autochange", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTextSlider)]
        public int AutoChange { set; get; }

        /// <summary>
        /// conversion of background color to web color
        /// </summary>
        [NGObjectMappedProperty("colorbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTextSlider)]
        public string ColorBackgroundVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(ColorBackground);
            }
            set
            {
                // Text that cannot be read as a web colour falls back to transparent, so the
                // background default on load differs from the dark grey a new paragraph gets.
                ColorBackground = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
            }
        }

        /// <summary>
        /// conversion of foreground color to web color
        /// </summary>
        [NGObjectMappedProperty("colorforeground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTextSlider)]
        public string ColorForegroundVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(ColorForeground);
            }
            set
            {
                // An unreadable foreground value falls back to white, matching the constructor
                // default.
                ColorForeground = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(0xFF, 0xFF, 0xFF));
            }
        }

        /// <summary>
        /// conversion of frame color to web color
        /// </summary>
        [NGObjectMappedProperty("colorframe", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTextSlider)]
        public string ColorFrameVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(ColorFrame);
            }
            set
            {
                ColorFrame = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
            }
        }

        #endregion



        /// <summary>
        /// creates a clone of this object
        /// </summary>
        /// <returns>the cloned object</returns>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphTextSlider t = new NGPluginParagraphTextSlider();
            // CloneTo copies the mapped state into a fresh instance, so the constructor defaults
            // are overwritten rather than kept.
            this.CloneTo(t);
            return t;
        }

        /// <summary>
        /// the preview UI element of this plugin
        /// </summary>
        public override FrameworkElement CreatePreview()
        {
            Preview p = new Preview();
            // The preview follows PreviewData through a binding, so it updates when the editor
            // sets the item count there.
            p.SetBinding(Preview.PreviewDataProperty, new Binding("PreviewData") { Source = this });
            return p;
        }

        /// <summary>
        /// retrieve the related data of this paragraph
        /// </summary>
        /// <returns>data object holding a copy of the items</returns>
        public override IDataObject GetRelatedData()
        {
            IDataObject data = new DataObject();

            List<string> cloned = new List<string>();
            // Items are copied into a new list so that the receiving paragraph never shares the
            // source list.
            cloned.AddRange(Items);

            // Only the texts are placed on the data object; pictures stay behind when a list is
            // dragged.
            data.SetData("NGHTMLList", cloned);

            return data;
        }

        /// <summary>
        /// copy items to this paragraph
        /// </summary>
        /// <param name="draggedObject">the dropped data</param>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // Data of any other type yields null and leaves Items untouched.
            List<string> dropObject = draggedObject.GetData("NGHTMLList") as List<string>;
            if (dropObject != null)
            {
                // Items are replaced while Pictures keeps its old entries, so counts can diverge;
                // WriteToControls then shows no pictures.
                Items = new List<string>();
                Items.AddRange(dropObject);
            }
        }
    }
}
