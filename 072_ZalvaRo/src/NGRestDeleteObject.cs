/*
 * Sends a delete request for one object, optionally limited to a revision, and returns the object
 * changes listed in the response.
 */
using System.Collections.Generic;
using System.Xml;

namespace ZalvaRo
{
	public class NGRestDeleteObject : NGRestObjectBase
	{
		string ObjectUID;
		string RevisionUID;
		List<NGObjectChange> LoadedObjectChanges;

		protected override string GetAction()
		{
			return ActionDeleteObject;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();
			NGRest.AddElement(RequestDocument.DocumentElement, NodeObjectUID, this.ObjectUID);
			// A null revision leaves the revision element out entirely.
			if (RevisionUID != null)
			{
				NGRest.AddElement(RequestDocument.DocumentElement, NodeRevisionUID, RevisionUID);
			}
			return true;
		}

		protected override void LoadResponse()
		{
			foreach (XmlElement child in this.ResponseDocument.DocumentElement.ChildNodes)
			{
				if (child.Name == NodeObjectChanges) LoadedObjectChanges = LoadObjectChangesNode(child);
			}
		}

		public List<NGObjectChange> DeleteObject(string objectUID, string revisionUID)
		{
			this.ObjectUID = objectUID;
			this.RevisionUID = revisionUID;

			RestCall();

			// The field is not cleared before the call. A response without an object-changes node
			// therefore returns the list from an earlier call on this instance, or null.
			return LoadedObjectChanges;
		}
	}
}
