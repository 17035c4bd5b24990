/*
 * REST request classes for reading and deleting backup objects, querying a file's server state and
 * listing object UIDs. Each class names its action in GetAction, writes its parameters into
 * RequestDocument in SaveRequest and reads ResponseDocument in LoadResponse. Public methods such
 * as GetObject set the fields those read and then call RestCall. The shared static helpers turn an
 * object element into an NGObject with its properties, file data and grants.
 */
using System.Collections.Generic;
using System.Xml;
using System;

namespace ZalvaRo {
	public class NGRestBackupGetObject : NGRestObjectBase
	{
		NGObject objectToLoad;
		string objectUID;
		string revisionUID;

		protected override string GetAction()
		{
			return ActionBackupGetObject;
		}

		/// <summary>
		/// The base request content comes first, then the object and revision UIDs that GetObject
		/// set.
		/// </summary>
		protected override bool SaveRequest()
		{
			base.SaveRequest();
			NGRest.AddElement(RequestDocument.DocumentElement, NodeObjectUID, objectUID);
			NGRest.AddElement(RequestDocument.DocumentElement, NodeRevisionUID, revisionUID);
			return true;
		}

		protected override void LoadResponse()
		{
			// Fills the NGObject created in GetObject in place from each object child; a response
			// without one leaves it empty.
			foreach (XmlElement childNode in ResponseDocument.DocumentElement.ChildNodes) {
				if (childNode.Name == NodeObject)
					LoadObjectNode(objectToLoad, childNode);
			}
		}

		
		/// <summary>
		/// Writes grants[action][owner] for each grant child. grants must already hold an inner
		/// dictionary for every action that occurs, because the outer indexer throws
		/// KeyNotFoundException on a missing key. A repeated action and owner pair keeps the last
		/// value.
		/// </summary>
		static private void LoadGrantsNode(Dictionary<NGObject.GrantAction, Dictionary<string, NGObject.GrantAccess>> grants, XmlElement grantsNode)
		{
			foreach (XmlElement childNode in grantsNode) {
				if (childNode.Name == NodeGrant)
					grants[StringToGrantAction(childNode.GetAttribute("action"))][childNode.GetAttribute("owner")] = StringToGrantAcccess(childNode.InnerText);
			};
		}

		static public void LoadObjectNode(NGObject objectToLoad, XmlElement objectNode)
		{
				// XmlElement.GetAttribute returns an empty string for an absent attribute, so
				// missing attributes become empty strings, not null.
				objectToLoad.ObjectUID = objectNode.GetAttribute(NodeObjectUID);
				objectToLoad.Owner = objectNode.GetAttribute("owner");
				objectToLoad.OwnerGroup = objectNode.GetAttribute("ownergroup");
				objectToLoad.ParentUID = objectNode.GetAttribute(NodeParentUID);
				objectToLoad.ObjectClass = objectNode.GetAttribute(NodeClass);
				objectToLoad.RevisionUID = objectNode.GetAttribute(NodeRevisionUID);
				objectToLoad.ChangeUID = objectNode.GetAttribute(NodeChangeUID);
				objectToLoad.ChangeDate = NG.StringToDateTime(objectNode.GetAttribute(NodeChangeDate));
				objectToLoad.CreationDate = NG.StringToDateTime(objectNode.GetAttribute(NodeCreationDate));

				foreach (XmlElement childNode in objectNode.ChildNodes) {
					// Properties are replaced as a whole list, while grants are merged into the
					// object's existing Grants.
					if (childNode.Name == NodeProperties)
						objectToLoad.Properties = LoadPropertiesNode(childNode);
					if (childNode.Name == NodeGrants)
						LoadGrantsNode(objectToLoad.Grants, childNode);
				}
		}

		internal static NGObject LoadObjectNode(XmlElement objectNode)
		{
			// Marks the new object's load state as Normal before filling it.
			NGObject objectToLoad = new NGObject { LoadState = NGObject.LoadStates.Normal };
			LoadObjectNode(objectToLoad, objectNode);
			return objectToLoad;
		}

		private static List<NGProperty> LoadPropertiesNode(XmlElement propertiesNode)
		{
			List<NGProperty> result = new List<NGProperty>();
			foreach (XmlElement property in propertiesNode.ChildNodes) {
				result.Add(LoadPropertyNode(property));
			}
			return result;
		}

		private static NGProperty LoadPropertyNode(XmlElement propertyNode)
		{

			// The element name gives the property type, so every child of the properties element
			// is read as a property, whatever its name.
			NGProperty property = new NGProperty(StringToPropertyType(propertyNode.Name), propertyNode.GetAttribute(NodeName), propertyNode.InnerText, 
				propertyNode.GetAttribute(NodeLang), propertyNode.GetAttribute(NodeDomain), propertyNode.GetAttribute(NodeIndex), NG.StringToBool(propertyNode.GetAttribute(NodeUnique)), false);
			// File properties also get NGFileData built from the same element: the inner text is
			// the filename, and size, path and server state come from attributes.
			if (property.Type == NGProperty.PropertyTypes.TypeFile) {
				property.FileData = new NGFileData();
				property.FileData.Filename = propertyNode.InnerText;
				property.FileData.SizeServer = NG.StringToInt(propertyNode.GetAttribute(NodeSize));
				property.FileData.Path = propertyNode.GetAttribute(NodePath);
				property.FileData.StateServer = StringToFileState(propertyNode.GetAttribute(NodeState));
			};

			return property;
		}


