/*
 * Collects property changes for one product and writes them as a product element. The element
 * carries the object UID attribute and gets one child per property, written by that property in
 * list order.
 */
using System.Collections.Generic;
using System.Xml;

namespace ZalvaRo
{
	public class NGProductPatch
	{
		private const string NodeObjectUID = "object_uid";
		private const string NodeProduct = "product";

		public string ObjectUID { get; set; }
		public string ParentUID { get; set; }
		/// <summary>
		/// The list is created once and cannot be replaced, so callers add their changes to this
		/// same instance.
		/// </summary>
		public List<NGProductProperty> Properties { get; } = new List<NGProductProperty>();

		public NGProductPatch()
		{
			ObjectUID = "";
			ParentUID = "";
		}
		public NGProductPatch(string objectUID, string parentUID)
		{
			ObjectUID = objectUID;
			ParentUID = parentUID;
		}

		public void ToXml(XmlElement nodeRoot)
		{
			var nodeProduct = NGRest.AddElement(nodeRoot, NodeProduct);
			NGRest.AddAttribute(nodeProduct, NodeObjectUID, ObjectUID);
			foreach (var property in Properties)
			{
				property.ToXml(nodeProduct);
			}
		}
	}
}
