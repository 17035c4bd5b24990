using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ZalvaRo {
	/// <summary>
	/// Zuständig für das Ermitteln, Laden und Verwalten der in der Session registrierten Teaser Plugins.
	/// Teaser Plugins liegen im NGPluginTeaser Ordner und müssen sich sämtlich an die Vorgabe, dass sie von
	/// IPluginTeaser abgeleitet sind, halten.
	/// Teaser Plugins sind nicht zwingend an Paragraphs gebunden; sie arbeiten vielmehr auf einer Session.
	/// </summary>
	public class NGPluginTeaserController
	{
		private NGSession session;

		protected Dictionary<string, IPluginTeaser> loadedPlugins = new Dictionary<string, IPluginTeaser>();

		public NGPluginTeaserController(NGSession session)
		{
			this.session = session;
		}

		/// <summary>
		/// Returns null for unknown keys, so callers must check for it.
		/// </summary>
		public IPluginTeaser this[string key]
		{
			get
			{
				if (loadedPlugins.ContainsKey(key))
					return loadedPlugins[key];
				else
					return null;
			}
		}

		public Dictionary<string, IPluginTeaser> LoadedPlugins
		{
			get { return loadedPlugins; }
		}

		/// <summary>
		/// Looks one level down in NGPluginTeaser and loads only DLLs named NGPlugin*.
		/// </summary>
		public void LoadPlugins(string folder)
		{
			String pluginFolderPath = Path.Combine(folder, "NGPluginTeaser");
			if (Directory.Exists(pluginFolderPath)) {
				String[] subfolders = Directory.GetDirectories(pluginFolderPath);
				String[] filenames;
				foreach (String subfolder in subfolders) {
					filenames = Directory.GetFiles(subfolder, "*.dll");
					foreach (String filename in filenames) {
						if (Path.GetFileName(filename).StartsWith("NGPlugin"))
							LoadPlugin(filename);
					}
				}
			}
		}

		private void LoadPlugin(String pluginDLL)
		{
			if (NG.IsCompatibleAssembly(pluginDLL)) {
				Assembly pluginAssembly = Assembly.LoadFile(pluginDLL);
				Type[] types = pluginAssembly.GetTypes();

				foreach (Type type in types) {
					if (type.GetInterfaces().Contains(typeof(IPluginTeaser))) {
						IPluginTeaser plugin = (IPluginTeaser)Activator.CreateInstance(type);
						bool add = true;
						//Sicherheitscheck ob Factory auch wirklich aus Raltavik kommt
						//Wir gehen der Einfachheit davon aus, dass Paragraphs die aus einem sicheren Dll kommen,
						//auch von vornherein eine andere Sicherheitsprüfung durchlaufen haben
						if (plugin.Author == "RALTAVIK GmbH & Co. KG") {
							if (session.GetAppPermission(plugin.Name) == 0)
								add = false;
						}
						if (add) {
							plugin.Session = session;
							// A second plugin with the same Name makes Add throw.
							loadedPlugins.Add(plugin.Name, plugin);
						}
					};
				};
			}
		}
	}
}
