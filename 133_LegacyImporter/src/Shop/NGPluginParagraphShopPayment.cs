// Written for the legacy importer from its callers (LegacyProjectImporter.CreateShopInfrastructure):
// the shop paragraph plug-in has no folder of its own; only the members the importer uses.
using ZalvaRo;

namespace NGPluginParagraphShopPaymentNS
{
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphShopPayment : NGPluginParagraph
	{
		public NGPluginParagraphShopPayment()
		{
			PluginName = "NGPluginParagraphShopPayment";
		}
	}
}
