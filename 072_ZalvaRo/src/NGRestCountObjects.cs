/*
 * Asks the service how many objects exist, optionally restricted to one class. CountObjects stores
 * the class name in a field that SaveRequest reads, calls RestCall, then returns the number that
 * LoadResponse parsed from the count element.
 */
using System.Xml;

namespace ZalvaRo
{
	public class NGRestCountObjects : NGRest
	{
		protected const string ActionCountObjects = "countobjects";
		protected const string NodeClass = "class";
		protected const string NodeCount = "count";


		private int Count;
		private string ObjectClass = "";


		protected override bool SaveRequest()
		{
			// An empty class name sends no class element, so the request names no class at all.
			if (ObjectClass != "")
			{
				AddElement(RequestDocument.DocumentElement, NodeClass, ObjectClass);
			}
			return true;
		}

		protected override void LoadResponse()
		{
			foreach (XmlElement ChildNode in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (ChildNode.Name == NodeCount)
				{
					// If several count elements arrive, the last one wins.
					Count = NG.StringToInt(ChildNode.InnerText);
				}
			}
		}

		protected override string GetAction()
		{
			return ActionCountObjects;
		}

		public int CountObjects(string objectClass)
		{
			ObjectClass = objectClass;
			RestCall();
			return Count;
		}

	}

}
