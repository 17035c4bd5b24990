/*
 * Holds the mapped data of an audio paragraph: two download UIDs for the MP3 and Ogg sources,
 * three playback flags and an HTML boilerplate, each tagged for persistence under one domain. Drag
 * and drop works in both directions. GetRelatedData packs the two UIDs into an "NGAudio"
 * dictionary. ApplyDraggedData accepts that same dictionary, or dragged download objects whose
 * names end in .mp3 or .ogg. Clone and CreatePreview give the host a copy and a preview element.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphAudioNS
{
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphAudio : NGPluginParagraph
    {
        /// <summary>
        /// Domain name shared by every mapped property attribute below.
        /// </summary>
        public const string           DomainParagraphAudio = "paragraphaudio";
        private PluginResources pluginResources   = new PluginResources();

        /// <summary>
        /// New paragraphs start with no audio files, autoplay and loop off, player controls on, and
        /// the boilerplate read from the plugin's resources.
        /// </summary>
        public NGPluginParagraphAudio() : base() 
        { 
            PluginName  = "NGPluginParagraphAudio";
            MP3         = "";
            Ogg         = "";
            AutoPlay    = false;
            Loop        = false;
            Controls    = true;
            BoilerPlate = (string)pluginResources["boilerPlateDefault"];
        }

        [NGObjectMappedPropertyAttribute("mp3", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphAudio.DomainParagraphAudio)]
        public string MP3
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("ogg", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphAudio.DomainParagraphAudio)]
        public string Ogg
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("autoplay", NGProperty.PropertyTypes.TypeBool, Domain = NGPluginParagraphAudio.DomainParagraphAudio)]
        public bool AutoPlay
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("loop", NGProperty.PropertyTypes.TypeBool, Domain = NGPluginParagraphAudio.DomainParagraphAudio)]
        public bool Loop
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("controls", NGProperty.PropertyTypes.TypeBool, Domain = NGPluginParagraphAudio.DomainParagraphAudio)]
        public bool Controls
        {
            get;
            set;
        }

        /// <summary>
        /// Mapped as text rather than string, unlike the two file fields.
        /// </summary>
        [NGObjectMappedPropertyAttribute("boilerplate", NGProperty.PropertyTypes.TypeText, Domain = NGPluginParagraphAudio.DomainParagraphAudio)]
        public string BoilerPlate
        {
            get;
            set;
        }      
      
        public override NGObjectMapped Clone()
        {
            // Built through the default constructor, so the copy holds the default values until
            // CloneTo is applied to it.
            NGPluginParagraphAudio clone = new NGPluginParagraphAudio();

            this.CloneTo(clone);

            return clone;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // Null when the drag carries no DragDataMovableMulti; in that case only the "NGAudio"
            // branch below can change anything.
            DragDataMovableMulti movable = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            string downloadClass = NGObjectMapped.GetObjectClass(typeof(NGDownload));

            if(movable != null)
            {
                foreach(NGObjectNamed objectNamed in movable.MovedObjects)
                {
                    if(objectNamed.ObjectClass == downloadClass)
                    {
                        // Only download objects count, and the suffix match is case-sensitive:
                        // "intro.mp3" sets MP3, while "INTRO.MP3" or "intro.wav" changes nothing.
                        // When several files match, the last one wins.
                        if (objectNamed.Name.EndsWith(".mp3"))
                        {
                            this.MP3 = objectNamed.ObjectUID;
                        }
                        else
                            if(objectNamed.Name.EndsWith(".ogg"))
                            {
                                this.Ogg = objectNamed.ObjectUID;
                            }
                    }
                }
            }

            // Read after the moved objects, so a drag carrying both forms ends with the
            // dictionary's values. A missing key leaves that field as it was.
            Dictionary<string, string> audioData = draggedObject.GetData("NGAudio") as Dictionary<string, string>;

            if(audioData != null)
            {
                if(audioData.ContainsKey("mp3"))
                {
                    MP3 = audioData["mp3"];
                }

                if (audioData.ContainsKey("ogg"))
                {
                    Ogg = audioData["ogg"];
                }
            }
        }

        public override IDataObject GetRelatedData()
        {
            DataObject data  = new DataObject();
            // Uses the same keys that ApplyDraggedData reads, so dropping this data on another
            // audio paragraph copies both sources.
            Dictionary<string, string> audioData = new Dictionary<string, string>();

            audioData["mp3"] = this.MP3;
            audioData["ogg"] = this.Ogg;

            data.SetData("NGAudio", audioData);

            return data;
        }
    }
}
