/*
 * Moves one object to the trash. TrashObject stores the object and a flag. SaveRequest sends the
 * object and revision UIDs after the base elements. LoadResponse parses the objectchanges list
 * that is returned, and when the flag is set it syncs the local object with the first change.
 */
using System.Xml;
using System.Collections.Generic;

namespace ZalvaRo
{
	public class NGRestTrashObject : NGRestObjectBase
	{

		NGObject objectToTrash;
		List<NGObjectChange> LoadedObjectChanges;
		bool updateParentUID;

		protected override string GetAction()
		{
			return ActionTrashObject;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();
			AddElement(RequestDocument.DocumentElement, NodeObjectUID, objectToTrash.ObjectUID);
			AddElement(RequestDocument.DocumentElement, NodeRevisionUID, objectToTrash.RevisionUID);
			return true;
		}

		protected override void LoadResponse()
		{
			foreach (XmlElement ChildNode in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (ChildNode.Name == NodeObjectChanges)
				{
					LoadedObjectChanges = LoadObjectChangesNode(ChildNode);
					// Besides parent UID and change date, trashing also copies owner and owner
					// group, so the local object reflects any ownership change the server applied.
					if (updateParentUID && LoadedObjectChanges.Count > 0)
					{
						objectToTrash.ParentUID = LoadedObjectChanges[0].ParentUID;
						objectToTrash.ChangeDate = LoadedObjectChanges[0].ChangeDate;
						objectToTrash.Owner = LoadedObjectChanges[0].Owner;
						objectToTrash.OwnerGroup = LoadedObjectChanges[0].OwnerGroup;
					}
				}
			}
		}

		public List<NGObjectChange> TrashObject(NGObject objectToTrash, bool updateParentUID)
		{
			this.objectToTrash = objectToTrash;
			this.updateParentUID = updateParentUID;
			RestCall();
			return LoadedObjectChanges;
		}
	}
}
