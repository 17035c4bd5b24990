/*
 * Holds the session, id, caption and text of one HTML layout setting, which the factory fills
 * through the internal members. CreateConfigControl builds a fresh editing control from the
 * session and id and copies text into its Text property.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Collections.Generic;

namespace NGPluginLayoutConfigHTMLNS
{
    public class NGPluginLayoutConfigHTML : IPluginLayoutConfig, IPluginLayoutConfigUI
    {
        internal NGSession  session;
        internal string id;
        internal string text;

        public string Caption { get; internal set; }

        public LayoutConfigControl CreateConfigControl()
        {
            ConfigControl config = new ConfigControl(session, id);

            config.Text = text;

            return config;
        }

        public void ExtractDependencies(string module, Dictionary<string, string> settings, List<NGDependency> dependencies)
        {
        }
    }
}
