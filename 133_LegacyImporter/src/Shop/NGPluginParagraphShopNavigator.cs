// Written for the legacy importer from its callers (LegacyProjectImporter.CreateShopNavigator):
// the shop paragraph plug-in has no folder of its own; only the members the importer uses.
using ZalvaRo;

namespace NGPluginParagraphShopNavigatorNS
{
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphShopNavigator : NGPluginParagraph
	{
		public const string DomainParagraphShopNavigator = "paragraphshopnavigator";

		public NGPluginParagraphShopNavigator()
		{
			PluginName = "NGPluginParagraphShopNavigator";
			CurrentStep = "";
		}

		/// <summary>
		/// The checkout step this navigator marks as active: customer, shippingaddress, shipping,
		/// payment or confirm.
		/// </summary>
		[NGObjectMappedProperty("currentstep", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphShopNavigator)]
		public string CurrentStep { get; set; }
	}
}
