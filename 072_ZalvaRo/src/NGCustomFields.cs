using System.Collections.ObjectModel;
using System.Xml.Linq;

namespace ZalvaRo
{
	/// <summary>
	/// Ordered list of custom field definitions, stored as one "customfields" element. The list
	/// order is the order the fields are shown in.
	/// </summary>
	public class NGCustomFields : ObservableCollection<NGCustomField>
	{
		internal const string NodeCustomFields = "customfields";

		public NGCustomFields()
		{
		}

		/// <summary>
		/// An empty list gives "", which ParseString reads back as an empty list.
		/// </summary>
		public override string ToString()
		{
			if (this.Count == 0)
				return "";
			return this.ToXml().ToString(SaveOptions.DisableFormatting);
		}

		public void ParseString(string value)
		{
			this.Clear();
			if (value != "")
				this.ParseXml(XElement.Parse(value));
		}

		/// <summary>
		/// Only direct children named "customfield" are read; the root element's name is not
		/// checked.
		/// </summary>
		public void ParseXml(XElement root)
		{
			this.Clear();
			foreach (XElement childElement in root.Elements(NGCustomField.NodeCustomField))
			{
				this.Add(new NGCustomField(childElement));
			}
		}

		public XElement ToXml()
		{
			XElement result = new XElement(NodeCustomFields);
			foreach (NGCustomField customField in this)
			{
				result.Add(customField.ToXml());
			}
			return result;
		}

		/// <summary>
		/// Deep copy: each field is cloned with its ObjectUID, so values keyed by the UID still
		/// match in the copy.
		/// </summary>
		public void CloneTo(NGCustomFields other)
		{
			other.Clear();
			foreach (NGCustomField customField in this)
				other.Add(customField.Clone());
		}
	}
}
