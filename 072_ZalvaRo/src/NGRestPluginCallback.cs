/*
 * Invokes a named method of a server-side plugin class and returns its text result. PluginCallback
 * stores superclass, class, method and parameter in fields, which SaveRequest writes as four
 * elements in that order. It calls RestCall and returns what LoadResponse took from the result
 * element.
 */
using System.Xml;

namespace ZalvaRo
{
	public class NGRestPluginCallback : NGRest
	{

		private string pluginClass = "";
		private string superClass = "";
		private string method = "";
		private string param = "";
		/// <summary>
		/// Starts empty, so a response without a result element yields "" on the first call and the
		/// previous result on later calls.
		/// </summary>
		private string result = "";


		private const string ActionPluginCallback = "plugincallback";
		private const string NodeSuperClass = "superclass";
		private const string NodeClass = "class";
		private const string NodeMethod = "method";
		private const string NodeParam = "param";
		private const string NodeResult = "result";

		protected override bool SaveRequest()
		{
			AddElement(RequestDocument.DocumentElement, NodeSuperClass, superClass);
			AddElement(RequestDocument.DocumentElement, NodeClass, pluginClass);
			AddElement(RequestDocument.DocumentElement, NodeMethod, method);
			// The parameter goes as a single string; any structure inside it is up to the caller
			// and the plugin.
			AddElement(RequestDocument.DocumentElement, NodeParam, param);
			return true;
		}

		protected override void LoadResponse()
		{
			foreach (XmlElement ChildNode in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (ChildNode.Name == NodeResult)
				{
					result = ChildNode.InnerText;
				}
			}
		}

		protected override string GetAction()
		{
			return ActionPluginCallback;
		}

		public string PluginCallback(string superClass, string pluginClass, string method, string param)
		{
			this.superClass = superClass;
			this.pluginClass = pluginClass;
			this.method = method;
			this.param = param;
			RestCall();
			return result;
		}



	}
}
