/*
 * Registers the YouTube paragraph type with the host. It builds EditorControlDefault editors, bids
 * on dragged text, and supplies localized captions, image URIs, a help path and a cookie notice.
 * Captions and the cookie text are looked up by key in a PluginResources instance held for the
 * factory's lifetime. Drag handling relies on NGPluginParagraphYouTube.ExtractIDFromURL.
 */
using ZalvaRo;
using System.Windows;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Reflection;
using System.IO;

namespace NGPluginParagraphYouTubeNS
{
    public class NGPluginParagraphFactoryYouTube : NGPluginFactoryParagraph<NGPluginParagraphYouTube>
    {
        private PluginResources pluginResources = new PluginResources();

        public NGPluginParagraphFactoryYouTube()
            : base()
        {
        }

        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        /// <summary>
        /// Claims the drag with 100 only when the data has text that yields a non-empty video ID;
        /// missing data, non-text data or other URLs get -1.
        /// </summary>
        public override int HandleDragOver(IDataObject draggedObject)
        {
            if (draggedObject != null && draggedObject.GetDataPresent(DataFormats.Text) &&
                NGPluginParagraphYouTube.ExtractIDFromURL((string)(draggedObject.GetData(DataFormats.Text))) != "")
            {
                return 100; // we can handle the drop --> leverage priority as highest as possible
            }
            else
            {
                return -1;
            }
        }

        public override string Caption
        {
            get
            {
                return (string)pluginResources["factoryCaption"];
            }
        }

        public override string Summary
        {
            get
            {
                return (string)pluginResources["factorySummary"];
            }
        }

        public override string Name
        {
            get { return "NGPluginParagraphYouTube"; }
        }

        public override string CategoryCaption
        {
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        protected override string ImageRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphYouTube;component/Images/PluginPreview.png"; }
        }

        protected override string PreviewRessourceURL
        {
            get { return "pack://application:,,,/NGPluginParagraphYouTube;component/Images/BigPreview.png"; }
        }

        public override string Author
        {
            get
            {
                return "Example Software Ltd.";
            }
        }

        public override string HelpFile
        {
            get
            {
                // The help file is expected next to the plugin assembly and named after it, e.g.
                // an assembly X.dll in folder dir gives dir\X.chm.
                string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string name = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(dir, name + ".chm");
            }
        }

        public override string InitialVersion
        {
            get
            {
                return "1.0";
            }
        }

        /// <summary>
        /// Builds a new dictionary on each access, holding one entry under "youtube": the caption
        /// as its title and the cookie text wrapped in a p element, serialized without indentation.
        /// </summary>
        public override Dictionary<string, NGCookie> Cookies
        {
            get
            {
                Dictionary<string, NGCookie> cookies = new Dictionary<string, NGCookie>();

                NGCookie cookie = new NGCookie((string)pluginResources["factoryCaption"], new XElement("p", (string)pluginResources["factoryCookie"]).ToString(SaveOptions.DisableFormatting));
                cookies.Add("youtube", cookie);

                return cookies;
            }
        }
    }
}
