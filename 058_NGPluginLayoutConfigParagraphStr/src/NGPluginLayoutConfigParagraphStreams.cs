/*
 * The factory builds the plugin from an XML element, taking its caption and id attributes (empty
 * when absent) and the session. The plugin passes that session and id to each config control it
 * creates, so the element's id becomes the control's settings key.
 */
using System.Collections.Generic;
using System.Xml.Linq;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutConfigParagraphStreamsNS {
    public class NGPluginLayoutConfigParagraphStreams : IPluginLayoutConfig, IPluginLayoutConfigUI {
        internal NGSession session;
        internal string id;

        public string Caption { get; internal set; }
        public LayoutConfigControl CreateConfigControl() {
            return new ConfigControl(session, id);
        }

        /// <summary>
        /// Adds nothing to the dependency list.
        /// </summary>
        public void ExtractDependencies(string module, Dictionary<string, string> settings, List<NGDependency> dependencies) { }
    }

    public class NGPluginLayoutConfigParagraphStreamsFactory : IPluginLayoutConfigFactory {
        const string Id = "NGPluginLayoutConfigParagraphStreams";

        /// <summary>
        /// The factory's name is the same constant string as its Id.
        /// </summary>
        public string Name => Id;

        public IPluginLayoutConfig Create(XElement element, NGSession session) {
            return new NGPluginLayoutConfigParagraphStreams {
                session = session,
                Caption = element.SafeAttribute("caption", ""),
                id = element.SafeAttribute("id", ""),
            };
        }
    }
}
