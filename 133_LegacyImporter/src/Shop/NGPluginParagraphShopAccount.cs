// Written for the legacy importer from its callers (LegacyProjectImporter.CreateShopInfrastructure):
// the shop paragraph plug-in has no folder of its own; only the members the importer uses.
using ZalvaRo;

namespace NGPluginParagraphShopAccountNS
{
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphShopAccount : NGPluginParagraph
	{
		public NGPluginParagraphShopAccount()
		{
			PluginName = "NGPluginParagraphShopAccount";
		}
	}
}