		public NGObject GetObject(string objectUID, string revisionUID)
		{
			objectToLoad = new NGObject();
			this.objectUID = objectUID;
			this.revisionUID = revisionUID;
			RestCall();
			return objectToLoad;
		}
	}

	// ----------------------------------

	public class NGRestBackupGetFileState : NGRestObjectBase
	{
		protected const string ActionBackupGetFileState = "backupgetfilestate";

		NGFileData FileData;

		protected override string GetAction()
		{
			return ActionBackupGetFileState;
		}

		private string ObjectUID;

		/// <summary>
		/// Writes only the object UID and filename that GetFileState set.
		/// </summary>
		protected override bool SaveRequest()
		{
			NGRest.AddElement(RequestDocument.DocumentElement, NodeObjectUID, ObjectUID);
			NGRest.AddElement(RequestDocument.DocumentElement, NodeFilename, FileData.Filename);
			return true;
		}

		protected override void LoadResponse()
		{
			// State, size and path go into the NGFileData created in GetFileState; absent children
			// leave those fields unset.
			foreach (XmlElement childNode in ResponseDocument.DocumentElement.ChildNodes) {
				if (childNode.Name == NodeState)
					FileData.StateServer = StringToFileState(childNode.InnerText);
				if (childNode.Name == NodeSize)
					FileData.SizeServer = NG.StringToInt(childNode.InnerText);
				if (childNode.Name == NodePath)
					FileData.Path = childNode.InnerText;
			}
		}

		public NGFileData GetFileState(string objectUID, string filename)
		{
			ObjectUID = objectUID;
			FileData = new NGFileData ();
			FileData.Filename = filename;
			RestCall();
			return FileData;
		}
	}
	public class NGRestBackupDeleteObject : NGRestObjectBase
	{
		private string ObjectUID;
		private string RevisionUID;

		protected override string GetAction()
		{
			return ActionBackupDeleteObject;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();
			NGRest.AddElement(RequestDocument.DocumentElement, NodeObjectUID, ObjectUID);
			NGRest.AddElement(RequestDocument.DocumentElement, NodeRevisionUID, RevisionUID);
			return true;
		}

		public void DeleteObject(string objectUID, string revisionUID)
		{
			ObjectUID = objectUID;
			RevisionUID = revisionUID;
			RestCall();
		}

		protected override void LoadResponse()
		{
		}
	}

	public class NGRestGetUIDs : NGRestObjectBase
	{
		const string ActionGetUIDs = "getuids";

		const string NodeOffset = "offset";
		const string NodeLimit = "limit";
		const string NodeObjectUIDs = "objectuids";

		int Limit = 100;
		int Offset;
		string lastUID = "";

		protected override bool SaveRequest()
		{
			NGRest.AddElement(RequestDocument.DocumentElement, NodeOffset, Offset);
			NGRest.AddElement(RequestDocument.DocumentElement, NodeLimit, Limit);
			return true;
		}

		Dictionary<string, NGObjectUID> result;

		protected override void LoadResponse()
		{
			// A new dictionary is made for each response, so result holds only the latest page.
			result = new Dictionary<string, NGObjectUID>();
			lastUID = "";
			foreach (XmlElement childNode in ResponseDocument.DocumentElement.ChildNodes) {
				if (childNode.Name == NodeObjectUIDs) {
					foreach (XmlElement objectChildNode in childNode.ChildNodes) {
						if (objectChildNode.Name == NodeObject) {

							// An absent revision attribute becomes an empty string. The dictionary
							// key is this entry's ToString(), so entries with equal keys within
							// one page collapse to the last one.
							NGObjectUID objectUID = new NGObjectUID {
								ObjectUID = objectChildNode.GetAttribute(NodeObjectUID),
								ChangeUID = objectChildNode.GetAttribute(NodeChangeUID),
								RevisionUID = objectChildNode.HasAttribute(NodeRevisionUID) ? objectChildNode.GetAttribute(NodeRevisionUID) : ""
							};
							result[objectUID.ToString()] = objectUID;
							// Ends as the UID of the last object element in the response, or empty
							// if there is none.
							lastUID = objectUID.ObjectUID;
						};
					};
				};
			};
		}

		protected override string GetAction()
		{
			return ActionGetUIDs;
		}

		/// <summary>
		/// Leaves Offset and Limit as they are, calls RestCall once and returns result.
		/// </summary>
		public Dictionary<string, NGObjectUID> GetUIDs(string minValue, int limit)
		{
			RestCall();
			return result;
		}

		/// <summary>
		/// Pages in steps of 100 until a page adds no new key. Example: if the server returns 250
		/// UIDs in pages of at most 100, offsets 0, 100 and 200 add 100, 100 and 50, and offset 300
		/// adds none. The loop then stops after four calls with 250 entries. A page made only of
		/// keys already seen also ends the loop.
		/// </summary>
		public Dictionary<string, NGObjectUID> GetUIDs()
		{
			Dictionary<string, NGObjectUID> allResults = new Dictionary<string, NGObjectUID>();
			Offset = 0;
			Limit = 100;
			bool bIsMore = true;
			while (bIsMore) {
				bIsMore = false;
				RestCall();
				foreach (var uiditem in result) {
					if (!allResults.ContainsKey(uiditem.Key)) {
						allResults[uiditem.Key] = uiditem.Value;
						bIsMore = true;
					}
				}
				Offset += 100;
			}
			return allResults;
		}

	}
}
