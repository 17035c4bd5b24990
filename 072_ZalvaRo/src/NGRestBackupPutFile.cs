/*
 * Uploads a local file for a backup object in segments, resuming where the server's copy stops.
 * PutFile asks NGRestBackupGetFileState on the same session for the server's state, opens the file
 * as RequestStream and calls RestCall until the stream reaches its end. The stage field is kept
 * across calls and tells the server in each request whether the file starts, continues or ends;
 * SaveRequest writes it with the object UID.
 */
using System.IO;
namespace ZalvaRo
{
    public class NGRestBackupPutFile : NGRestObjectBase
    {
        public enum Stages { Start = 1, Resume = 2, End = 3 }
        protected const string ActionBackupPutFile = "backupputfile";
        private const int BufferSize = 64000;

        protected const string FieldPutFile = "putfile";

        protected const string ValueStart = "start";
        protected const string ValueResume = "resume";
        protected const string ValueEnd = "end";

        private string RemoteFilename;
        private string MimeType;
        private string FileUID;
        private string ObjectUID;
        private Stages stage;
        /// <summary>
        /// Any value outside the enum, such as 0 from default(Stages), falls back to start.
        /// </summary>
        private string stageToValue(Stages stage)
        {
            switch (stage)
            {
                case Stages.Start: return ValueStart;
                case Stages.Resume: return ValueResume;
                case Stages.End: return ValueEnd;
            }

            return ValueStart;
        }

        protected override string GetAction()
        {
            return ActionBackupPutFile;
        }
        protected override bool SaveRequest()
        {
            RequestRemoteFileName = RemoteFilename;
            RequestFileMimeType = MimeType;
            RequestFileFieldName = FieldPutFile;
            NGRest.AddElement(RequestDocument.DocumentElement, NodeObjectUID, ObjectUID);
            NGRest.AddElement(RequestDocument.DocumentElement, NodeStage, stageToValue(stage));

            return true;
        }

        protected override void LoadResponse()
        {
            foreach (System.Xml.XmlElement resultNode in ResponseDocument.DocumentElement.ChildNodes)
            {
                if (resultNode.Name == NodeFileUid) FileUID = resultNode.InnerText;
            }
        }

        public void PutFile(string objectUID, string localFilename, string remoteFilename, string mimetype)
        {
            RemoteFilename = remoteFilename;
            MimeType = mimetype;
            ObjectUID = objectUID;
            stage = Stages.Start;
            RequestCanceled = false;
            NGRestBackupGetFileState backupGetFileState = new NGRestBackupGetFileState();
            backupGetFileState.Session = Session;

            NGFileData requestPutFile = backupGetFileState.GetFileState(objectUID, remoteFilename);
            // A complete server copy needs no upload, so the local file is never opened.
            if (requestPutFile.StateServer == NGFileData.States.Complete) return;

            using (RequestStream = new FileStream(localFilename, FileMode.Open, FileAccess.Read))
            {
                // A partial copy resumes at the server's size: 4096 bytes already stored means
                // reading restarts at byte 4096 with stage resume.
                if (requestPutFile.StateServer == NGFileData.States.Partial)
                {
                    RequestStream.Seek(requestPutFile.SizeServer, SeekOrigin.Begin);
                    stage = Stages.Resume;
                }

                // The loop ends only when the position reaches the length, so each RestCall must
                // read from RequestStream; an empty local file sends no request at all.
                while (RequestStream.Position < RequestStream.Length)
                {
                    // A file that fits in one segment is sent in a single call with stage end,
                    // never start.
                    if (RequestStream.Length - RequestStream.Position <= RequestFileMaxSegmentSize)
                    {
                        stage = Stages.End;
                    }

                    RestCall();
                    if (RequestCanceled) return;

                    // Every later segment goes as resume.
                    if (stage == Stages.Start) stage = Stages.Resume;
                }
            }
        }

        public NGRestBackupPutFile()
        {
        }
    }
}
