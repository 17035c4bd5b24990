/*
 * Finds and holds payment plugins, with a placeholder plugin for names that were not found. The
 * controller scans a plugin folder for DLLs, creates an instance of every type implementing
 * IPluginPayment, gives each one the controller's session and keys it by Name. Lookups by name
 * fall back to the placeholder. NGPluginPaymentPropertyPage is the base control for a payment
 * plugin's settings page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo {
	/// <summary>
	/// Placeholder the controller returns for unknown names; it has no property page, needs no
	/// provider and reports empty texts.
	/// </summary>
	public class NGPluginPaymentUnknown : IPluginPayment
	{
		public string Caption
		{
			get { return "(Unbekannt)"; }
		}

		public string Name
		{
			get { return "unknown"; }
		}

		public NGSession Session { get; set; }

		#region IPluginPayment Members

		public NGPluginPaymentPropertyPage CreatePropertyPage()
		{
			return null;
		}

		#endregion

		public string Summary
		{
			get { return ""; }
		}

		public string Author
		{
			get { return ""; }
		}

		public bool ProviderRequired
		{
			get { return false; }
		}

		public string DefaultSummary
		{
			get { return ""; }
		}

		public string LanguageResourceDictionaryURL
		{
			get { return null; }
		}

		public string HelpFile
		{
			get { return null; }
		}

		public string DefaultCaption
		{
			get
			{
				return Caption;
			}
		}
	}

	public class NGPluginPaymentController
	{
		private NGSession session;

		private NGPluginPaymentUnknown pluginUnknown;

		public NGPluginPaymentUnknown PluginUnknown
		{
			get { return pluginUnknown; }
		}

		protected Dictionary<string, IPluginPayment> loadedPlugins = new Dictionary<string, IPluginPayment>();

		public NGPluginPaymentController(NGSession session)
		{
			this.session = session;
			pluginUnknown = new NGPluginPaymentUnknown();
			pluginUnknown.Session = session;
		}

		/// <summary>
		/// Never returns null: a missing key yields the shared placeholder, so callers can read its
		/// members without a null check.
		/// </summary>
		public IPluginPayment this[string key]
		{
			get
			{
				if (loadedPlugins.ContainsKey(key))
					return loadedPlugins[key];
				else
					return pluginUnknown;
			}
		}

		public Dictionary<string, IPluginPayment> LoadedPlugins
		{
			get { return loadedPlugins; }
		}

		/// <summary>
		/// Looks only one level deep, at folder/NGPluginPayment/subfolder/NGPlugin*.dll. DLLs
		/// directly in NGPluginPayment or deeper down are ignored, and a missing folder loads
		/// nothing.
		/// </summary>
		public void LoadPlugins(string folder)
		{
			String pluginFolderPath = Path.Combine(folder, "NGPluginPayment");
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
					if (type.GetInterfaces().Contains(typeof(IPluginPayment))) {
						// Activator.CreateInstance needs a public parameterless constructor and
						// throws without one.
						IPluginPayment plugin = (IPluginPayment)Activator.CreateInstance(type);
						bool add = true;
						//Sicherheitscheck ob Factory auch wirklich aus Raltavik kommt
						//Wir gehen der Einfachheit davon aus, dass Paragraphs die aus einem sicheren Dll kommen,
						//auch von vornherein eine andere Sicherheitsprüfung durchlaufen haben
						if (plugin.Author == "RALTAVIK GmbH & Co. KG") {
							// Only plugins whose Author matches the fixed author string are
							// checked against GetAppPermission, and a zero result drops them;
							// plugins with any other Author are added without this check.
							if (session.GetAppPermission(plugin.Name) == 0)
								add = false;
						}
						if (add) {
							plugin.Session = session;
							// Dictionary.Add throws on a duplicate Name, which stops loading of
							// the remaining types and files.
							loadedPlugins.Add(plugin.Name, plugin);
						};
					};
				};
			}
		}
	}

	/// <summary>
	/// Displays payment configuration page panels
	/// </summary>

	public class NGPluginPaymentPropertyPage : UserControl
	{
		//Properties that have to be shadowed

		public virtual string Caption
		{
			get
			{
				return null;
			}
		}

		//Constructor
		public NGPluginPaymentPropertyPage()
		{
		}


		//Functions that have to be shadowed
		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession), typeof(NGPluginPaymentPropertyPage),
				new UIPropertyMetadata(null));

		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// The default does nothing; ReadFromControls works in the opposite direction, and Validate
		/// accepts all input by default.
		/// </summary>
		public virtual void WriteToControls(NGPaymentPluginSettings settings, string objectUID)
		{
		}

		public virtual void ReadFromControls(NGPaymentPluginSettings settings)
		{
		}

		public virtual bool Validate(bool displayWarnings)
		{
			return true;
		}
	}
}
