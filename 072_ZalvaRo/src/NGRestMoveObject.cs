/*
 * Moves an object under a new parent on the server. MoveObject stores the object, target parent
 * and two flags. SaveRequest sends both UIDs, and LoadResponse parses the objectchanges element
 * into a list that is returned. When updateParentUID is set, the first change's parent UID and
 * change date are copied onto the local object so it matches the server.
 */
using System.Collections.Generic;
using System.Xml;

namespace ZalvaRo
{
	public class NGRestMoveObject : NGRestObjectBase
	{

		NGObject objectToMove;
		NGObject parentObject;
		List<NGObjectChange> LoadedObjectChanges;
		bool resolveCollisions;
		bool updateParentUID;

		protected override string GetAction()
		{
			return ActionMoveObject;
		}

		protected override bool SaveRequest()
		{
			AddElement(RequestDocument.DocumentElement, NodeObjectUID, objectToMove.ObjectUID);
			AddElement(RequestDocument.DocumentElement, NodeParentUID, parentObject.ObjectUID);
			// The resolvecollisions element is only sent when true, so false is expressed by its
			// absence.
			if (resolveCollisions)
			{
				AddElement(RequestDocument.DocumentElement, NodeResolveCollisions, resolveCollisions);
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
					// Only the first change is applied to the local object, and an empty list
					// leaves it untouched.
					if (updateParentUID && LoadedObjectChanges.Count > 0)
					{
						objectToMove.ParentUID = LoadedObjectChanges[0].ParentUID;
						objectToMove.ChangeDate = LoadedObjectChanges[0].ChangeDate;
					}
				}
			}
		}

		public List<NGObjectChange> MoveObject(NGObject objectToMove, NGObject parentObject, bool resolveCollisions, bool updateParentUID)
		{
			this.objectToMove = objectToMove;
			this.parentObject = parentObject;
			this.updateParentUID = updateParentUID;
			this.resolveCollisions = resolveCollisions;
			RestCall();
            return LoadedObjectChanges;
		}
	}
}
