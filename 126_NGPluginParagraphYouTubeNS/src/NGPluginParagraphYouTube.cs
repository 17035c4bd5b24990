/*
 * Holds the settings of one YouTube paragraph and maps each setting to a stored property in the
 * paragraphyoutube domain through the NGObjectMappedProperty attributes. The static
 * ExtractIDFromURL turns a pasted or dragged link into a video ID, and both the editor and the
 * factory use it. An empty string means no ID was found. Clone creates a new instance and passes
 * it to the base CloneTo.
 */
using ZalvaRo;
using System;
using System.Windows;

namespace NGPluginParagraphYouTubeNS
{
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphYouTube : NGPluginParagraph
    {
        /// <summary>
        /// Defaults are 640 by 360, controls on, the other flags off, and an empty URL, ID and
        /// PictureUID, so a new paragraph has no video until a URL is set. Popup is not set here
        /// and keeps the bool default, false.
        /// </summary>
        public NGPluginParagraphYouTube()
            : base()
        {
            PluginName = "NGPluginParagraphYouTube";
            URL = "";
            ID = "";
            Width = 640;
            Height = 360;
            AutoPlay = false;
            Controls = true;
            Loop = false;
            ModestBranding = false;
            RequestAllwaysFullWidth = false;
            NoCookie = false;
            PictureUID = "";
        }

        public const string DomainParagraphYouTube = "paragraphyoutube";

        [NGObjectMappedProperty("url", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphYouTube)]
        public string URL { get; set; }

        [NGObjectMappedProperty("id", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphYouTube)]
        public string ID { get; set; }

        [NGObjectMappedProperty("width", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphYouTube)]
        public int Width { get; set; }

        [NGObjectMappedProperty("height", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphYouTube)]
        public int Height { get; set; }

        [NGObjectMappedProperty("popup", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphYouTube)]
        public bool Popup { get; set; }
        
        [NGObjectMappedProperty("autoplay", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphYouTube)]
        public bool AutoPlay { get; set; }
        
        [NGObjectMappedProperty("controls", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphYouTube)]
        public bool Controls { get; set; }

        [NGObjectMappedProperty("loop", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphYouTube)]
        public bool Loop { get; set; }

        [NGObjectMappedProperty("modestbranding", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphYouTube)]
        public bool ModestBranding { get; set; }

        [NGObjectMappedProperty("requestallwaysfullwidth", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphYouTube)]
        public bool RequestAllwaysFullWidth { get; set; }

        [NGObjectMappedProperty("nocookie", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphYouTube)]
        public bool NoCookie { get; set; }

        [NGObjectMappedProperty("pictureuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphYouTube)]
        public string PictureUID { get; set; }

        /// <summary>
        /// Stores the text as URL even when no ID can be taken from it; ID is then empty.
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            if (draggedObject != null && draggedObject.GetDataPresent(DataFormats.Text))
            {
                string url = (string)(draggedObject.GetData(DataFormats.Text));
                URL = url;
                ID = ExtractIDFromURL(url);
            }
        }

        /// <summary>
        /// For a host containing "youtube", a query "?v=abc&amp;t=10" is trimmed and split into
        /// "v=abc" and "t=10", and the method returns "abc". A part without exactly one '=' is
        /// skipped. For a host containing "youtu.be", the path "/abc" is trimmed to "abc". A
        /// youtube host without a v parameter falls through to the youtu.be test and then returns
        /// "".
        /// </summary>
        public static string ExtractIDFromURL(string url)
        {
            try
            {
                // A null, relative or malformed string makes the Uri constructor throw, and the
                // catch below turns that into "" rather than an exception.
                Uri uri = new Uri(url);
                if (uri.Host.Contains("youtube"))
                {
                    string[] args = uri.Query.TrimStart('?').Split('&');
                    foreach (string arg in args)
                    {
                        string[] param = arg.Split('=');
                        if (param.Length == 2 && param[0] == "v")
                            return param[1];
                    }
                }

                if (uri.Host.Contains("youtu.be"))
                {
                    return uri.AbsolutePath.Trim('/');
                }

                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        public override NGObjectMapped Clone()
        {
            NGPluginParagraphYouTube clone = new NGPluginParagraphYouTube();
            CloneTo(clone);
            return clone;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }
    }
}
