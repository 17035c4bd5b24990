/*
 * Writes one named product property as a property element. A null Value writes a delete attribute
 * and no content; any other value becomes the element text.
 */
using System.Xml;

namespace ZalvaRo
{
	public class NGProductProperty
	{
		public string Name { get; set; }
		public string Value { get; set; }
		public const string NodeName = "name";
		public const string NodeValue = "value";
		public const string NodeDelete = "delete";
		public const string NodeProperty = "property";

		public NGProductProperty()
		{
			Name = "";
			Value = "";
		}
		public NGProductProperty(string name, string value)
		{
			Name = name;
			Value = value;
		}

		public void ToXml(XmlElement nodeRoot)
		{
			// Only null selects deletion, so an empty string is written as an update to an empty
			// value.
			if (Value == null)
			{
				// Delete NG property
				var nodeProperty = NGRest.AddElement(nodeRoot, NodeProperty);
				NGRest.AddAttribute(nodeProperty, NodeName, Name);
				// The name attribute is still written, so the receiver knows which property to
				// delete.
				NGRest.AddAttribute(nodeProperty, NodeDelete, true);
			}
			else
			{
				// Update NG property
				var nodeProperty = NGRest.AddElement(nodeRoot, NodeProperty, Value);
				NGRest.AddAttribute(nodeProperty, NodeName, Name);
			}
		}
	}
}
