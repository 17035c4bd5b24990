using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Linq;

namespace ZalvaRo
{
	/// <summary>
	/// Attachments of a shop mail, as one "attachments" element holding an "attachment" per entry.
	/// The string form (LINQ to XML) is used for stored settings and copies, the DOM form inside
	/// REST mail documents.
	/// </summary>
	public class NGAttachments : ObservableCollection<NGAttachment>
	{
		internal const string NodeAttachments = "attachments";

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

		public void ParseXml(XElement root)
		{
			this.Clear();
			foreach (XElement childElement in root.Elements(NGAttachment.NodeAttachment))
			{
				this.Add(new NGAttachment(childElement));
			}
		}

		public XElement ToXml()
		{
			XElement result = new XElement(NodeAttachments);
			foreach (NGAttachment attachment in this)
			{
				result.Add(attachment.toXml());
			}
			return result;
		}

		/// <summary>
		/// Adds an "attachments" element to parentNode, even for an empty list.
		/// </summary>
		public void ToDomXml(XmlElement parentNode)
		{
			XmlElement nodeAttachments = NGRest.AddElement(parentNode, NodeAttachments);
			foreach (NGAttachment attachment in this)
			{
				attachment.ToDomXml(nodeAttachments);
			}
		}

		/// <summary>
		/// Reads the children of an "attachments" element; other child elements are skipped.
		/// </summary>
		public void ParseDomXml(XmlElement nodeAttachments)
		{
			this.Clear();
			foreach (XmlNode child in nodeAttachments.ChildNodes)
			{
				XmlElement childElement = child as XmlElement;
				if (childElement != null && childElement.Name == NGAttachment.NodeAttachment)
				{
					this.Add(new NGAttachment(childElement));
				}
			}
		}
	}
}
