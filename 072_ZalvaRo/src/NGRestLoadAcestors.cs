/*
 * Loads the ancestor objects of one object as a list of T. LoadAncestors stores the UID, an
 * optional revision and three load flags in fields. It calls RestCall and returns the list that
 * LoadResponse built from the objects element. Each object element is parsed by
 * NGRestLoadObject<T>.LoadObjectNode, so ancestors come back in the same form as a single loaded
 * object.
 */
using System.Xml;
using System.Collections.Generic;


namespace ZalvaRo
{
	#region NGRestLoadAcestors
	public class NGRestLoadAcestors<T> : NGRestObjectBase where T : NGObject, new()
	{
		private List<T> loadedObjects;

		private string objectUID;
		private string revisionUID;
		private bool loadProperties;
		private bool loadGrants;
		private bool loadPermissions;

		#region Rest

		protected override bool SaveRequest()
		{
			// Lets the base class add its own request elements before the ancestor-specific ones.
			base.SaveRequest();
			AddElement(RequestDocument.DocumentElement, NodeObjectUID, objectUID);
			// An empty revision UID sends no revisionuid element; the three load flags are always
			// sent.
			if (revisionUID != string.Empty)
			{
				AddElement(RequestDocument.DocumentElement, NodeRevisionUID, revisionUID);
			}
			AddElement(RequestDocument.DocumentElement, NodeLoadProperties, loadProperties);
			AddElement(RequestDocument.DocumentElement, NodeLoadGrants, loadGrants);
			AddElement(RequestDocument.DocumentElement, NodeLoadPermissions, loadPermissions);
			return true;
		}

		protected override string GetAction()
		{
			return ActionLoadAncestors;
		}

		protected override void LoadResponse()
		{
			foreach (XmlElement ChildNode in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (ChildNode.Name == NodeObjects)
				{
					// With no objects element in the response, loadedObjects is not reassigned, so
					// a new instance returns null.
					loadedObjects = LoadObjectsNode(ChildNode);
				}
			}
		}


		#endregion

		#region LoadObjects

		/// <summary>
		/// Static and internal so other request classes can reuse the same parsing; only children
		/// named object are turned into T, all others are skipped.
		/// </summary>
		internal static List<T> LoadObjectsNode(XmlElement objectChangesNode)
		{
			List<T> loadedObjects = new List<T>();
			foreach (XmlElement ChildNode in objectChangesNode.ChildNodes)
			{
				if (ChildNode.Name == NodeObject)
				{
					loadedObjects.Add(NGRestLoadObject<T>.LoadObjectNode(ChildNode));
				}
			}
			return loadedObjects;
		}

		#endregion

		public List<T> LoadAncestors(
			string objectUID, 
			string revisionUID, 
			bool loadProperties, 
			bool loadGrants, 
			bool loadPermissions)
		{
			this.objectUID = objectUID;
			this.revisionUID = revisionUID;
			this.loadProperties = loadProperties;
			this.loadGrants = loadGrants;
			this.loadPermissions = loadPermissions;

			this.RestCall();
			return loadedObjects;
		}
	}
	#endregion
}
