/*
 * Restores an object from the trash, optionally under a given parent. UnTrashObject stores the
 * object, the optional parent and a flag, then calls RestCall. It returns the parsed objectchanges
 * list; when the flag is set, the first change's parent UID and change date are copied onto the
 * local object.
 */
using System.Xml;
using System.Collections.Generic;

namespace ZalvaRo
{
	public class NGRestUnTrashObject : NGRestObjectBase
	{

		NGObject objectToUnTrash;
		NGObject parentObject;
		List<NGObjectChange> LoadedObjectChanges;
		bool updateParentUID;


		protected override string GetAction()
		{
			return ActionUnTrashObject;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();
			AddElement(RequestDocument.DocumentElement, NodeObjectUID, objectToUnTrash.ObjectUID);
			// A null parent sends no parentuid element instead of failing on
			// parentObject.ObjectUID.
			if (parentObject != null)
			{
				AddElement(RequestDocument.DocumentElement, NodeParentUID, parentObject.ObjectUID);
			}
			return true;
		}

		protected override void LoadResponse()
		{
			foreach (XmlElement ChildNode in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (ChildNode.Name == NodeObjectChanges)
				{
					LoadedObjectChanges = LoadObjectChangesNode(ChildNode);
					// An empty change list leaves the local object unchanged even with the flag
					// set.
					if (updateParentUID && LoadedObjectChanges.Count > 0)
					{
						objectToUnTrash.ParentUID = LoadedObjectChanges[0].ParentUID;
						objectToUnTrash.ChangeDate = LoadedObjectChanges[0].ChangeDate;
					}
				}
			}
		}

		public List<NGObjectChange> UnTrashObject(NGObject objectToUnTrash, NGObject parentObject, bool updateParentUID)
		{
			this.objectToUnTrash = objectToUnTrash;
			this.parentObject = parentObject;
			this.updateParentUID = updateParentUID;
			RestCall();
            return LoadedObjectChanges;
		}
	}
}
