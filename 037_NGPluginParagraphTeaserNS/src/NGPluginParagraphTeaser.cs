/*
 * The paragraph model stores what the teaser shows: the item source, sort order, parent UID, item
 * list, skip and max counts, the teaser style name and that style's settings. Each mapped property
 * is persisted under the paragraphteaser domain. The two enum fields are persisted through string
 * wrapper properties. A new paragraph uses manual items, natural order, the caption style, empty
 * text fields, zero counts and an empty configuration.
 */
using System.Collections.Generic;
using System.Windows;
using ZalvaRo.UI;
using System.Windows.Controls;
using System.Windows.Data;
using ZalvaRo;

namespace NGPluginParagraphTeaserNS {
[NGObjectMapped("NGPluginParagraph")]
public class NGPluginParagraphTeaser : NGPluginParagraph {
        /// <summary>
        /// Every mapped property below uses this domain.
        /// </summary>
        public const string DomainParagraphTeaser = "paragraphteaser";

	public NGPluginParagraphTeaser() {
	    PluginName = "NGPluginParagraphTeaser";
	    ItemsSource = NGBouquet.ItemSources.Manual;
	    SortMode = NGBouquet.SortModes.Natural;
	    ItemsParentUID = "";
	    Items = "";
	    TeaserStyle = "NGPluginTeaserCaption";
	    Configuration = new Dictionary<string, string>();
	    MaxItems = 0;
	    SkipItems = 0;
	}

	/// <summary>
	/// The enum fields carry no mapping attribute; only their string wrappers are stored, so the
	/// persisted form is the enum's text.
	/// </summary>
	public NGBouquet.ItemSources ItemsSource;
	/// <summary>
	/// Stored as text; an unreadable value falls back to Manual (hand-picked items) instead of failing
	/// the load.
	/// </summary>
	[NGObjectMappedProperty("itemssource", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTeaser)]
	public string ItemsSourceVerbose { get { return NG.EnumToString(ItemsSource); } set { ItemsSource = NG.StringToEnum(value, NGBouquet.ItemSources.Manual); } }
	public NGBouquet.SortModes SortMode;
	/// <summary>
	/// An unknown stored sort mode falls back to Natural.
	/// </summary>
	[NGObjectMappedProperty("sortmode", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTeaser)]
	public string SortModeVerbose { get { return NG.EnumToString(SortMode); } set { SortMode = NG.StringToEnum(value, NGBouquet.SortModes.Natural); } }
	/// <summary>
	/// This is set to a dropped topic's UID by ApplyDraggedData.
	/// </summary>
	[NGObjectMappedProperty("itemsparentuid", ZalvaRo.NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTeaser)]
	public string ItemsParentUID { get; set; }
	[NGObjectMappedProperty("items", ZalvaRo.NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphTeaser)]
	public string Items { get; set; }
	[NGObjectMappedProperty("teaserstyle", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTeaser)]
	public string TeaserStyle { get; set; }
	[NGObjectMappedProperty("maxitems", ZalvaRo.NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTeaser)]
	public int MaxItems { get; set; }
	[NGObjectMappedProperty("skipitems", ZalvaRo.NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTeaser)]
	public int SkipItems { get; set; }
	/// <summary>
	/// This is mapped as a dictionary and holds the settings of the style named in TeaserStyle. The
	/// editor rebuilds it on each ReadFromControls.
	/// </summary>
	[NGObjectMappedProperty("configuration", ZalvaRo.NGProperty.PropertyTypes.TypeText, Multiplicity = ZalvaRo.NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary, Domain = DomainParagraphTeaser)]
	public Dictionary<string, string> Configuration { get; set; }

	/// <summary>
	/// The control's PreviewData is bound to this paragraph's PreviewData, so the control follows
	/// it through the binding. The session comes from the owning factory.
	/// </summary>
	public override FrameworkElement CreatePreview() {
	    
		PreviewControl control = new PreviewControl();
		Binding dataBinding = new Binding("PreviewData");
		dataBinding.Source = this;
		control.SetBinding(PreviewControl.PreviewDataProperty, dataBinding);
		control.Session = this.Factory.Session;
	    return control;
	}

	/// <summary>
	/// Data that is not a DragDataMovable wrapping an NGTopic is ignored, and the paragraph is left
	/// unchanged.
	/// </summary>
	public override void ApplyDraggedData(IDataObject draggedObject) {
	    if (draggedObject != null) {
			DragDataMovable dataMovable = draggedObject.GetData(typeof(DragDataMovable)) as DragDataMovable;
			if (dataMovable != null) {
				if (dataMovable.MovedObject is NGTopic) {
						// ItemsSource is set to ChildPages, so that the dropped section's pages are
						// shown.
						ItemsSource = NGBouquet.ItemSources.ChildPages;
				ItemsParentUID = ((NGTopic)dataMovable.MovedObject).ObjectUID;
				}
			}
		}
	}

	/// <summary>
	/// A fresh instance is created with the defaults, and CloneTo then copies this paragraph's
	/// state onto it.
	/// </summary>
	public override NGObjectMapped Clone() {
	    NGPluginParagraphTeaser clone = new NGPluginParagraphTeaser();
	    CloneTo(clone);
	    return clone;
	}

    }
}
