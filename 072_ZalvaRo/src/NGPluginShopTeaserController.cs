using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo {
	/// <summary>
	/// Zuständig für das Ermitteln, Laden und Verwalten der in der Session registrierten Shop Teaser Plugins.
	/// Shop Teaser Plugins liegen im NGPluginShopTeaser Ordner und müssen sich sämtlich an die Vorgabe, dass sie von
	/// IPluginShopTeaser abgeleitet sind, halten.
	/// Shop Teaser Plugins sind nicht zwingend an Paragraphs gebunden; sie arbeiten vielmehr auf einer Session.
	/// </summary>
	public class NGPluginShopTeaserController
	{
		private NGSession session;

		protected Dictionary<string, IPluginShopTeaser> loadedPlugins = new Dictionary<string, IPluginShopTeaser>();

		public NGPluginShopTeaserController(NGSession session)
		{
			this.session = session;
		}

		public IPluginShopTeaser this[string key]
		{
			get
			{
				if (loadedPlugins.ContainsKey(key))
					return loadedPlugins[key];
				else
					return null;
			}
		}

		public Dictionary<string, IPluginShopTeaser> LoadedPlugins
		{
			get { return loadedPlugins; }
		}

		/// <summary>
		/// Scans only the direct subfolders of NGPluginShopTeaser; DLLs straight in that folder or
		/// nested deeper are ignored, and only file names starting with NGPlugin are loaded.
		/// </summary>
		public void LoadPlugins(string folder)
		{
			String pluginFolderPath = Path.Combine(folder, "NGPluginShopTeaser");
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
					// Every type implementing the interface is created with its parameterless
					// constructor; one DLL can add several plugins.
					if (type.GetInterfaces().Contains(typeof(IPluginShopTeaser))) {
						IPluginShopTeaser Plugin = (IPluginShopTeaser)Activator.CreateInstance(type);
						bool add = true;
						//Sicherheitscheck ob Factory auch wirklich aus Raltavik kommt
						//Wir gehen der Einfachheit davon aus, dass Paragraphs die aus einem sicheren Dll kommen,
						//auch von vornherein eine andere Sicherheitsprüfung durchlaufen haben
						if (Plugin.Author == "RALTAVIK GmbH & Co. KG") {
							if (session.GetAppPermission(Plugin.Name) == 0)
								add = false;
						}
						if (add) {
							Plugin.Session = session;
							// Add throws on a second plugin with the same Name, which aborts
							// loading the rest of that DLL.
							loadedPlugins.Add(Plugin.Name, Plugin);
						}
					}
				}
			}
		}
	}
}
