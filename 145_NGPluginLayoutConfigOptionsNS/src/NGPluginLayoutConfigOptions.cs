/*
 * A plugin object that NGPluginLayoutConfigOptionsFactory fills with a caption, id, session and
 * option list. It creates the settings panel and reports no dependencies.
 */
using System.Collections.Generic;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutConfigOptionsNS
{
    public class NGPluginLayoutConfigOptions : IPluginLayoutConfig, IPluginLayoutConfigUI
    {
        internal List<NGOption> options = new List<NGOption>();
        internal NGSession session;
        internal string id;
        public string Caption { get; internal set; }

        public LayoutConfigControl CreateConfigControl()
        {
            var con = new ConfigControl(session, id);
            // The panel gets this same list object, so values changed in any panel are the values
            // held here.
            con.Options = this.options;
            return con;
        }
        public void ExtractDependencies(string module, Dictionary<string, string> settings, List<NGDependency> dependencies)
        {
        }
    }
}
