// Written for the legacy importer from its caller (LegacyParagraphConverterShopPut): the shop
// paragraph plug-in has no folder of its own; only the members the importer uses.
using ZalvaRo;

namespace NGPluginParagraphShopPutNS
{
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphShopPut : NGPluginParagraph
	{
		public enum QuantityModes
		{
			Number
		}

		public const string DomainParagraphShopPut = "paragraphshopput";

		public NGPluginParagraphShopPut()
		{
			PluginName = "NGPluginParagraphShopPut";
			QuantityMode = QuantityModes.Number;
			VariantProperties = "";
			VariantProducts = "";
			ProductConfig = "";
		}

		public QuantityModes QuantityMode;
		[NGObjectMappedProperty("quantitymode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphShopPut)]
		public string QuantityModeVerbose { get { return NG.EnumToString(QuantityMode); } set { QuantityMode = NG.StringToEnum(value, QuantityModes.Number); } }
		/// <summary>
		/// Names of the variant properties, joined with "|".
		/// </summary>
		[NGObjectMappedProperty("variantproperties", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphShopPut)]
		public string VariantProperties { get; set; }
		/// <summary>
		/// ObjectUIDs of the variant products, joined with "|".
		/// </summary>
		[NGObjectMappedProperty("variantproducts", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphShopPut)]
		public string VariantProducts { get; set; }
		/// <summary>
		/// The product options as one unformatted "configs" XML string.
		/// </summary>
		[NGObjectMappedProperty("productconfig", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphShopPut)]
		public string ProductConfig { get; set; }
	}
}
