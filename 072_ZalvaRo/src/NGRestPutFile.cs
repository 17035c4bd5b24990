/*
 * Uploads a local file to a remote object in one or more REST calls. The upload is skipped when
 * the server reports the file complete, and resumes from the server's stored size when the server
 * reports it partial. PutFile sets the instance fields and calls RestCall once per segment.
 * SaveRequest turns those fields and the current stage into request elements, and LoadResponse
 * stores the returned file UID. The stage moves from start through resume to end, so one instance
 * must not run two uploads at once.
 */
using System.IO;
using System.Xml;

namespace ZalvaRo
{
  public class NGRestPutFile : NGRestObjectBase
  {

    public enum Stages { Start = 1, Resume = 2, End = 3 };
    protected const string ActionPutFile = "putfile";

    protected const string FieldPutFile = "putfile";

    protected const string ValueStart = "start";
    protected const string ValueResume = "resume";
    protected const string ValueEnd = "end";
    private const int BufferSize = 64000;

    private string RemoteFilename;
    private string MimeType;
    private string FileUID;
    private string ObjectUID;
    private string RevisionUID;

    private Stages stage;

    /// <summary>
    /// Any value outside the three defined stages, such as a cast integer, is sent as "start".
    /// </summary>
    private string stageToValue(Stages stage)
    {
      switch (stage)
      {
        case Stages.Start:
          return ValueStart;
        case Stages.Resume:
          return ValueResume;
        case Stages.End:
          return ValueEnd;
        default:
          return ValueStart;
      }
    }

    protected override string GetAction()
    {
      return ActionPutFile;
    }

    protected override bool SaveRequest()
    {
      RequestRemoteFileName = RemoteFilename;
      RequestFileMimeType = MimeType;
      RequestFileFieldName = FieldPutFile;
      NGRest.AddElement(RequestDocument.DocumentElement, NodeObjectUID, ObjectUID);
      // An empty revision UID leaves the revision element out of the request.
      if (RevisionUID != string.Empty)
      {
        NGRest.AddElement(RequestDocument.DocumentElement, NodeRevisionUID, RevisionUID);
      }
      NGRest.AddElement(RequestDocument.DocumentElement, NodeStage, stageToValue(stage));
      return true;
    }

    protected override void LoadResponse()
    {
      foreach (XmlElement child in ResponseDocument.DocumentElement.ChildNodes)
      {
        if (child.Name == NodeFileUid)
        {
          FileUID = child.InnerText;
        }
      }
    }

    public void PutFile(string objectUID, string revisionUID, string localFilename, string remoteFilename, string mimetype, bool forceUpload)
    {
      Stream stream = null;

      try
      {
        RemoteFilename = remoteFilename;
        MimeType = mimetype;
        ObjectUID = objectUID;
        RevisionUID = revisionUID;
        stage = Stages.Start;
        RequestCanceled = false;
        NGFileData fileData;
        if (!forceUpload)
        {
          NGRestGetFileState restGetFileState = new NGRestGetFileState();
          restGetFileState.Session = Session;
          fileData = restGetFileState.GetFileState(objectUID, remoteFilename);

          if (fileData.StateServer == NGFileData.States.Complete)
          {
            return;
          }
        }
        else
        {
          fileData = new NGFileData();
        }
        // The local copy in stream lets the finally block dispose the file on every exit,
        // including the early return after a cancelled call.
        stream = RequestStream = new FileStream(localFilename, FileMode.Open, FileAccess.Read);
        if (fileData.StateServer == NGFileData.States.Partial)
        {
          RequestStream.Seek(fileData.SizeServer, SeekOrigin.Begin);
          stage = Stages.Resume;
        }
        // The loop needs the position of RequestStream to advance between calls, and nothing in
        // this method moves it. An empty file sends no request at all, and neither does a partial
        // upload whose server size already equals the local length.
        while (RequestStream.Position < RequestStream.Length)
        {
          // With a 250-byte file and a segment limit of 100, the first call goes as start and the
          // next as resume. Once 100 or fewer bytes remain, the stage becomes end. A file that
          // fits in one segment is sent straight as end and never as start.
          if (RequestStream.Length - RequestStream.Position <= RequestFileMaxSegmentSize)
          {
            stage = Stages.End;
          }
          RestCall();
          if (RequestCanceled)
          {
            return;
          }
          if (stage == Stages.Start)
          {
            stage = Stages.Resume;
          }
        }
      }
      finally
      {
        if (stream != null)
        {
          stream.Dispose();
        }
      }
    }
  }
}
