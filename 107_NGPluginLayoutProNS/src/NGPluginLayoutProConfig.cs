/*
 * Holds one layout style's configuration sections and help file name, and has each section add its
 * dependencies under the module name NGPluginLayoutPro.
 */
using System.Collections.Generic;

namespace NGPluginLayoutProNS
{
	public class NGPluginLayoutProConfig
	{
		public List<ZalvaRo.IPluginLayoutConfig> Configs { get; private set; }

		public string Helpfile { get; set; }

		public NGPluginLayoutProConfig()
		{
			Configs = new List<ZalvaRo.IPluginLayoutConfig>();
			Helpfile = "";
		}

		public void ExtractDependencies(Dictionary<string, string> settings, List<ZalvaRo.NGDependency> dependencies)
		{
			foreach (var config in Configs)
			{
				config.ExtractDependencies("NGPluginLayoutPro", settings, dependencies);
			}
		}
	}
}
