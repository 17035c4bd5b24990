/*
 * Writes metadata values by id and reads no reply. Both WriteMeta overloads fill the metas
 * dictionary, which maps id to value. SaveRequest emits one meta element per entry.
 */
using System.Collections.Generic;

namespace ZalvaRo
{
	public class NGRestWriteMeta : NGRest
	{
		private const string ActionWriteMeta = "writemeta";
		private const string NodeId = "id";
		private const string NodeMeta = "meta";

		private Dictionary<string, string> metas;

		protected override bool SaveRequest()
		{
			foreach (KeyValuePair<string, string> kvp in metas)
			{
				// The layout is the reverse of the read request: the value is the element text and
				// the id is the attribute.
				AddAttribute(AddElement(RequestDocument.DocumentElement,
					NodeMeta,
					kvp.Value),
					NodeId,
					kvp.Key);
			}
			return true;
		}

		protected override void LoadResponse()
		{
			// Keine Antwort
		}

		protected override string GetAction()
		{
			return ActionWriteMeta;
		}

		public void WriteMeta(Dictionary<string, string> metas)
		{
			this.metas = metas;
			this.RestCall();
		}
		public void WriteMeta(string id, string value)
		{
			// A new one-entry dictionary replaces whatever an earlier call stored.
			metas = new Dictionary<string, string>();
			metas.Add(id , value);
			this.RestCall();
		}
	}
}
