/*
 * Declares an item contract: serialize to an XElement and populate from one.
 */
using System.Xml.Linq;

namespace NGPluginParagraphOneOfThreeNS
{
	public interface IOneOfThreeItem
	{
		XElement ToXml();
		void ParseXml(XElement node);
	}
}
