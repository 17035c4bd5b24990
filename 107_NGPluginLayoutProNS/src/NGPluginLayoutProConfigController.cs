/*
 * Loads a style's configuration.xml from the server on demand and caches it by style id. It builds
 * one section for each config element whose type matches a loaded plugin. QueueLoadConfig runs the
 * same load on the session's primary queue and hands the result to the success callback.
 */
using System;
using System.Collections.Generic;
using ZalvaRo;

namespace NGPluginLayoutProNS
{
	public class NGPluginLayoutProConfigController
	{
		private const string pathConfig = @"classes/plugins/ngpluginlayout/styles/{0}/configuration.xml";
		private ZalvaRo.NGSession session;

		private Dictionary<string, NGPluginLayoutProConfig> layoutConfigs = new Dictionary<string, NGPluginLayoutProConfig>();

		public NGPluginLayoutProConfigController(ZalvaRo.NGSession session)
		{
			this.session = session;
		}

		public NGPluginLayoutProConfig LoadConfig(string id)
		{
			// A cached result is returned as is, so later changes to the server file are not
			// picked up for that id.
			if (layoutConfigs.ContainsKey(id))
			{
				return layoutConfigs[id];
			}
			else
			{
				var c = new NGPluginLayoutProConfig();

				var document = System.Xml.Linq.XDocument.Load(ZalvaRo.NG.CombinePathsUnix(session.ServerURL, string.Format(pathConfig, id)));
				c.Helpfile = document.Root.SafeAttribute("helpfile", "");
				foreach (var e in document.Descendants("config"))
				{
					var type = e.Attribute("type").Value;
					// Config elements whose type names no loaded plugin are skipped without error.
					if (session.LayoutConfigController.LoadedPlugins.ContainsKey(type))
					{
						c.Configs.Add(session.LayoutConfigController.LoadedPlugins[type].Create(e, session));
					}
				}

				// The result is cached even when no sections matched.
				layoutConfigs[id] = c;
				return c;
			}
		}

		public void QueueLoadConfig(string id, ZalvaRo.NGQueuedTask.SuccessDelegate<NGPluginLayoutProConfig> success, ZalvaRo.NGQueuedTask.ErrorDelegate error)
		{
			session.PrimaryQueue.Add(new ZalvaRo.NGQueuedTask<string, NGPluginLayoutProConfig>(LoadConfig, id, success, error));
		}
	}
}
