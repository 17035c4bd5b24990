using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using ColorFormat = System.Windows.Media.Color;
using System.Windows.Controls;

namespace NGPluginParagraphListNS
{
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
		public EditorControlDefault(NGSession session)
		{
			InitializeComponent(); // Required to initialize variables
			this.Session = session;
		}
		

		private WindowEditStyle.ListBoxSettings settings;
		
		/// <summary>
		/// Read The values from the controls into the NGPluginParagraph object.
		/// </summary>
		/// <param name="paragraph"></param>
		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
			// the baseclass will read all attributes marked as NGPropertyAttribute.avoidAutomaticExportToContent == false 
			// from the controls into the plugin.
			base.ReadFromControls(paragraph);
			
			NGPluginParagraphList plugin = paragraph as NGPluginParagraphList;

			// settings is only created in WriteToControls, so this method must run after it or it
			// will throw.
			plugin.PluginStyle = settings.StyleUid;
			plugin.ColorIcon = settings.ColorIcon;
			
			plugin.Ordered = settings.Ordered;
			
			// read the items
			plugin.Items.Clear();
			foreach (ListItemHTML item in listBoxEditableList.ListItems) {
				plugin.Items.Add(item.HTML);
			}
			
			// Set the PreviewData property. This must be a string the NGPluginParagraph provides an XMLPropertyAttribute for.
			plugin.PreviewData = plugin.Items.Count.ToString();
		}
		
		/// <summary>
		/// Write the NGPluginParagraph attributes into the controls 
		/// </summary>
		/// <param name="paragraph"></param>
		public override void WriteToControls(NGPluginParagraph paragraph)
		{
			// the baseclass will write all attributes marked as NGPropertyAttribute.avoidAutomaticExportToContent == false 
			// from the plugin into the controls
			base.WriteToControls(paragraph);

			// The cast yields null for any other paragraph type, and the next line would then
			// throw.
			NGPluginParagraphList plugin = paragraph as NGPluginParagraphList;
			settings = new WindowEditStyle.ListBoxSettings() { ColorIcon = plugin.ColorIcon, 
				StyleUid = plugin.PluginStyle, Ordered = plugin.Ordered};

			// write items
			listBoxEditableList.ListItems.Clear();
			foreach (string item in plugin.Items) {
				listBoxEditableList.ListItems.Add(new ListItemHTML(item));
			}
		}
		
		void listBoxEditableList_EditStyle(object sender, System.Windows.RoutedEventArgs e)
		{
			WindowEditStyle.ListBoxSettings result;
			result = WindowEditStyle.Show(Session, settings, this);
			// A null result means the dialog was cancelled, so the earlier settings are kept.
			if (result != null) settings = result;
		}

	}
}
