/*
 * Loads the child objects of a parent, with options for revision, class filter and which extra
 * data to include. LoadChildObjects stores its arguments in fields, and RestCall has SaveRequest
 * write them as request elements. LoadResponse then turns the reply's objects node into a list.
 * Each object is parsed as X by NGRestLoadObject<X> and returned typed as T, which the X : T
 * constraint allows.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ZalvaRo
{
	public class NGRestLoadChildObjects<T, X> : NGRestObjectBase where T : NGObject, new() where X : T, new()
	{
		List<T> loadedObjects;

		string parentUID;
		string revisionUID;
		string objectClass;
		bool loadProperties;
		bool loadGrants;
		bool loadPermissions;
		bool allowTrashedObjects;

		protected override bool SaveRequest()
		{
			base.SaveRequest();
			NGRest.AddElement(RequestDocument.DocumentElement, NodeParentUID, parentUID);
			// Unlike the other optional values, a null revision is sent as an element carrying the
			// null attribute rather than being left out.
			if (revisionUID == null)
			{
				XmlElement revisionUIDNode = NGRest.AddElement(RequestDocument.DocumentElement, NodeRevisionUID);
				NGRest.AddAttribute(revisionUIDNode, NodeNull, ValueTrue);
			}
			else
			{
				NGRest.AddElement(RequestDocument.DocumentElement, NodeRevisionUID, revisionUID);
			}
			// An empty class sends no class filter. The three load flags are always sent, while
			// allowTrashedObjects appears only when true.
			if (objectClass != String.Empty)
			{
				NGRest.AddElement(RequestDocument.DocumentElement, NodeClass, objectClass);
			}
			NGRest.AddElement(RequestDocument.DocumentElement, NodeLoadProperties, loadProperties);
			NGRest.AddElement(RequestDocument.DocumentElement, NodeLoadGrants, loadGrants);
			NGRest.AddElement(RequestDocument.DocumentElement, NodeLoadPermissions, loadPermissions);
			if (allowTrashedObjects)
			{
				NGRest.AddElement(RequestDocument.DocumentElement, NodeAllowTrashedObjects, allowTrashedObjects);
			}
			return true;
		}

		protected override string GetAction()
		{
			return ActionLoadChildObjects;
		}

		protected override void LoadResponse()
		{
			foreach (XmlElement child in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (child.Name == NodeObjects) loadedObjects = LoadObjectsNode(child);
			}
		}

		internal static List<T> LoadObjectsNode(XmlElement objectChangesNode)
		{
			List<T> result = new List<T>();
			foreach (XmlElement child in objectChangesNode.ChildNodes)
			{
				if (child.Name == NodeObject)
				{
					result.Add(NGRestLoadObject<X>.LoadObjectNode(child));
				}
			}
			return result;
		}

		public List<T> LoadChildObjects(
			string parentUID, 
			string revisionUID, 
			string objectClass, 
			bool loadProperties,
			bool loadGrants,
			bool loadPermissions,
			bool allowTrashedObjects
			)
		{
			this.parentUID = parentUID;
			this.revisionUID = revisionUID;
			this.objectClass = objectClass;
			this.loadProperties = loadProperties;
			this.loadGrants = loadGrants;
			this.loadPermissions = loadPermissions;
			this.allowTrashedObjects = allowTrashedObjects;

			RestCall();

			// loadedObjects is assigned only when the response has an objects node; otherwise the
			// previous value, or null, is returned.
			return loadedObjects;
		}

	}
}
