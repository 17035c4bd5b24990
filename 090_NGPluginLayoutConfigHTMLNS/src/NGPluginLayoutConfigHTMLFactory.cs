/*
 * Builds HTML layout setting objects from XML, under the fixed factory name that Name returns.
 * Create copies the session and reads the caption and id attributes and the value of the text
 * child element. Each read passes "" as its fallback value.
 */
using System.Linq;
using System.Xml.Linq;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutConfigHTMLNS
{
    public class NGPluginLayoutConfigHTMLFactory : IPluginLayoutConfigFactory
    {
        private const string Id = "NGPluginLayoutConfigHTML";
        
        public string Name
        {
            get
            {
                return Id;
            }
        }

        public IPluginLayoutConfig Create(XElement element, NGSession session)
        {
            // create the configuration object from parsing the XML
            NGPluginLayoutConfigHTML ret = new NGPluginLayoutConfigHTML()
            {
                session = session,
                Caption = element.SafeAttribute("caption", ""),
                id = element.SafeAttribute("id", ""),
                text = element.Element("text").SafeValue("")
            };

            return ret;
        }
    }
}
