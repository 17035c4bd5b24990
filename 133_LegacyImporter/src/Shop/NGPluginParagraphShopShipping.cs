// Written for the legacy importer from its callers (LegacyProjectImporter.CreateShopInfrastructure):
// the shop paragraph plug-in has no folder of its own; only the members the importer uses.
using ZalvaRo;

namespace NGPluginParagraphShopShippingNS
{
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphShopShipping : NGPluginParagraph
	{
		public NGPluginParagraphShopShipping()
		{
			PluginName = "NGPluginParagraphShopShipping";
		}
	}
}
