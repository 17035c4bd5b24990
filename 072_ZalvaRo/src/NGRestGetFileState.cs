/*
 * Queries the server state of one named file attached to an object. GetFileState creates a fresh
 * NGFileData holding the filename and sends it with the object UID. It then returns the same
 * instance after LoadResponse has copied the state, size and path into it.
 */
using System.Xml;
using System.IO;

namespace ZalvaRo
{
	public class NGRestGetFileState : NGRestObjectBase
	{
		protected const string ActionGetFileState = "getfilestate";
		private const int BufferSize = 512000;

		private string ObjectUID;
		private NGFileData FileData;

		#region Rest

		protected override string GetAction()
		{
			return ActionGetFileState;
		}

		protected override bool SaveRequest()
		{
			AddElement(RequestDocument.DocumentElement, NodeObjectUID, ObjectUID);
			AddElement(RequestDocument.DocumentElement, NodeFilename, FileData.Filename);
			return true;
		}

		protected override void LoadResponse()
		{
			// Values missing from the response leave the matching NGFileData member at its
			// default.
			foreach (XmlElement ChildNode in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (ChildNode.Name == NodeState)
				{
					FileData.StateServer = StringToFileState(ChildNode.InnerText);
				}
				if (ChildNode.Name == NodeSize)
				{
					FileData.SizeServer = NG.StringToInt(ChildNode.InnerText);
				}
				if (ChildNode.Name == NodePath)
				{
					FileData.Path = ChildNode.InnerText;
				}
			}
		}

		public NGFileData GetFileState(string objectUID, string filename)
		{
			ObjectUID = objectUID;
			// A new instance on each call keeps results from earlier calls out of the returned
			// object.
			FileData = new NGFileData();
			FileData.Filename = filename;
			RestCall();
			return FileData;
		}
		#endregion
	}
}
