using System;
using ZalvaRo;
using System.ComponentModel;
using System.Windows;

namespace NGPluginParagraphListNS
{
	public class NGPluginParagraphFactoryList : NGPluginFactoryParagraph<NGPluginParagraphList>
	{
		#region Pflicht-Eigenschaften

		/// <summary>
		/// Erzeugt einen neuen NGPluginFactoryParagraph
		/// </summary>
		public NGPluginParagraphFactoryList()
			: base()
		{
		}

		/// <summary>
		/// Liefert den sprechenden Namen (Bezeichnung) des NGPluginFactoryParagraph
		/// </summary>
		public override string Caption
		{
			// Returns null rather than failing if the resource key is missing or is not a string.
			get	{ return pluginResources["factoryCaption"] as string; }
		}

		/// <summary>
		/// Erzeugt das Steuerelement, welches das Editieren des Listen-Absatzes ermöglicht.
		/// </summary>
		public override NGPluginParagraphEditorControl CreateEditorControl()
		{
			EditorControlDefault control = new EditorControlDefault(this.Session);
			return control;
		}

		/// <summary>
		/// Liefert das Herstellerkürzel zusammen mit dem bei der Registrierung zugewiesenem Kürzel
		/// für das Plugin eine eindeutige Kennzeichnung eines NGPluginFactoryParagraph im Framework.
		/// Pflicht!
		/// </summary>
		public override string Name { get { return "NGPluginParagraphList"; } }

		/// <summary>
		/// Gets the file containing the help for the plugin.
		/// </summary>
		public override string HelpFile {
			get {
				return HelpFileHelper;
			}
		}

		/// <summary>
		/// Hilfsmethode, welche auch von anderen plugins nutzbar ist, 
		/// da bis zum kompilieren auf VisualStudio-Projektmappenebene nicht klar ist, welche plugins in eine Anwendung kompiliert werden sollen.
		/// </summary>
		public static string HelpFileHelper
		{
			get {
				// Both the folder and the file name come from the executing assembly, so the help
				// file must lie next to the plugin DLL and share its base name with a ".chm"
				// extension.
				string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
				string file = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
				return System.IO.Path.Combine(path, file + ".chm");
			}
		}

		/// <summary>
		/// Liefert die Bildbeschreibung für diesen Absatz-Typ für die ToolBox.
		/// </summary>
		protected override string ImageRessourceURL {
			get {
				return  "pack://application:,,,/NGPluginParagraphList;component/Images/Preview/PluginPreview.png";
			}
		}

		/// <summary>
		/// Liefert die Beschreibung für diesen Absatz-Typ für die ToolBox.
		/// </summary>
		public override string Summary
		{
			get	{ return pluginResources["factorySummary"] as string; }
		}

		/// <summary>
		/// Liefert die Author-Meta-Daten des Plugins.
		/// </summary>
		public override string Author { get { return "Example Software Ltd."; } }

		/// <summary>
		/// Liefert die Kategorie des Plugins, unter welchem es in die Toolbar einsortiert wird.
		/// </summary>
		public override string CategoryCaption
		{
			get	{ return pluginResources["factoryCategoryCaption"] as string; }
		}

		private PluginResources pluginResources = new PluginResources();

		/// <summary>
		/// Liefert die Version des Plugins wann das Plugin zum ersten Male mit der Editor Software ausgeliefert wurde.
		/// Das Plugin wird immer mit der ersten Version verfügbar gemacht, die die eingebettete Version des Plugins unterstützt.
		/// </summary>
		public override string InitialVersion { get { return "1.0"; } }
		#endregion

		#region Optionale Eigenschaften

		#region Vorschau

		protected override string PreviewRessourceURL {
			get {
				return  "pack://application:,,,/NGPluginParagraphList;component/Images/Preview/BigPreview.png";
			}
		}
		#endregion

		/// <summary>
		/// Accepts the drag with priority 100 only when it carries "NGHTMLList" data, the format
		/// written by GetRelatedData, and returns -1 otherwise, so unrelated drags are refused.
		/// </summary>
		public override int HandleDragOver(IDataObject draggedObject)
		{
			if (draggedObject != null)
				if (draggedObject.GetDataPresent("NGHTMLList")) 
					return 100;
			return -1; // not accepted
		}

		#endregion
	}
}
