using System;
using System.Xml.Serialization;
using ZalvaRo;
using System.Windows.Media;
using System.Windows;

namespace NGPluginParagraphBlogHeadNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphBlogHead : NGPluginParagraph
    {
        /// <summary>
        /// Shared storage domain for all mapped properties of this paragraph.
        /// </summary>
        public const string DomainParagraphBlogHead = "paragraphbloghead";

        public NGPluginParagraphBlogHead()
            : base()
        {
            // Must match the factory Name so the host links stored paragraphs back to this plugin.
            this.PluginName = "NGPluginParagraphBlogHead";

            // set default values for initialization (when the paragraph is added to the list for example)

            this.AuthorUid = "";
            // New paragraphs are dated the day they are created.
            this.IssueDate = DateTime.Today;
            this.Heading = "";
            this.SubHeading = "";
            this.Intro = "";
            this.PictureUid = "";
            this.ColorBackground = Colors.White;
            this.ColorForeground = Colors.DimGray;
            IntroPosition = IntroPositions.MarginLeft;     // default-Position der Intro: auf der linken Hälfte des Ramers
            this.ShowTwitter = false;
            this.ShowFacebook = false;
            this.ShowLinkedIn = false;
            this.ShowGooglePlus = false;
            this.ShowXing = false;
            this.ShowMail = false;
            this.Panorama = false;
            // These defaults match the fallbacks used by the Verbose setters, so unreadable stored
            // values come back as the initial state.
            this.CropRatio = NGPicture.CropSetting.CropRatios.Ratio3by2;
        }

        /// <summary>
        /// UID des Authors
        /// </summary>
        [NGObjectMappedPropertyAttribute("authoruid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphBlogHead)]
        public string AuthorUid { get; set; }

        /// <summary>
        /// Datum der Ausgabe des Blog-Beitrag
        /// </summary>
        [NGObjectMappedPropertyAttribute("issuedate", NGProperty.PropertyTypes.TypeDateTime, Domain = DomainParagraphBlogHead)]
        public DateTime IssueDate { get; set; }

        /// <summary>
        /// die Headline des Blog-Beitrags
        /// </summary>
        [NGObjectMappedPropertyAttribute("heading", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphBlogHead, Localized = true)]
        public string Heading { get; set; }

        /// <summary>
        /// die Zweitheadline des Blog-Beitrags
        /// </summary>
        [NGObjectMappedPropertyAttribute("subheading", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphBlogHead, Localized = true)]
        public string SubHeading { get; set; }

        /// <summary>
        /// Intro des Blog-Beitrag
        /// </summary>
        [NGObjectMappedPropertyAttribute("intro", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphBlogHead, Localized = true)]
        public string Intro { get; set; }

        /// <summary>
        /// UID des Bilds, welches im Beitrag ganzflächig dargestellt wird
        /// </summary>
        [NGObjectMappedPropertyAttribute("pictureuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphBlogHead)]
        public string PictureUid { get; set; }

        /// <summary>
        /// sollen Links zur Twitter-Share-Seite angezeigt werden
        /// </summary>
        [NGObjectMappedPropertyAttribute("showtwitter", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogHead)]
        public bool ShowTwitter { get; set; }

        /// <summary>
        /// the twitter largeimageflag
        /// </summary>
        [NGObjectMappedPropertyAttribute("twitterlargeimage", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogHead)]
        public bool TwitterLargeImage { get; set; }

        /// <summary>
        /// sollen Links zur Facebook-Share-Seite angezeigt werden
        /// </summary>
        [NGObjectMappedPropertyAttribute("showfacebook", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogHead)]
        public bool ShowFacebook { get; set; }

        /// <summary>
        /// sollen Links zur Google+-Share-Seite angezeigt werden
        /// </summary>
        [NGObjectMappedPropertyAttribute("showgoogleplus", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogHead)]
        public bool ShowGooglePlus { get; set; }

        /// <summary>
        /// sollen Links zur LinkedIn-Share-Seite angezeigt werden
        /// </summary>
        [NGObjectMappedPropertyAttribute("showlinkedin", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogHead)]
        public bool ShowLinkedIn { get; set; }

        /// <summary>
        /// sollen Links zur Xing-Share-Seite angezeigt werden
        /// </summary>
        [NGObjectMappedPropertyAttribute("showxing", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogHead)]
        public bool ShowXing { get; set; }

        /// <summary>
        /// sollen Links zur Mail-Share-Seite angezeigt werden
        /// </summary>
        [NGObjectMappedPropertyAttribute("showmail", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogHead)]
        public bool ShowMail { get; set; }

        /// <summary>
        /// handelt es sich bei dem Bild (PictureUid) um ein Panorama, d.h. es steht kein Fokuspunkt,
        /// aber der Crop-Ratio-Wert.
        /// </summary>
        [NGObjectMappedPropertyAttribute("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphBlogHead)]
        public bool Panorama { get; set; }



        /// <summary>
        /// Position der Intro
        /// </summary>
        public IntroPositions IntroPosition { get; set; }

        /// <summary>
        /// Position der Intro (als String gespeichert)
        /// </summary>
        [NGObjectMappedPropertyAttribute("introposition", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphBlogHead)]
        public string IntroPositionVerbose
        {
            get { return ZalvaRo.NG.EnumToString(IntroPosition); }
            // Unknown or empty stored text falls back to MarginLeft instead of failing.
            set { IntroPosition = ZalvaRo.NG.StringToEnum(value, IntroPositions.MarginLeft); }
        }

        /// <summary>
        /// und welcher Crop-Ratio gilt
        /// </summary>
        public NGPicture.CropSetting.CropRatios CropRatio { get; set; }

        /// <summary>
        /// und welcher Crop-Ratio gilt
        /// </summary>
        [NGObjectMappedPropertyAttribute("cropratio", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphBlogHead)]
        public string CropRatioVerbose
        {
            get { return ZalvaRo.NG.EnumToString(CropRatio); }
            // Unknown stored text falls back to the 3:2 ratio, the same as the constructor
            // default.
            set { CropRatio = ZalvaRo.NG.StringToEnum(value, NGPicture.CropSetting.CropRatios.Ratio3by2); }
        }

        /// <summary>
        /// welche Hintergrundfarbe soll gelten
        /// </summary>
        public Color ColorBackground { get; set; }

        /// <summary>
        /// welche Hintergrundfarbe soll gelten
        /// </summary>
        [NGObjectMappedPropertyAttribute("colorbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphBlogHead)]
        public string ColorBackgroundVerbose
        {
            // Stored as a web colour string; unreadable values fall back to white.
            get { return ZalvaRo.NGColor.ConvertRGBToWebColor(ColorBackground); }
            set { ColorBackground = ZalvaRo.NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        /// <summary>
        /// welche Vordergrundfarbe soll gelten
        /// </summary>
        public Color ColorForeground { get; set; }

        /// <summary>
        /// welche Vordergrundfarbe soll gelten
        /// </summary>
        [NGObjectMappedPropertyAttribute("colorforeground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphBlogHead)]
        public string ColorForegroundVerbose
        {
            get { return ZalvaRo.NGColor.ConvertRGBToWebColor(ColorForeground); }
            // Unreadable stored values fall back to DimGray, matching the constructor default.
            set { ColorForeground = ZalvaRo.NGColor.ConvertWebColorToRGB(value, Colors.DimGray); }
        }

        /// <summary>
        /// der Clone-Operator muss überschrieben werden, um NGPluginParagraph-Eigenschaften zu übertragen.
        /// </summary>
        /// <returns>returns a clone of this instance as NGObjectValue</returns>
        public override NGObjectMapped Clone()
        {
            var result = new NGPluginParagraphBlogHead();
            // CloneTo copies the mapped properties onto the fresh instance, so new mapped
            // properties need no change here.
            CloneTo(result);
            return result;
        }

        /// <summary>
        /// supplies an initialized preview
        /// </summary>
        /// <returns></returns>
        public override FrameworkElement CreatePreview()
        {
            Preview preview = new Preview();
            // The preview is bound to PreviewData, which the editor fills with the intro position.
            preview.SetBinding(Preview.PreviewDataProperty, new System.Windows.Data.Binding("PreviewData") { Source = this });
            return preview;
        }

        /// <summary>
        /// processes the dropping of an object inside your plugin
        /// </summary>
        /// <param name="draggedObject">the dragged object (can be queried for dragged data)</param>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // std type for internal passing of a movable set of objects within NG
            var dragData = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
            // An in-editor picture drag sets the picture only when exactly one picture object is
            // moved.
            if (dragData != null && dragData.MovedObjects.Count == 1 && dragData.MovedObjects[0].ObjectClass == ZalvaRo.NGObjectMapped.GetObjectClass(typeof(ZalvaRo.NGPicture)))
                PictureUid = dragData.MovedObjects[0].ObjectUID;

            // handle custom datatype from explorer
            var pictureDropObject = draggedObject.GetData("NGPicture") as string;
            // Runs after the check above, so when both formats are present the explorer string
            // wins.
            if (pictureDropObject != null)
                PictureUid = pictureDropObject;
        }
    }
}
