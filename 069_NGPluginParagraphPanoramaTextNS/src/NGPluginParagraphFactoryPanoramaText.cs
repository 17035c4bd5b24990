using System.Reflection;
using System.Resources;
using System.Windows;
using System.IO;

using ZalvaRo;

namespace NGPluginParagraphPanoramaTextNS
{
	/// <summary>
	/// Factory für das Paragraph Plugin
	/// </summary>
	public class NGPluginParagraphFactoryPanoramaText : NGPluginFactoryParagraph<NGPluginParagraphPanoramaText>
	{
		private PluginResources pluginResources = new PluginResources();

		public NGPluginParagraphFactoryPanoramaText()
		{

		}
		
		// Factory-Name.  Darf nicht leer sein!  Muss mit dem des Objekts übereinstimmen.
		public override string Caption { get { return (string)pluginResources["factoryCaption"]; } }
		public override string Summary { get { return (string)pluginResources["factorySummary"]; } }
		/// <summary>
		/// Must equal the PluginName set in the paragraph's constructor, or the paragraph and its
		/// factory are not matched.
		/// </summary>
		public override string Name { get { return "NGPluginParagraphPanoramaText"; } }
		public override string CategoryCaption { get { return (string)pluginResources["factoryCategoryCaption"]; } }

		// Ressourcen-Pfade
		protected override string ImageRessourceURL { get { return @"pack://application:,,,/NGPluginParagraphPanoramaText;component/Images/PluginPreview/PluginPreview.png"; } }
		protected override string PreviewRessourceURL { get { return @"pack://application:,,,/NGPluginParagraphPanoramaText;component/Images/PluginPreview/BigPreview.png"; } }

		/// <summary>
		/// Erzeugt und liefert das Control zur Eingabe der Bearbeitungsdaten des Plugins.
		/// </summary>
		/// <returns></returns>
		public override NGPluginParagraphEditorControl CreateEditorControl()
		{
			// The editor gets the factory's session so it can open the settings dialog later.
			return new EditorControlDefault(this.Session);
		}

		/// <summary>
		/// Pfad zur Hilfedatei, 
		/// </summary>
		public override string HelpFile { 
			// The help file sits next to the plugin assembly and shares its name, e.g.
			// "<folder>\NGPluginParagraphPanoramaText.chm".
			get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Assembly.GetExecutingAssembly().GetName().Name + ".chm"); }
		}

		/// <summary>
		/// Pfad zur Hilfedatei, statisch und ohne Factory-Instanz verfügbar
		/// </summary>
		public static string HelpFileHelper {
			// Static copy of HelpFile, so the settings dialog can open help without a factory
			// instance.
			get
			{
				return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Assembly.GetExecutingAssembly().GetName().Name + ".chm");
			}
		}
		
		public override string InitialVersion {get {return "2.0";}}
		/// <summary>
		/// Prüft, ob die Dragged Objects dieses Plugin anbieten.  In diesem Fall liefert die Methode größer 0,
		/// ansonsten -1.
		/// </summary>
		/// <param name="draggedObject">Ziehobjekt</param>
		/// <returns>Score für dieses Plugin; -1 bei Nicht-Eignung.</returns>
		public override int HandleDragOver(IDataObject draggedObject)
		{
			// "NGHTMLText" is the same format key that GetRelatedData writes and ApplyDraggedData
			// reads.
			if (draggedObject != null && draggedObject.GetDataPresent("NGHTMLText"))
			{
				// Any positive score offers this plugin as a drop target; 100 is the fixed score
				// for dropped HTML text.
				return 100;
			}
			return -1;
		}
		
		public override string Author {get {return "Example Plugin Vendor";}}
	}
}
