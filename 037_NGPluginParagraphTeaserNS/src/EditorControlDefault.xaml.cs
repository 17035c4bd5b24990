/*
 * The editor control moves a teaser paragraph's settings between the paragraph and a bouquet
 * editor, and lets the user pick a teaser style and edit that style's settings. WriteToControls
 * copies the paragraph's item fields into a new NGBouquet and selects the stored style.
 * ReadFromControls copies the bouquet back and writes the settings of the selected style. Settings
 * are held per style name, so edits to one style survive switching to another style and back while
 * the editor is open. The drag-source flag is stored on the shared factory, not on the paragraph.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using ZalvaRo.UI;
using ZalvaRo;

namespace NGPluginParagraphTeaserNS {
	public partial class EditorControlDefault : NGPluginParagraphEditorControl {
		/// <summary>
		/// Interaction logic for EditorControlDefault.xaml
		/// </summary>

	public EditorControlDefault(ZalvaRo.NGSession session, NGPluginParagraphFactoryTeaser factory)  {
	    InitializeComponent();
	    this.Session = session;
	    this.factory = factory;
	    // Keyed by teaser style name; each value is that style's key/value settings. It starts
	    // empty and is filled by WriteToControls or by the advanced-settings dialog.
	    this.configurations = new Dictionary<string, Dictionary<string, string>>();
	}

	NGPluginParagraphFactoryTeaser factory;
	Dictionary<string, Dictionary<string, string>> configurations;

	public override void ReadFromControls(ZalvaRo.NGPluginParagraph paragraph) {
	    base.ReadFromControls(paragraph);
	    NGPluginParagraphTeaser pnP = (NGPluginParagraphTeaser)paragraph;

	    NGBouquet bq = editorBouqet.Bouquet;
	    pnP.ItemsSource = bq.ItemSource;
	    pnP.SortMode = bq.SortMode;
	    pnP.ItemsParentUID = bq.ParentUID;
	    pnP.Items = bq.ItemsXML;
	    pnP.SkipItems = bq.SkipItems;
	    pnP.MaxItems = bq.MaxItems;
	    factory.ShowDragSource = editorBouqet.ShowDragSource;

	    // Configuration is cleared before it is refilled, so only the selected style's settings
	    // are kept. With no selection, the paragraph ends with an empty configuration and its old
	    // TeaserStyle.
	    pnP.Configuration.Clear();
	    if (this.listBoxStyle.SelectedItem != null) {
		pnP.TeaserStyle = ((IPluginTeaser)this.listBoxStyle.SelectedItem).Name;
		// The preview built by CreatePreview binds to PreviewData, so setting it to the style name
		// lets the preview follow the choice.
		pnP.PreviewData = pnP.TeaserStyle;
		if (configurations.ContainsKey(pnP.TeaserStyle)) {
		    foreach (KeyValuePair<string, string> configuration in configurations[pnP.TeaserStyle]) {
			pnP.Configuration.Add(configuration.Key, configuration.Value);
		    }
		}
	    }
	}

	public override void WriteToControls(ZalvaRo.NGPluginParagraph paragraph) {
	    base.WriteToControls(paragraph);
	    NGPluginParagraphTeaser pnP = (NGPluginParagraphTeaser)paragraph;
	    NGBouquet bq = new NGBouquet();
	    bq.ItemSource = pnP.ItemsSource;
	    bq.SortMode = pnP.SortMode;
	    bq.ParentUID = pnP.ItemsParentUID;
	    bq.ItemsXML = pnP.Items;
	    bq.SkipItems = pnP.SkipItems;
	    bq.MaxItems = pnP.MaxItems;
	    editorBouqet.ShowDragSource = factory.ShowDragSource;
	    editorBouqet.Bouquet = bq;
	    // The sort descriptions are cleared first so that repeated calls do not stack duplicates.
	    // The order is Merit, highest first, then Caption alphabetically.
	    listBoxStyle.Items.SortDescriptions.Clear();
	    listBoxStyle.Items.SortDescriptions.Add(new SortDescription("Merit", ListSortDirection.Descending));
	    listBoxStyle.Items.SortDescriptions.Add(new SortDescription("Caption", ListSortDirection.Ascending));
	    // Only a loaded style is selected, and its stored configuration replaces any earlier map
	    // for that name. Otherwise the first list entry is selected, and the stored configuration
	    // is not carried over.
	    if (Session.TeaserController.LoadedPlugins.ContainsKey(pnP.TeaserStyle)) {
		this.listBoxStyle.SelectedItem = this.Session.TeaserController.LoadedPlugins[pnP.TeaserStyle];
		this.listBoxStyle.ScrollIntoView(this.Session.TeaserController.LoadedPlugins[pnP.TeaserStyle]);
		configurations[pnP.TeaserStyle] = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> configuration in pnP.Configuration) {
		    configurations[pnP.TeaserStyle].Add(configuration.Key, configuration.Value);
		}
	    } else {
		this.listBoxStyle.SelectedIndex = 0;
	    }
	}

	private void listBoxStyle_SelectionChanged(object sender, SelectionChangedEventArgs e) {
	    IPluginTeaser plugin = this.listBoxStyle.SelectedItem as IPluginTeaser;
	    if (plugin != null) {
		// The advanced-settings button is enabled only for a configurable plugin.
		this.advancedSettings.IsEnabled = plugin.IsConfigurable;
	    } else {
		this.advancedSettings.IsEnabled = false;
	    }
	}

	private void advancedSettings_Click(object sender, RoutedEventArgs e) {
	    EditAdvancedSettings();
	}

	/// <summary>
	/// On first use, an empty map is created for the style. The map itself is passed to
	/// ShowConfigUI, so any changes it makes are what ReadFromControls later copies into the
	/// paragraph.
	/// </summary>
	private void EditAdvancedSettings() {
	    IPluginTeaser plugin = this.listBoxStyle.SelectedItem as IPluginTeaser;
	    if (plugin != null) {
		if (plugin.IsConfigurable) {
		    if (!configurations.ContainsKey(plugin.Name)) {
			configurations[plugin.Name] = new Dictionary<string, string>();
		    }
		    plugin.ShowConfigUI(configurations[plugin.Name], NGUI.GetParentWindow(this));
		}
	    }
	}

	/// <summary>
	/// A double-click opens the same dialog and does nothing for a non-configurable style.
	/// </summary>
	private void listBoxStyle_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
	    EditAdvancedSettings();
	}
	}
}
