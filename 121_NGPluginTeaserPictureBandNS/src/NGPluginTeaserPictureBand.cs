using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Reflection;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserPictureBandNS
{
	/// <summary>
	/// Ein Plugin für Teaser.
	/// </summary>
	public class NGPluginTeaserPictureBand : IPluginTeaser
	{
		/// <summary>
		/// Der Name des Plugins als Konstante.
		/// </summary>
		private const string PluginName = "NGPluginTeaserPictureBand";

		/// <summary>
		/// Gibt die Bezeichnung (Caption) des Plugins zurück, die im Template
		/// verwendet wird.
		/// </summary>
		/// <value>Die Bezeichnung (Caption) des Plugins.</value>
		public string Caption
		{
			get
			{
				// The caption is read from the shared resource dictionary, so the template text
				// and the preview text come from the same "resourceCaption" entry.
				return (string)PluginResources.Instance["resourceCaption"];
			}
		}

		/// <summary>
		/// Gibt den Namen des Plugins zurück.
		/// </summary>
		/// <value>Der Name des Plugins.</value>
		public string Name
		{
			get
			{
				return PluginName;
			}
		}

		/// <summary>
		/// Gibt den Autor des Plugins zurück.
		/// </summary>
		/// <value>Der Autor des Plugins.</value>
		public string Author
		{
			get
			{
				return "Muster Software AG";
			}
		}

		/// <summary>
		/// Gibt true, wenn das Plugin konfigurierbar ist und das Fenster mit den Einstellungen
		/// angezeigt werden kann.
		/// Wenn false zurück gegeben wird, wird der entsprechende Button im Template ausgeblendet,
		/// die Methode ShowConfigUI wird dann nicht aufgerufen.
		/// </summary>
		/// <value>Konfigurierbar ja/nein.</value>
		public bool IsConfigurable
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Die Session.
		/// </summary>
		/// <value>Die Session.</value>
		public NGSession Session
		{
			get;
			set;
		}

		/// <summary>
		/// Zeigt das Fenster mit den Einstellungen für den Teaser an.
		/// </summary>
		/// <param name="configuration">Die Konfiguration für das Plugin.</param>
		/// <param name="owner">Der Besitzer des Fensters.</param>
		/// <returns>Konfiguration akzeptiert.</returns>
		public bool ShowConfigUI(Dictionary<string, string> configuration, System.Windows.Window owner)
		{
			// The dialog writes into the same dictionary it is given, and does so only when it
			// returns true. On cancel, the dictionary keeps its old contents.
			return WindowEditConfig.Show(configuration, this.Session, owner);
		}

		/// <summary>
		/// Gibt die DataTemplate der Vorschau zurück.
		/// </summary>
		/// <value>Vorschau.</value>
		public DataTemplate PreviewTemplate
		{
			get
			{
				// A missing or wrongly typed "previewTemplate" entry yields null here, not an
				// exception, because of the "as" cast.
				return PluginResources.Instance["previewTemplate"] as DataTemplate;
			}
		}

		/// <summary>
		/// Gibt die Bedeutung für den Vorschlag im TeaserEditor an.
		/// Je höher der Wert, desto wahrscheinlich wird das Plugin beim Erstellen eines
		/// neuen Teasers vorgeschlagen.
		/// </summary>
		public int Merit
		{
			get
			{
				// A fixed middle weight. Higher values make the teaser editor more likely to
				// suggest this plugin for new teasers.
				return 50;
			}
		}

		/// <summary>
		/// Gibt den vollen Pfad zur Hilfedatei zurück.
		/// </summary>
		public static string HelpFileHelper
		{
			get
			{
				// The help file is expected next to the plugin assembly and share its name, e.g. a
				// plugin loaded from C:\Plugins\X.dll looks for C:\Plugins\X.chm. The file is not
				// checked for existence here.
				string AssemblyFolder = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				string AssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
				string HelpFile = AssemblyName + ".chm";
				string PathHelpFile = System.IO.Path.Combine(AssemblyFolder, HelpFile);

				return PathHelpFile;
			}
		}
	}
}
