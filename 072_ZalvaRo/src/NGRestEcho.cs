/*
 * Round-trips a string through the server. The ping text goes out as a request element, and the
 * text of the reply's pong element comes back from GetEcho.
 */
using System.Xml;
using System.Xml.Schema;

namespace ZalvaRo
{
	public class NGRestEcho : NGRest
	{
		private string Ping = "";
		private string Pong = "";

		protected const string ActionEcho = "echo";
		protected const string NodePing = "ping";
		protected const string NodePong = "pong";

		protected override bool SaveRequest()
		{
			NGRest.AddElement(RequestDocument.DocumentElement, NodePing, Ping);
			return true;
		}

		protected override void LoadResponse()
		{
			foreach (XmlElement child in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (child.Name == NodePong)
				{
					// If the response holds several pong elements, the last one wins; with none,
					// the previous Pong value is returned.
					Pong = child.InnerText;
				}
			}
		}

		protected override string GetAction()
		{
			return ActionEcho;
		}

		public string GetEcho(string ping)
		{
			Ping = ping;
			RestCall();
			return Pong;
		}
	}
}
