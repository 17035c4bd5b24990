/*
 * Holds the settings of a video shown as a tile: the video sources, the poster, the tile geometry
 * and the player controls. Each setting is persisted as a mapped property in the
 * "paragraphtilevideo" domain. Colors and enums are stored through string "Verbose" wrapper
 * properties that convert on get and set, with a default used for unreadable input.
 * ApplyDraggedData fills the source UIDs from dropped downloads or an "NGVideo" dictionary.
 * GetRelatedData produces a dictionary of that same shape, so video sources can be dragged from
 * one paragraph to another.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Windows;
using System.Windows.Media;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTileVideoNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphTileVideo : NGPluginParagraph
    {
        public NGPluginParagraphTileVideo()
            : base()
        {
            // Must equal the factory's Name so that stored paragraphs and the factory refer to the
            // same plugin.
            PluginName = "NGPluginParagraphTileVideo";
            MP4 = "";
            Ogg = "";
            WebM = "";
            AutoPlay = true;
            Poster = "";
            TileRoundedCorners = 15;
            TileShadow = 0;
            TileGutter = 30;
            TilePadding = 15;
            Panorama = false;
            TileRatio = NGPicture.CropSetting.CropRatios.Ratio1by1;
            ControlsPosition = ControlsPositions.BottomLeft;
            ShowPlay = true;
            ShowMute = true;
            ShowRewind = true;
            ShowFullscreen = true;
            TileControlColor = Colors.White;
            TileControlBackground = Color.FromRgb(68, 68, 68);
        }

        public const string DomainParagraphTileVideo = "paragraphtilevideo";

        /// <summary>
        /// MP4, Ogg and WebM hold object UIDs of downloads, set either by the editor's download
        /// selectors or by ApplyDraggedData.
        /// </summary>
        [NGObjectMappedProperty("mp4", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTileVideo)]
        public String MP4
        {
            get;
            set;
        }

        [NGObjectMappedProperty("ogg", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTileVideo)]
        public String Ogg
        {
            get;
            set;
        }

        [NGObjectMappedProperty("webm", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTileVideo)]
        public String WebM
        {
            get;
            set;
        }

        [NGObjectMappedProperty("autoplay", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileVideo)]
        public Boolean AutoPlay
        {
            get;
            set;
        }

        [NGObjectMappedProperty("poster", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTileVideo)]
        public String Poster
        {
            get;
            set;
        }

        [NGObjectMappedProperty("tileroundedcorners", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileVideo)]
        public Int32 TileRoundedCorners
        {
            get;
            set;
        }

        [NGObjectMappedProperty("tileshadow", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileVideo)]
        public Int32 TileShadow
        {
            get;
            set;
        }

        [NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileVideo)]
        public Boolean Panorama
        {
            get;
            set;
        }

        [NGObjectMappedProperty("tilegutter", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileVideo)]
        public Int32 TileGutter
        {
            get;
            set;
        }

        [NGObjectMappedProperty("tilepadding", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTileVideo)]
        public Int32 TilePadding
        {
            get;
            set;
        }

        /// <summary>
        /// Has no mapping attribute of its own, so it is persisted only through
        /// TileControlColorVerbose.
        /// </summary>
        public Color TileControlColor
        {
            get;
            set;
        }

        [NGObjectMappedProperty("tilecontrolcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileVideo)]
        public string TileControlColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileControlColor); }
            // Colors.White is passed as the fallback, matching the constructor default.
            set { TileControlColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        public Color TileControlBackground
        {
            get;
            set;
        }

        [NGObjectMappedProperty("tilecontrolbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileVideo)]
        public string TileControlBackgroundVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(TileControlBackground); }
            // The fallback grey of 68, 68, 68 matches the constructor default, so an unreadable
            // stored value loads the same as a new paragraph.
            set { TileControlBackground = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(68, 68, 68)); }
        }

        /// <summary>
        /// Stored as a string via TileRatioVerbose; an unknown name loads as RatioUnknown, not the
        /// constructor's Ratio1by1.
        /// </summary>
        public NGPicture.CropSetting.CropRatios TileRatio;

        [NGObjectMappedProperty("tileratio", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileVideo)]
        public string TileRatioVerbose
        {
            get { return NG.EnumToString(TileRatio); }
            set { TileRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.RatioUnknown); }
        }

        /// <summary>
        /// Each of the six positions is given a caption by the editor's constructor, so adding a
        /// member also needs a new dictionary entry there.
        /// </summary>
        public enum ControlsPositions
        {
            TopLeft,
            TopCenter,
            TopRight,
            BottomLeft,
            BottomCenter,
            BottomRight
        }

        /// <summary>
        /// A plain field that is persisted through ControlsPositionVerbose. An unknown stored name
        /// loads as BottomLeft, which is also the constructor default.
        /// </summary>
        public ControlsPositions ControlsPosition;

        [NGObjectMappedProperty("controlsposition", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTileVideo)]
        public string ControlsPositionVerbose
        {
            get { return NG.EnumToString(ControlsPosition); }
            set { ControlsPosition = NG.StringToEnum<ControlsPositions>(value, ControlsPositions.BottomLeft); }
        }

        [NGObjectMappedProperty("showplay", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileVideo)]
        public Boolean ShowPlay
        {
            get;
            set;
        }

        [NGObjectMappedProperty("showmute", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileVideo)]
        public Boolean ShowMute
        {
            get;
            set;
        }

        [NGObjectMappedProperty("showrewind", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileVideo)]
        public Boolean ShowRewind
        {
            get;
            set;
        }

        [NGObjectMappedProperty("showfullscreen", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTileVideo)]
        public Boolean ShowFullscreen
        {
            get;
            set;
        }

        /// <summary>
        /// The new instance starts with the constructor defaults, and CloneTo then fills it from
        /// this object.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphTileVideo result = new NGPluginParagraphTileVideo();
            CloneTo(result);
            return result;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        /// <summary>
        /// draggedObject must not be null, because it is used without the check that HandleDragOver
        /// makes. The downloads are applied first and the "NGVideo" dictionary second, so the
        /// dictionary's entries win where both are present.
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            DragDataMovableMulti dragDataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            string downloadClass = NGObjectMapped.GetObjectClass(typeof(NGDownload));

            if (dragDataMovableMulti != null)
            {
                foreach (NGObjectNamed downloadNamed in dragDataMovableMulti.MovedObjects)
                {
                    if (downloadNamed.ObjectClass == downloadClass)
                    {
                        // These are separate ifs, so every matching item is applied in order and a
                        // later one replaces an earlier one. Both .ogg and .ogv fill Ogg: dropping
                        // a.ogg and then b.ogv leaves Ogg holding b's UID.
                        if (downloadNamed.Name.EndsWith(".mp4"))
                        {
                            MP4 = downloadNamed.ObjectUID;
                        }
                        if (downloadNamed.Name.EndsWith(".ogg"))
                        {
                            Ogg = downloadNamed.ObjectUID;
                        }
                        if (downloadNamed.Name.EndsWith(".ogv"))
                        {
                            Ogg = downloadNamed.ObjectUID;
                        }
                        if (downloadNamed.Name.EndsWith(".webm"))
                        {
                            WebM = downloadNamed.ObjectUID;
                        }
                    }
                }
            }

            // Video from Addon
            Dictionary<string, string> dict = draggedObject.GetData("NGVideo") as Dictionary<string, string>;

            // Only the keys that are present are applied, so a missing key leaves that source
            // unchanged.
            if (dict != null)
            {
                if (dict.ContainsKey("mp4"))
                {
                    MP4 = dict["mp4"];
                }
                if (dict.ContainsKey("ogg"))
                {
                    Ogg = dict["ogg"];
                }
                if (dict.ContainsKey("webm"))
                {
                    WebM = dict["webm"];
                }
            }

        }

        /// <summary>
        /// Uses the same "NGVideo" format and the same three keys that ApplyDraggedData and
        /// HandleDragOver read. All three keys are always written, even when a value is empty.
        /// </summary>
        public override IDataObject GetRelatedData()
        {
            DataObject result = new DataObject();
            Dictionary<string, string> dict = new Dictionary<string, string>();

            dict["mp4"] = MP4;
            dict["ogg"] = Ogg;
            dict["webm"] = WebM;

            result.SetData("NGVideo", dict);

            return result;
        }

    }
}
