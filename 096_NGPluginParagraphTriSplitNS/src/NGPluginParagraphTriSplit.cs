/*
 * Paragraph data for a three-column picture split: per-column lists of picture, caption, summary,
 * link, link caption and three video UIDs, plus style options for caption, summary and link text,
 * panorama, sticky, fade mode, background and boxed ratio. Every persisted value is declared
 * through NGObjectMappedPropertyAttribute under one domain, and colors and enums are persisted
 * through string wrapper properties that convert to and from the typed ones. The constructor sets
 * empty lists and defaults, Clone copies into a new instance, and ApplyDraggedData fills the
 * picture columns from a drag of three objects.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTriSplitNS
{
    /// <summary> 
    ///
    /// This is the actual Plugin. It must implement its factory,
    /// one or more editor controls and at least one preview
    ///
    /// NGPluginParagraphTriSplit is the name of this 
    /// plugin type
    /// </summary>  
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphTriSplit : NGPluginParagraph
    {
        /// <summary>
        /// FadeModeVerbose persists this by name and passes Dark as the default when reading back.
        /// </summary>
        public enum FadeModes { Dark, Bright, Off };

        /// <summary>
        /// Standardisiertes, festgelegtes Feld für 
        /// Teaser-Plugins
        /// </summary>

        [NGObjectMappedPropertyAttribute("pictureuid", (NGProperty.PropertyTypes)8, Domain = DomainParagraphTriSplit, Multiplicity = (NGObjectMappedPropertyAttribute.PropertyMultiplicity)1)]
        public List<string> PictureUID
        {
            // Index i belongs to column i, as in every list below; the editor rewrites all of them
            // with three entries, while ApplyDraggedData rewrites only the picture, caption and
            // summary lists.
            get;
            set;
        }   

        /// <summary>
        /// Captions, summaries and link captions are marked Localized; the picture, link and video
        /// lists are not.
        /// </summary>
        [NGObjectMappedPropertyAttribute("picturecaption", (NGProperty.PropertyTypes)7, Domain = DomainParagraphTriSplit, Localized = true, Multiplicity = (NGObjectMappedPropertyAttribute.PropertyMultiplicity)1)]
        public List<string> PictureCaption
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("picturesummary", (NGProperty.PropertyTypes)7, Domain = DomainParagraphTriSplit, Localized = true, Multiplicity = (NGObjectMappedPropertyAttribute.PropertyMultiplicity)1)]
        public List<string> PictureSummary
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the string form of an NGLink per column, which the editor turns back into an
        /// NGLink.
        /// </summary>
        [NGObjectMappedPropertyAttribute("picturelink", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTriSplit, Multiplicity = (NGObjectMappedPropertyAttribute.PropertyMultiplicity)1)]
        public List<string> PictureLink
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("linkcaption", (NGProperty.PropertyTypes)7, Domain = DomainParagraphTriSplit, Localized = true, Multiplicity = (NGObjectMappedPropertyAttribute.PropertyMultiplicity)1)]
        public List<string> LinkCaption
        {
            get;
            set;
        }

        /// <summary>
        /// The three video lists each hold one object UID per column, one list per container
        /// format.
        /// </summary>
        [NGObjectMappedPropertyAttribute("videomp4", (NGProperty.PropertyTypes)8, Domain = DomainParagraphTriSplit, Multiplicity = (NGObjectMappedPropertyAttribute.PropertyMultiplicity)1)]
        public List<string> VideoMP4
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("videoogg", (NGProperty.PropertyTypes)8, Domain = DomainParagraphTriSplit, Multiplicity = (NGObjectMappedPropertyAttribute.PropertyMultiplicity)1)]
        public List<string> VideoOgg
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("videowebm", (NGProperty.PropertyTypes)8, Domain = DomainParagraphTriSplit, Multiplicity = (NGObjectMappedPropertyAttribute.PropertyMultiplicity)1)]
        public List<string> VideoWebM
        {
            get;
            set;
        }

        /// <summary>
        /// Domain shared by every mapped property of this class.
        /// </summary>
        public const string DomainParagraphTriSplit = "paragraphtrisplit";

        // caption
        public Color CaptionColor { get; set; }
        /// <summary>
        /// The Color itself is not mapped; this string wrapper is, converting to a web color string
        /// on read and passing Colors.White as the default when parsing back. The other color
        /// wrappers follow the same pattern.
        /// </summary>
        [NGObjectMappedPropertyAttribute("captioncolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTriSplit)]
        public string CaptionColorVerbose { get { return NGColor.ConvertRGBToWebColor(CaptionColor); } set { CaptionColor = NGColor.ConvertWebColorToRGB(value, Colors.White); } }

        /// <summary>
        /// Sizes are plain ints; no range is checked here.
        /// </summary>
        [NGObjectMappedPropertyAttribute("captionsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTriSplit)]
        public int CaptionSize { get; set; }

        [NGObjectMappedPropertyAttribute("captionbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTriSplit)]
        public bool CaptionBold { get; set; }

        [NGObjectMappedPropertyAttribute("captionuppercase", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTriSplit)]
        public bool CaptionUppercase { get; set; }

        // link
        public Color LinkColor { get; set; }
        [NGObjectMappedPropertyAttribute("linkcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTriSplit)]
        public string LinkColorVerbose { get { return NGColor.ConvertRGBToWebColor(LinkColor); } set { LinkColor = NGColor.ConvertWebColorToRGB(value, Colors.White); } }

        public Color LinkBackground { get; set; }
        /// <summary>
        /// Here the parse default is the grey 0x44,0x44,0x44 instead of white.
        /// </summary>
        [NGObjectMappedPropertyAttribute("linkbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTriSplit)]
        public string LinkBackgroundVerbose { get { return NGColor.ConvertRGBToWebColor(LinkBackground); } set { LinkBackground = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(0x44, 0x44, 0x44)); } }

        [NGObjectMappedPropertyAttribute("linksize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTriSplit)]
        public int LinkSize { get; set; }

        [NGObjectMappedPropertyAttribute("linkbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTriSplit)]
        public bool LinkBold { get; set; }

        [NGObjectMappedPropertyAttribute("linkuppercase", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTriSplit)]
        public bool LinkUppercase { get; set; }

        // summary
        public Color SummaryColor { get; set; }
        [NGObjectMappedPropertyAttribute("summarycolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTriSplit)]
        public string SummaryColorVerbose { get { return NGColor.ConvertRGBToWebColor(SummaryColor); } set { SummaryColor = NGColor.ConvertWebColorToRGB(value, Colors.White); } }

        [NGObjectMappedPropertyAttribute("summarysize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTriSplit)]
        public int SummarySize { get; set; }

        [NGObjectMappedPropertyAttribute("summarybold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTriSplit)]
        public bool SummaryBold { get; set; }

        [NGObjectMappedPropertyAttribute("summaryuppercase", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTriSplit)]
        public bool SummaryUppercase { get; set; }

        [NGObjectMappedPropertyAttribute("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTriSplit)]
        public bool Panorama { get; set; }

        [NGObjectMappedPropertyAttribute("sticky", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTriSplit)]
        public bool Sticky { get; set; }

        public FadeModes FadeMode { get; set; }
        /// <summary>
        /// Persists FadeMode as a string via NG.EnumToString; reading back passes Dark as the
        /// default.
        /// </summary>
        [NGObjectMappedPropertyAttribute("fademode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTriSplit)]
        public string FadeModeVerbose { get { return NG.EnumToString(FadeMode); } set { FadeMode = NG.StringToEnum(value, FadeModes.Dark); } }

        public Color BackgroundColor { get; set; }
        /// <summary>
        /// Parse default is Colors.Transparent, matching the constructor default.
        /// </summary>
        [NGObjectMappedPropertyAttribute("backgroundcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTriSplit)]
        public string BackgroundColorVerbose { get { return NGColor.ConvertRGBToWebColor(BackgroundColor); } set { BackgroundColor = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); } }

        public NGPicture.CropSetting.CropRatios BoxedRatio { get; set; }
        /// <summary>
        /// Parse default is the same CropRatios value the constructor assigns.
        /// </summary>
        [NGObjectMappedPropertyAttribute("boxedratio", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTriSplit)]
        public string BoxedRatioVerbose { get { return NG.EnumToString(BoxedRatio); } set { BoxedRatio = NG.StringToEnum(value, (NGPicture.CropSetting.CropRatios)2); } }

        /// <summary>
        /// Konstruktor ohne Parameter muss implizit sein, 
        /// wenn ein weiterer Konstruktor hinzugefügt wird
        /// </summary>
        public NGPluginParagraphTriSplit()
        {
            // Same string as the factory's Name.
            PluginName = "NGPluginParagraphTriSplit";

            // re-initialize all mappable fields to avoid trouble with empty records above
            PictureUID = new List<string>();
            PictureCaption = new List<string>();
            PictureSummary = new List<string>();
            PictureLink = new List<string>();
            LinkCaption = new List<string>();
            VideoMP4 = new List<string>();
            VideoOgg = new List<string>();
            VideoWebM = new List<string>();

            // caption
            CaptionColor = Colors.White;
            // Caption text defaults to size 32 and bold, summary text below to size 16 and not
            // bold, both white.
            CaptionSize = 32;
            CaptionBold = true;
            CaptionUppercase = false;

            // summary
            SummaryColor = Colors.White;
            SummarySize = 16;
            SummaryBold = false;
            SummaryUppercase = false;

            // more
            LinkColor = Color.FromRgb(0x44, 0x44, 0x44);
            // Together with LinkColor above, link text defaults to grey, size 14, uppercase, on
            // white.
            LinkBackground = Colors.White;
            LinkSize = 14;
            LinkBold = false;
            LinkUppercase = true;

            // Panorama and sticky are on by default, with a dark fade and a transparent
            // background.
            Panorama = true;
            Sticky = true;
            FadeMode = FadeModes.Dark;
            BackgroundColor = Colors.Transparent;
            BoxedRatio = (NGPicture.CropSetting.CropRatios)2;
        }

        /// <summary>
        /// Abstrakte Methoden aus NGPluggableParagraph
        /// müssen in jedem Plugin implementiert sein
        /// </summary>
        public override NGObjectMapped Clone()
        {
            // Starts from a fresh instance with constructor defaults and empty lists, then CloneTo
            // copies this paragraph's state into it.
            NGPluginParagraphTriSplit cloned = new NGPluginParagraphTriSplit();
            CloneTo(cloned);
            return cloned;
        }

        public override FrameworkElement CreatePreview()
        {
            // A new Preview on every call; no paragraph data is passed to it.
            return new Preview();
        }

        /// <summary>
        /// Uses draggedObject to parse and inject data (FileUID) thereby making it usable. 
        /// This is used after a user dragged a picture over an editor. The picture is sent
        /// as a draggedObject and must be added to the actual editor control.
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // Needs a DragDataMovableMulti holding exactly three objects of any kind; otherwise
            // the paragraph is left unchanged.
            ZalvaRo.UI.DragDataMovableMulti dragDataMoveableMulti = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;

            if (dragDataMoveableMulti != null && dragDataMoveableMulti.MovedObjects.Count == 3)
            {
                // Only the picture, caption and summary lists are reset; links, link captions and
                // video lists keep their entries.
                PictureUID.Clear();
                PictureCaption.Clear();
                PictureSummary.Clear();

                foreach (NGObjectMapped movedObject in dragDataMoveableMulti.MovedObjects)
                {
                    // Non-picture objects are skipped, so three moved objects with one non-picture
                    // leave two entries in each list; columns follow the drag's object order.
                    NGPicture picture = movedObject as NGPicture;

                    if (picture != null)
                    {
                        // Each picture supplies its UID, caption and summary for the same column
                        // index.
                        PictureUID.Add(picture.ObjectUID);
                        PictureCaption.Add(picture.Caption);
                        PictureSummary.Add(picture.Summary);
                    }
                }
            }
        }
    }
}
