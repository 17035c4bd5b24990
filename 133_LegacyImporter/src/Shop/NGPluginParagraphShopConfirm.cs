// Written for the legacy importer from its callers (LegacyProjectImporter.CreateShopInfrastructure):
// the shop paragraph plug-in has no folder of its own; only the members the importer uses.
using ZalvaRo;

namespace NGPluginParagraphShopConfirmNS
{
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphShopConfirm : NGPluginParagraph
	{
		public NGPluginParagraphShopConfirm()
		{
			PluginName = "NGPluginParagraphShopConfirm";
		}
	}
}
