// Written for the legacy importer from its callers (LegacyParagraphConverterTeaser,
// LegacyParagraphConverterPlugin.ShopTeaserHelper): the shop paragraph plug-in has no folder of its
// own; only the members the importer uses, stored like those of NGPluginParagraphTeaser.
using System.Collections.Generic;
using ZalvaRo;

namespace NGPluginParagraphShopTeaserNS
{
	/// <summary>
	/// The mapped type name is the base paragraph's "NGPluginParagraph", not this class's; the
	/// constructor sets PluginName to the shop teaser's own name.
	/// </summary>
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphShopTeaser : NGPluginParagraph
	{
		/// <summary>
		/// The domain is shared by every mapped property below, so all teaser settings are stored
		/// under the one "paragraphshopteaser" domain.
		/// </summary>
		public const string DomainParagraphShopTeaser = "paragraphshopteaser";

		/// <summary>
		/// The constructor gives every string member a non-null value and Configuration an empty
		/// dictionary, so a teaser that is built but never loaded still holds a value for each
		/// mapped property.
		/// </summary>
		public NGPluginParagraphShopTeaser()
		{
			PluginName = "NGPluginParagraphShopTeaser";
			ItemsSource = NGBouquet.ItemSources.ChildPages;
			SortMode = NGBouquet.SortModes.Natural;
			ItemsParentUID = "";
			Items = "";
			TeaserStyle = "NGPluginShopTeaserGrid";
			ProductInfoId = "";
			Configuration = new Dictionary<string, string>();
			MaxItems = 0;
			SkipItems = 0;
		}

		/// <summary>
		/// The enum is a plain, unmapped field. Only its string form ItemsSourceVerbose is mapped,
		/// and its setter passes ChildPages to NG.StringToEnum as the fallback value.
		/// </summary>
		public NGBouquet.ItemSources ItemsSource;
		[NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphShopTeaser)]
		public string ItemsSourceVerbose { get { return NG.EnumToString(ItemsSource); } set { ItemsSource = NG.StringToEnum(value, NGBouquet.ItemSources.ChildPages); } }
		/// <summary>
		/// Like ItemsSource, SortMode is stored only through SortModeVerbose, whose setter passes
		/// Natural to NG.StringToEnum as the fallback.
		/// </summary>
		public NGBouquet.SortModes SortMode;
		[NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphShopTeaser)]
		public string SortModeVerbose { get { return NG.EnumToString(SortMode); } set { SortMode = NG.StringToEnum(value, NGBouquet.SortModes.Natural); } }
		[NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphShopTeaser)]
		public string ItemsParentUID { get; set; }
		[NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphShopTeaser)]
		public string Items { get; set; }
		[NGObjectMappedProperty("teaserstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphShopTeaser)]
		public string TeaserStyle { get; set; }
		/// <summary>
		/// Which product facts each item shows, e.g. "caption" or "caption-summary-info".
		/// </summary>
		[NGObjectMappedProperty("productinfoid", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphShopTeaser)]
		public string ProductInfoId { get; set; }
		[NGObjectMappedProperty("maxitems", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphShopTeaser)]
		public int MaxItems { get; set; }
		[NGObjectMappedProperty("skipitems", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphShopTeaser)]
		public int SkipItems { get; set; }
		/// <summary>
		/// Configuration is mapped with dictionary multiplicity, so each key is stored with its own
		/// text value.
		/// </summary>
		[NGObjectMappedProperty("configuration", NGProperty.PropertyTypes.TypeText, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary, Domain = DomainParagraphShopTeaser)]
		public Dictionary<string, string> Configuration { get; set; }
	}
}
