/*
 * Reads metadata values by id, each with a fallback default. Both ReadMeta overloads fill the ids
 * dictionary, which maps id to default value. SaveRequest writes one id element per entry carrying
 * its default as an attribute. LoadResponse builds a new result dictionary from the meta elements,
 * keyed by their id attribute.
 */
using System.Collections.Generic;
using System.Xml;


namespace ZalvaRo
{
	public class NGRestReadMeta : NGRest
	{
		private const string ActionReadMeta = "readmeta";
		private const string NodeId = "id";
		private const string NodeMeta = "meta";
		private const string NodeDefault = "default";

		private Dictionary<string, string> ids;
		private Dictionary<string, string> result;

		protected override bool SaveRequest()
		{
			foreach (KeyValuePair<string, string> kvp in ids)
			{
				AddAttribute(AddElement(RequestDocument.DocumentElement,
					NodeId,
					kvp.Key),
					NodeDefault,
					kvp.Value);
			}
			return true;
		}

		protected override void LoadResponse()
		{
			// Recreated on every response, so ids from earlier calls do not linger.
			result = new Dictionary<string, string>();
			foreach (XmlElement ChildNode in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (ChildNode.Name == NodeMeta)
				{
					// Dictionary.Add throws ArgumentException if the response repeats an id.
					result.Add(ChildNode.GetAttribute(NodeId), ChildNode.InnerText);
				}
			}
		}

		protected override string GetAction()
		{
			return ActionReadMeta;
		}

		public Dictionary<string, string> ReadMeta(Dictionary<string, string> ids)
		{
			this.ids = ids;
			RestCall();
			return result;
		}

		public string ReadMeta(string id, string defaultValue)
		{
			ids = new Dictionary<string, string>();
			ids.Add(id, defaultValue);
			RestCall();
			// The indexer throws KeyNotFoundException if the response has no meta element for this
			// id.
			return result[id];
		}
	}
}
