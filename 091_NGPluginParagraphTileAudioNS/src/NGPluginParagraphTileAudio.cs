/*
 * Holds the stored data of an audio tile paragraph. The constructor sets a default for every
 * value. Properties with the mapping attribute are persisted under the paragraphtileaudio domain.
 * Typed values such as colours, enums, crop ratios and the link sit in plain members and are
 * persisted through companion Verbose string properties that convert on get and set. CreatePreview
 * binds a Preview control to PreviewData, and Clone copies the registered properties into a fresh
 * instance. ApplyDraggedData and GetRelatedData exchange the MP3 and Ogg UIDs through drag data,
 * and the factory's HandleDragOver decides which drags are accepted.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace NGPluginParagraphTileAudioNS
{
    // This the main class that represents the plugin paragraph. It is always implemented like
    // this and is one of the two key classes for a plugin. Inherit NGPluginParagrah to give your
    // class basic functionality. The class must be marked with the NGObjectMappedAttribute and use
    // "NGPluginParagraph", like shown below.
    //
    // This class defines the data structure of a plugin paragraph. Use NGObjectMappedProperty
    // to define all properties that need to be stored to a paragraph. Each of these properties
    // is then availabel for both, the client, the editor and the preview. You can either combine
    // the values of the properties to create preview data (string) or convert your complete class
    // to XML/JSON.
    //
    // If you do not override CreatePreview() to specify custom preview, ZALVARO will automatically
    // create a preview for this class using the data defined in PreviewData.
    //
    // This class is one of the two key classes for plugins. Keep it as simple as possible, put
    // all operational logic to another class (NGPluginParagraphInstance or NGPluginParagraphView
    // in the client assembly).

    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphTileAudio : NGPluginParagraph
    {
        /// <summary>
        /// Layout and alignment values are persisted by member name through the Verbose properties,
        /// so renaming a member changes the string written and read for it, and names saved earlier
        /// no longer match.
        /// </summary>
        public enum Layouts { PictureLeftTextRight, TextLeftPictureRight, PictureTopTextBottom, TextTopPictureBottom }
        public enum Alignments { Left, Center, Right, Justify };

        /// <summary>
        /// Every mapped property below passes this value as its Domain, so changing it changes the
        /// domain attached to all stored values of this paragraph at once.
        /// </summary>
        public const string DomainParagraphTileAudio = "paragraphtileaudio";

        /// <summary>
        /// Defaults cover every stored value, so both a new paragraph and the blank instance that
        /// Clone fills start complete; text and UID values start as empty strings rather than null.
        /// </summary>
        public NGPluginParagraphTileAudio()
        {
            // Initialize defaults
            PluginName = "NGPluginParagraphTileAudio";

            PictureUID = "";
            // SelectedLink has to exist before SelectedLinkVerbose is used, because the getter
            // calls ToString on it and the setter parses into this same object instead of
            // replacing it.
            SelectedLink = new NGLink();
            TileCaption = "";
            TileSummary = "";
            Artist = "";
            MP3 = "";
            Ogg = "";
            Loop = false;

            TileShadow = 0;
            TileRoundedCorners = 30;
            TileRatioDesktop = NGPicture.CropSetting.CropRatios.Ratio3by1;
            TileRatioMobile = NGPicture.CropSetting.CropRatios.Ratio3by1;
            TilePadding = 30;

            TileBackgroundColor = Color.FromRgb(57, 94, 138);
            TileBackgroundColorFade = Colors.Transparent;

            TileCaptionColor = Color.FromRgb(255, 255, 255);
            TileCaptionSize = 28;
            TileCaptionBold = false;
            TileCaptionUppercase = false;
            TileCaptionAlignment = Alignments.Left;

            TileSummaryColor = Color.FromRgb(255, 255, 255);
            TileSummarySize = 16;
            TileSummaryBold = false;
            TileSummaryUppercase = false;
            TileSummaryAlignment = Alignments.Left;


            TileControlColor = Color.FromRgb(255, 255, 255);
            TileControlBackground = Color.FromRgb(87, 121, 163);
            TileControlSize = 48;
            TileControlAlignment = Alignments.Right;

            TileLayout = Layouts.PictureLeftTextRight;
            TilePictureWidth = 30;

            TileHover = false;
            // PreviewData, which CreatePreview binds into the Preview control, is seeded with the
            // name of the PictureLeftTextRight layout, and nothing else in this class assigns it.
            PreviewData = NG.EnumToString(Layouts.PictureLeftTextRight);
        }

        // Persistable properties

        [NGObjectMappedProperty("mp3", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTileAudio)]
        public string MP3 { get; set; }

        /// <summary>
        /// MP3 and Ogg hold object UIDs, not file names: ApplyDraggedData stores the ObjectUID of a
        /// dropped download here, or the value taken from an NGAudio dictionary.
        /// </summary>
        [NGObjectMappedProperty("ogg", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTileAudio)]
        public string Ogg { get; set; }

        [NGObjectMappedProperty("loop", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileAudio)]
        public bool Loop { get; set; }


        [NGObjectMappedProperty("pictureuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTileAudio)]
        public string PictureUID { get; set; }


        /// <summary>
        /// Carries no mapping attribute, so the link is persisted only in text form through
        /// SelectedLinkVerbose.
        /// </summary>
        public NGLink SelectedLink { get; set; }

        /// <summary>
        /// Localized is false here, while TileCaption, TileSummary and Artist set it to true.
        /// </summary>
        [NGObjectMappedProperty("link", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileAudio, Localized = false)]
        public string SelectedLinkVerbose
        {
            get { return SelectedLink.ToString(); }
            set { SelectedLink.Parse(value); }
        }

        [NGObjectMappedProperty("tilecaption", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileAudio, Localized = true)]
        public string TileCaption { get; set; }


        [NGObjectMappedProperty("tilesummary", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphTileAudio, Localized = true)]
        public string TileSummary { get; set; }

        [NGObjectMappedProperty("artist", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileAudio, Localized = true)]
        public string Artist { get; set; }

        [NGObjectMappedProperty("tileroundedcorners", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileAudio)]
        public int TileRoundedCorners { get; set; }

        [NGObjectMappedProperty("tilepadding", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileAudio)]
        public int TilePadding { get; set; }

        [NGObjectMappedProperty("tilepicturewidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileAudio)]
        public int TilePictureWidth { get; set; }

        [NGObjectMappedProperty("tileshadow", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileAudio)]
        public int TileShadow { get; set; }

        /// <summary>
        /// The enum itself is unmapped; TileLayoutVerbose stores its name, and when reading passes
        /// PictureLeftTextRight to NG.StringToEnum as the second argument.
        /// </summary>
        public Layouts TileLayout { get; set; }
        [NGObjectMappedProperty("tilelayout", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileAudio)]
        public string TileLayoutVerbose
        {
            get { return NG.EnumToString(TileLayout); }
            set { TileLayout = NG.StringToEnum(value, Layouts.PictureLeftTextRight); }
        }

        /// <summary>
        /// Each colour below follows the same pattern: the Color is unmapped and its Verbose twin
        /// converts it to and from a web colour string through NGColor. The second argument to
        /// ConvertWebColorToRGB is 31,73,125 for the background, while the constructor sets
        /// 57,94,138.
        /// </summary>
        public Color TileBackgroundColor { get; set; }
        [NGObjectMappedProperty("tilebackgroundcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileAudio)]
        public string TileBackgroundColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileBackgroundColor); }
            set { TileBackgroundColor = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(31, 73, 125)); }
        }


        public Color TileBackgroundColorFade { get; set; }
        [NGObjectMappedProperty("tilebackgroundcolorfade", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileAudio)]
        public string TileBackgroundColorFadeVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileBackgroundColorFade); }
            set { TileBackgroundColorFade = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
        }


        public Color TileCaptionColor { get; set; }
        [NGObjectMappedProperty("tilecaptioncolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileAudio)]
        public string TileCaptionColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileCaptionColor); }
            set { TileCaptionColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }


        [NGObjectMappedProperty("tilecaptionsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileAudio)]
        public int TileCaptionSize { get; set; }

        [NGObjectMappedProperty("tilecaptionbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileAudio)]
        public bool TileCaptionBold { get; set; }

        [NGObjectMappedProperty("tilecaptionuppercase", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileAudio)]
        public bool TileCaptionUppercase { get; set; }

        public Alignments TileCaptionAlignment { get; set; }
        [NGObjectMappedProperty("tilecaptionalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileAudio)]
        public string TileCaptionAlignmentVerbose
        {
            get { return NG.EnumToString(TileCaptionAlignment); }
            set { TileCaptionAlignment = NG.StringToEnum(value, Alignments.Left); }
        }

        public Color TileSummaryColor { get; set; }
        [NGObjectMappedProperty("tilesummarycolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileAudio)]
        public string TileSummaryColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileSummaryColor); }
            set { TileSummaryColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }


        [NGObjectMappedProperty("tilesummarysize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileAudio)]
        public int TileSummarySize { get; set; }

        [NGObjectMappedProperty("tilesummarybold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileAudio)]
        public bool TileSummaryBold { get; set; }

        [NGObjectMappedProperty("tilesummaryuppercase", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileAudio)]
        public bool TileSummaryUppercase { get; set; }

        public Alignments TileSummaryAlignment { get; set; }
        [NGObjectMappedProperty("tilesummaryalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileAudio)]
        public string TileSummaryAlignmentVerbose
        {
            get { return NG.EnumToString(TileSummaryAlignment); }
            set { TileSummaryAlignment = NG.StringToEnum(value, Alignments.Left); }
        }

        /// <summary>
        /// TileRatioDesktop and TileRatioMobile are public fields, not properties, and are
        /// persisted only through their Verbose strings. The value passed to StringToEnum when
        /// reading is Ratio16by9 for desktop and Ratio3by1 for mobile.
        /// </summary>
        public NGPicture.CropSetting.CropRatios TileRatioDesktop;
        [NGObjectMappedProperty("tileratiodesktop", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileAudio)]
        public string TileRatioDesktopVerbose
        {
            get { return NG.EnumToString(TileRatioDesktop); }
            set { TileRatioDesktop = NG.StringToEnum(value, NGPicture.CropSetting.CropRatios.Ratio16by9); }
        }

        public NGPicture.CropSetting.CropRatios TileRatioMobile;
        [NGObjectMappedProperty("tileratiomobile", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileAudio)]
        public string TileRatioMobileVerbose
        {
            get { return NG.EnumToString(TileRatioMobile); }
            set { TileRatioMobile = NG.StringToEnum(value, NGPicture.CropSetting.CropRatios.Ratio3by1); }
        }


        public Color TileControlColor { get; set; }
        [NGObjectMappedProperty("tilecontrolcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileAudio)]
        public string TileControlColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileControlColor); }
            set { TileControlColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        public Color TileControlBackground { get; set; }
        [NGObjectMappedProperty("tilecontrolbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileAudio)]
        public string TileControlBackgroundVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileControlBackground); }
            set { TileControlBackground = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }


        [NGObjectMappedProperty("tilecontrolsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileAudio)]
        public int TileControlSize { get; set; }

        public Alignments TileControlAlignment { get; set; }
        [NGObjectMappedProperty("tilecontrolalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileAudio)]
        public string TileControlAlignmentVerbose
        {
            get { return NG.EnumToString(TileControlAlignment); }
            set { TileControlAlignment = NG.StringToEnum(value, Alignments.Right); }
        }

        [NGObjectMappedProperty("tilehover", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileAudio)]
        public bool TileHover { get; set; }


        // Clone() is called when the users clones your topic or copies a paragraph (Use "CloneTo" to copy
        // all registered properties to the new instance.

        public override NGObjectMapped Clone()
        {
            // The new instance first gets the constructor defaults, and CloneTo then copies the
            // registered properties over them, so a value not carried by a registered property
            // keeps its default in the copy.
            NGPluginParagraphTileAudio newInstance = new NGPluginParagraphTileAudio();
            CloneTo(newInstance);
            return newInstance;
        }

        // CreatePreview() is called each time the system is preparing to render a preview new version
        // of your plugin paragraph. If you do not override this method, a default preview is created
        // based on the properties and the preview data of your paragraph.
        // Do not override it, unless you want to specify a custom preview

        public override FrameworkElement CreatePreview()
        {
            Preview preview = new Preview();
            // The binding takes PreviewData from this paragraph as its source instead of copying
            // the string once into the control.
            preview.SetBinding(Preview.PreviewDataProperty, new Binding("PreviewData") { Source = this });
            return preview;
        }

        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // Two drag formats are read in turn, first a DragDataMovableMulti list and then the
            // NGAudio dictionary. draggedObject is used without a null test; the factory's
            // HandleDragOver returns -1 for a null object.
            DragDataMovableMulti movedObject = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            string downloadObjectClass = NGObjectMapped.GetObjectClass(typeof(NGDownload));

            if (movedObject != null)
            {
                // Only objects whose class is the download class count. The extension test uses
                // EndsWith with its default culture-sensitive, case-sensitive comparison, so
                // song.MP3 does not match. With several matching files the last one in list order
                // wins, e.g. a.mp3 then b.mp3 leaves MP3 set to the UID of b.mp3.
                foreach (NGObjectNamed moveObject in movedObject.MovedObjects)
                    if (moveObject.ObjectClass == downloadObjectClass)
                    {
                        if (moveObject.Name.EndsWith(".mp3")) MP3 = moveObject.ObjectUID;
                        if (moveObject.Name.EndsWith(".ogg")) Ogg = moveObject.ObjectUID;
                    }
            }

            // Read after the list, so an NGAudio dictionary overrides what a dropped download set;
            // a key that is missing leaves that field unchanged.
            Dictionary<string, string> refdata = draggedObject.GetData(@"NGAudio") as Dictionary<string, string>;

            if (refdata != null)
            {
                if (refdata.ContainsKey(@"mp3")) MP3 = refdata[@"mp3"];
                if (refdata.ContainsKey(@"ogg")) Ogg = refdata[@"ogg"];
            }
        }

        /// <summary>
        /// Builds the same NGAudio dictionary that ApplyDraggedData reads, so when this object
        /// reaches ApplyDraggedData of another audio tile, both UIDs are copied. Both keys are
        /// always written, so an empty Ogg here arrives as an empty string and replaces the
        /// target's Ogg.
        /// </summary>
        public override IDataObject GetRelatedData()
        {
            DataObject data = new DataObject();

            Dictionary<string, string> refdata = new Dictionary<string, string>();

            refdata[@"mp3"] = MP3;
            refdata[@"ogg"] = Ogg;

            data.SetData(@"NGAudio", refdata);

            return data;
        }
    }
}
