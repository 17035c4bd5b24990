/*
 * Holds the stored settings of a video paragraph: UIDs of up to three source downloads (MP4, Ogg,
 * WebM), a poster picture UID, boilerplate HTML and playback flags. Each setting is a mapped
 * property in the "paragraphvideo" domain. Clone builds a fresh instance and passes it to CloneTo.
 * CreatePreview supplies the preview element. ApplyDraggedData and GetRelatedData read and write
 * the source UIDs through drag data, the latter under the "NGVideo" format.
 */
using System;
using System.Collections.Generic;

using ZalvaRo;
using System.Windows;
using ZalvaRo.UI;

namespace NGPluginParagraphVideoNS
{
    /// <summary>
    /// Maps this type to the "NGPluginParagraph" object class, the same class name used for the
    /// base paragraph type.
    /// </summary>
    [ZalvaRo.NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphVideo : NGPluginParagraph
    {
        /// <summary>
        /// Used as the domain of every mapped property below, which groups these settings apart
        /// from the base paragraph's properties.
        /// </summary>
        public const string DomainParagraphVideo = "paragraphvideo";
        private PluginResources pluginResources = new PluginResources();

        /// <summary>
        /// Sets the defaults: no sources and no poster (empty strings), controls shown, widescreen
        /// on, the other flags off, and boilerplate taken from the "boilerPlateDefault" resource.
        /// </summary>
        public NGPluginParagraphVideo()
        {
            PluginName = "NGPluginParagraphVideo";
            MP4 = "";
            Ogg = "";
            WebM = "";

            AutoPlay = false;
            Loop = false;
            Controls = true;
            WideScreen = true;
            BoilerPlate = (string)pluginResources["boilerPlateDefault"];
            Poster = "";

            Popup = false;
            Muted = false;

            RequestAllwaysFullwidth = false;
            PlaysInline = false;
        }

        /// <summary>
        /// Holds an object UID, not a file name, as ApplyDraggedData and the editor's download
        /// selector show.
        /// </summary>
        [NGObjectMappedProperty("mp4", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphVideo)]
        public string MP4 { get; set; }

        /// <summary>
        /// Holds the UID of either an .ogg or an .ogv download, because ApplyDraggedData routes
        /// both extensions here.
        /// </summary>
        [NGObjectMappedProperty("ogg", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphVideo)]
        public string Ogg { get; set; }

        [NGObjectMappedProperty("webm", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphVideo)]
        public string WebM { get; set; }

        [NGObjectMappedProperty("autoplay", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphVideo)]
        public bool AutoPlay { get; set; }

        [NGObjectMappedProperty("loop", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphVideo)]
        public bool Loop { get; set; }

        [NGObjectMappedProperty("controls", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphVideo)]
        public bool Controls { get; set; }

        [NGObjectMappedProperty("widescreen", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphVideo)]
        public bool WideScreen { get; set; }

        /// <summary>
        /// Mapped as TypeText rather than TypeString because it holds HTML from the boilerplate
        /// editor.
        /// </summary>
        [NGObjectMappedProperty("boilerplate", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphVideo)]
        public string BoilerPlate { get; set; }

        [NGObjectMappedProperty("poster", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphVideo)]
        public string Poster { get; set; }

        [NGObjectMappedProperty("popup", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphVideo)]
        public bool Popup { get; set; }

        [NGObjectMappedProperty("muted", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphVideo)]
        public bool Muted { get; set; }

        [NGObjectMappedProperty("playsinline", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphVideo)]
        public bool PlaysInline { get; set; }

        [NGObjectMappedProperty("requestallwaysfullwidth", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphVideo)]
        public bool RequestAllwaysFullwidth { get; set; }

        /// <summary>
        /// Starts from a new instance with the constructor defaults, then passes it to CloneTo.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphVideo clone = new NGPluginParagraphVideo();
            CloneTo(clone);
            return clone;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }        

        /// <summary>
        /// Unlike HandleDragOver, this method does not check for null, so callers must pass a data
        /// object. It walks every moved download, so later files overwrite earlier ones of the same
        /// format. For example, dragging a.mp4 and then b.mp4 leaves MP4 set to b's UID. Formats
        /// that are not present keep their current values.
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            DragDataMovableMulti dragDataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            string classNGDownload = NGObjectMapped.GetObjectClass(typeof(NGDownload));
            if (dragDataMovableMulti != null) foreach (NGObjectNamed ngObjectNamed in dragDataMovableMulti.MovedObjects) if (ngObjectNamed.ObjectClass == classNGDownload)
                    {
                        if (ngObjectNamed.Name.EndsWith(".mp4")) MP4 = ngObjectNamed.ObjectUID;
                        if (ngObjectNamed.Name.EndsWith(".ogg")) Ogg = ngObjectNamed.ObjectUID;
                        if (ngObjectNamed.Name.EndsWith(".ogv")) Ogg = ngObjectNamed.ObjectUID;
                        if (ngObjectNamed.Name.EndsWith(".webm")) WebM = ngObjectNamed.ObjectUID;
                    }
            // Runs after the download loop, so any key in an "NGVideo" dictionary overrides a UID
            // taken from a dragged download. Missing keys leave the property unchanged.
            Dictionary<string, string> ngVideo = draggedObject.GetData("NGVideo") as Dictionary<string, string>;
            if (ngVideo != null)
            {
                if (ngVideo.ContainsKey("mp4")) MP4 = ngVideo["mp4"];
                if (ngVideo.ContainsKey("ogg")) Ogg = ngVideo["ogg"];
                if (ngVideo.ContainsKey("webm")) WebM = ngVideo["webm"];
            }
        }

        /// <summary>
        /// Packs only the three source UIDs under "NGVideo". Dropping this data on another video
        /// paragraph therefore copies its sources but not the poster, boilerplate or flags.
        /// </summary>
        public override IDataObject GetRelatedData()
        {
            DataObject result = new DataObject();
            Dictionary<string, string> ngVideo = new Dictionary<string, string>();
            ngVideo["mp4"] = MP4;
            ngVideo["ogg"] = Ogg;
            ngVideo["webm"] = WebM;
            result.SetData("NGVideo", ngVideo);
            return result;
        }
    }
}
