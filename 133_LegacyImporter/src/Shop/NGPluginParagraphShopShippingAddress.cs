// Written for the legacy importer from its callers (LegacyProjectImporter.CreateShopInfrastructure):
// the shop paragraph plug-in has no folder of its own; only the members the importer uses.
using ZalvaRo;

namespace NGPluginParagraphShopShippingAddressNS
{
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphShopShippingAddress : NGPluginParagraph
	{
		public NGPluginParagraphShopShippingAddress()
		{
			PluginName = "NGPluginParagraphShopShippingAddress";
		}
	}
}
