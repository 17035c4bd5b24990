/*
 * Controller for paragraph streams, built on the generic item-list controller. It chains
 * asynchronous queued operations through continuation callbacks: each step starts the next one
 * only in its success callback, so work proceeds one item at a time. It creates missing streams in
 * a list, loads a stream's paragraphs (optionally with each paragraph's plugin), clones a stream
 * and its paragraphs into a revision, and copies paragraphs between streams while remapping the
 * manual sort. State between steps travels in parameter objects or captured queues and lists. An
 * error goes to the caller's error callback and ends the chain.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;


namespace ZalvaRo
{

  public class NGParagraphStreamController : NGItemListController<NGParagraphStream>
  {
    public NGParagraphStreamController(NGSession session)
      : base(session)
    {

    }

    /// <summary>
    /// Added paragraph streams need no follow-up here.
    /// </summary>
    protected override void HandleAddedObject(NGParagraphStream addObject)
    {
      // Do nothing
    }



    /// <summary>
    /// Copies the list into a new queue, so the caller's list is not consumed. The queue, target
    /// list, callbacks and original result travel together in one parameter object across the
    /// asynchronous saves. On completion, success receives originalResult rather than any save
    /// result.
    /// </summary>
    public void QueueCreateParagraphStreams(List<ParagraphStreamCreateParameters> streamsToCreate, NGItemList<NGParagraphStream> itemList, NGQueuedTask.SuccessDelegateWithParameters<NGObjectChange> success, NGQueuedTask.ErrorDelegateWithParameters error, Object callParameter, NGObjectChange originalResult)
    {
      CreateParagraphStreamsParameters parameters = new CreateParagraphStreamsParameters(new Queue<ParagraphStreamCreateParameters>(streamsToCreate), itemList,success, error, callParameter, originalResult);
      CreateNextParagraphStream(parameters);
    }


    /// <summary>
    /// One step of the create loop. If no remaining name is missing from the list, success gets the
    /// original result and call parameter. Otherwise a new stream is built under the list's parent
    /// and parent revision and saved. The save handlers below continue the loop.
    /// </summary>
    private void CreateNextParagraphStream(CreateParagraphStreamsParameters parameters)
    {
      ParagraphStreamCreateParameters nextParagraphStreamToCreate = GetNextParagaphStreamToCreate(parameters);
      if (nextParagraphStreamToCreate == null)
      {
        if (parameters.Success != null)
          parameters.Success(parameters.OriginalResult , parameters.CallParameter);

      } 
      else 
      {
        // CreatedStream is replaced on every step, so the success handler must add it to the list
        // before the next step runs.
        parameters.CreatedStream = new NGParagraphStream();
        parameters.CreatedStream.ParentUID = parameters.ItemList.ParentUID;
        parameters.CreatedStream.RevisionUID = parameters.ItemList.ParentRevisionUID;
        parameters.CreatedStream.Name = nextParagraphStreamToCreate.Name;
        parameters.CreatedStream.Caption = nextParagraphStreamToCreate.Caption;

        QueueSave(parameters.CreatedStream, true, false, false, HandleSaveSuccessForCreateParagraphStreams, HandleSaveErrorForCreateParagraphStreams, parameters);
      }
    }

    private void HandleSaveSuccessForCreateParagraphStreams(NGObjectChange result, object parameter)
    {
      CreateParagraphStreamsParameters parameters = (CreateParagraphStreamsParameters)parameter;

      // Adding the stream before recursing lets FindItemByName in the next step see it. Example: a
      // queue of A, B, A against an empty list creates A and B only.
      parameters.ItemList.Items.Add(parameters.CreatedStream);
      CreateNextParagraphStream(parameters);
    }

    private void HandleSaveErrorForCreateParagraphStreams(Exception error, object parameter)
    {
      // An error ends the chain. Streams already created stay in the list, and the rest of the
      // queue is not processed.
      CreateParagraphStreamsParameters parameters = (CreateParagraphStreamsParameters)parameter;

      if (parameters.Error != null)
        parameters.Error(error, parameters.CallParameter);

    }

    /// <summary>
    /// Dequeues until it finds a name not present in the item list. Names already present are
    /// discarded for good. Returns null when the queue runs out.
    /// </summary>
    private static ParagraphStreamCreateParameters GetNextParagaphStreamToCreate(CreateParagraphStreamsParameters parameters)
    {
      ParagraphStreamCreateParameters result = null;
      while (parameters.ParagraphStreamsToCreate.Count > 0)
      {
        ParagraphStreamCreateParameters parametersToCheck = parameters.ParagraphStreamsToCreate.Dequeue();
        if (parameters.ItemList.FindItemByName(parametersToCheck.Name) == null)
        {
          result = parametersToCheck;
          break;
        }
      }

      return result;
    }


    #region QueueLoad 'XX'

    /// <summary>
    /// Tries the cache first. On a miss, the page controller loads the ancestors of objectUID, and
    /// those ancestors are passed to the QueueLoadAncestorsAndItem overload that takes them.
    /// </summary>
    public override void QueueLoadAncestorsAndItem(string objectUID, NGQueuedTask.SuccessDelegate<NGItemListController<NGParagraphStream>.LoadAncestorsAndItemResult> success, NGQueuedTask.ErrorDelegate error)
    {
      NGItemListController<NGParagraphStream>.LoadAncestorsAndItemResult result = LoadCachedAncestorAndItem(objectUID);

      if (result == null)
      {
        session.PageController.QueueLoadAncestorsAndItem(objectUID,
          r => { QueueLoadAncestorsAndItem((r).Ancestors, success, error); }, error);
      } 
      else 
      {
        if (success!=null)
          success(result);
      }
    }

    /// <summary>
    /// Scans every loaded list for the stream, then asks the page controller for the cached
    /// ancestors of its parent page. Returns null if the stream is not cached or no matching
    /// stream's page is cached.
    /// </summary>
    protected internal override NGItemListController<NGParagraphStream>.LoadAncestorsAndItemResult LoadCachedAncestorAndItem( string objectUID)
    {
      foreach (NGItemList<NGParagraphStream> itemList in itemLists.Values)
        foreach (NGParagraphStream item in itemList.Items)
          if (item.ObjectUID == objectUID)
          {
            NGItemListController<NGPluginPage>.LoadAncestorsAndItemResult pageResult = session.PageController.LoadCachedAncestorAndItem(item.ParentUID);
            if (pageResult != null)
            {
              // The Ancestors initializer adds to the existing collection, so an entry for the
              // stream itself is appended after the page's ancestors.
              return new NGItemListController<NGParagraphStream>.LoadAncestorsAndItemResult(pageResult.Ancestors, item) { Ancestors = { new NGObject(item.ObjectUID, item.ParentUID, item.RevisionUID, item.ObjectClass) } };
            }
          }
      
      return null;


    }


    #endregion

    #region QueueLoadAllParagraphs

    /// <summary>
    /// Marks the stream Loading and loads its children at the stream's revision. On success the
    /// list is stored in AllParagraphs and the state set to Normal. On failure the exception is
    /// recorded and the state set to Error. Only then do the caller's callbacks run.
    /// </summary>
    public void QueueLoadAllParagraphs(NGParagraphStream paragraphStream, NGQueuedTask.SuccessDelegate<NGItemList<NGPluginParagraph>> success, NGQueuedTask.ErrorDelegate error, bool forceReload)
    {
      paragraphStream.LoadState = NGObject.LoadStates.Loading;

      session.ParagraphController.QueueLoadChildren(paragraphStream.ObjectUID, paragraphStream.RevisionUID,
        r => { paragraphStream.AllParagraphs = r; paragraphStream.LoadState = NGObject.LoadStates.Normal; if (success != null) success( r); },
        x => { paragraphStream.LoadState = NGObject.LoadStates.Error; paragraphStream.Error = x; if (error != null) error( x); },
        forceReload, false);
    }

    /// <summary>
    /// Loads the paragraph list, then each paragraph's plugin in turn. Success receives that same
    /// list once every plugin has loaded.
    /// </summary>
    public void QueueLoadAllParagraphsFull(NGParagraphStream paragraphStream, NGQueuedTask.SuccessDelegate<NGItemList<NGPluginParagraph>> success, NGQueuedTask.ErrorDelegate error, bool forceReload)
    {
      QueueLoadAllParagraphs(paragraphStream,
        p =>
        { Queue<NGPluginParagraph > paragraphsToLoadQueue = new Queue<NGPluginParagraph>(p.Items);
          QueueLoadAllParagraphsFull(p, paragraphsToLoadQueue,success, error); 
        }, error, forceReload);
    }
    

    /// <summary>
    /// Recursive step: dequeues one paragraph, waits for its plugin load, then calls itself for the
    /// rest. Success is called directly here, so callers must pass one.
    /// </summary>
    private void QueueLoadAllParagraphsFull(NGItemList<NGPluginParagraph> paragraphToLoadList, Queue<NGPluginParagraph> paragraphsToLoadQueue, NGQueuedTask.SuccessDelegate<NGItemList<NGPluginParagraph>> success, NGQueuedTask.ErrorDelegate error)
    {
      if (paragraphsToLoadQueue.Count > 0)
      {        
        session.ParagraphController.QueueLoadPlugin(paragraphsToLoadQueue.Dequeue(), false, r => { QueueLoadAllParagraphsFull(paragraphToLoadList, paragraphsToLoadQueue, success, error); }, error);
      }
      else
      {        
        success(paragraphToLoadList);
      }
    }

    #endregion

    #region QueueCloneToRevision

    /// <summary>
    /// Order of steps: fully load the original, fully load the revision, delete revision paragraphs
    /// missing from the original, clone each original paragraph into the revision, then copy the
    /// stream's own data, apply the manual sort, restore the revision UID and save.
    /// </summary>
    public void QueueCloneToRevision(NGParagraphStream originalParagraphStream, NGParagraphStream revisionParagraphStream, Action success, NGQueuedTask.ErrorDelegate error)
    {
      // Captured before the clone step and written back before saving, so the revision stream
      // keeps its own revision whatever CloneTo copies.
      string origRevisionUID = revisionParagraphStream.RevisionUID;

      QueueLoadAllParagraphsFull(originalParagraphStream ,
        r2 => {
          QueueLoadAllParagraphsFull(revisionParagraphStream,
            r3 => {
              QueueDeleteDeletedParagraphs(originalParagraphStream, revisionParagraphStream,
                () => {
                  Queue<NGPluginParagraph> queueParagraphs = new Queue<NGPluginParagraph>(originalParagraphStream.AllParagraphs.Items);
                  QueueCloneParagraphsToRevision(queueParagraphs, revisionParagraphStream, () => {
                    originalParagraphStream.CloneTo(revisionParagraphStream);
                    revisionParagraphStream.ApplySortManualToItems();
                    revisionParagraphStream.RevisionUID = origRevisionUID;
                    QueueSave(revisionParagraphStream, true, true, false,
                     r1 => { if (success != null) success(); }, error);
                  }, error);
                },
                error);

            },
            error, false);
        },
        error, false);

    }

    /// <summary>
    /// When a revision paragraph's UID is absent from the original, this queues that one delete and
    /// returns. The delete's callback calls this method again to rescan from the start, so deletes
    /// run one at a time. Success runs after a scan finds nothing to delete.
    /// </summary>
    private void QueueDeleteDeletedParagraphs(NGParagraphStream originalParagraphStream, NGParagraphStream revisionParagraphStream, Action success, NGQueuedTask.ErrorDelegate error)
    {
      foreach (NGPluginParagraph revisionParagraph in revisionParagraphStream.AllParagraphs.Items)
      {
        if (originalParagraphStream.AllParagraphs.FindItemByUID(revisionParagraph.ObjectUID) == null)
        {
          session.ParagraphController.QueueDelete(revisionParagraph,
                   r => { QueueDeleteDeletedParagraphs(originalParagraphStream, revisionParagraphStream, success, error); }, error);
          return;
        }

      }

      success();
    }

    /// <summary>
    /// For each original paragraph in turn, reuses the revision's paragraph with the same
    /// ObjectUID, or clones the original if there is none. The result is stamped with the revision
    /// stream's RevisionUID and handed to the paragraph controller's clone. The queue then
    /// continues.
    /// </summary>
    private void QueueCloneParagraphsToRevision(Queue<NGPluginParagraph> paragraphsToClone, NGParagraphStream revisionParagraphStream, Action success, NGQueuedTask.ErrorDelegate error)
    {
      if (paragraphsToClone.Count > 0)
      {
        NGPluginParagraph paragraph = paragraphsToClone.Dequeue();

        NGPluginParagraph paragraphRevision = revisionParagraphStream.AllParagraphs.FindItemByUID(paragraph.ObjectUID);
        if (paragraphRevision == null)
        {
          paragraphRevision = paragraph.Clone() as NGPluginParagraph;
        }
        paragraphRevision.RevisionUID = revisionParagraphStream.RevisionUID;
        session.ParagraphController.QueueCloneToRevision(paragraph, paragraphRevision,
          () => {
            // The Contains check stops reused paragraphs from being added twice; only fresh clones
            // are appended.
            if (! revisionParagraphStream.AllParagraphs.Items.Contains(paragraphRevision))
              revisionParagraphStream.AllParagraphs.Items.Add(paragraphRevision);

            QueueCloneParagraphsToRevision(paragraphsToClone, revisionParagraphStream, success, error);
          },
          error);

      }
      else
      {
        if (success != null)
          success();
      }

    }
    #endregion 


    #region QueueCopy

    /// <summary>
    /// Tracks one paragraph copy. The source is fixed at construction, the destination is set when
    /// the copy completes, and Finished follows from whether the destination is set.
    /// </summary>
    private class NGJobCopyParagraph
    {
      public NGPluginParagraph ParagraphSource { get; private set; }
      public NGPluginParagraph ParagraphDest { get; set; }
      public bool Finished { get { return ParagraphDest != null; } }

      public NGJobCopyParagraph(NGPluginParagraph paragraphSource)
        :base()
      {
        ParagraphSource = paragraphSource;
      }

    }

    /// <summary>
    /// Queues the copy for the first unfinished job and returns. The callback stores the new
    /// paragraph and calls this method again, so copies run one after another in list order. Each
    /// call rescans from the start; success runs when no job is pending.
    /// </summary>
    private void QueueCopyPargagraphs(List<NGJobCopyParagraph> jobsCopyParagraph, string parentUidDest, Action success, NGQueuedTask.ErrorDelegate error)
    { 
      // Search for the next pending task
      foreach (NGJobCopyParagraph jobCopyParagraph in jobsCopyParagraph)
      {
        if (!jobCopyParagraph.Finished)
        {
          session.ParagraphController.QueueCopy(
            jobCopyParagraph.ParagraphSource,
            parentUidDest,
            r => { jobCopyParagraph.ParagraphDest = r; QueueCopyPargagraphs(jobsCopyParagraph, parentUidDest, success, error); },
            x => { if (error != null) error(x); });
          return;
        }
      }

      // No pending tasks, so we have finished copying all paragraphs
      if (success != null)
        success();

 
    }




    /// <summary>
    /// Rewrites the source stream's SortManual XML for the destination. Each paragraph element
    /// whose text equals a source UID gets the UID of its copy: paragraph text S1 with job S1 to D1
    /// becomes D1. Elements naming no copied paragraph keep their text. An empty SortManual is
    /// passed on without parsing.
    /// </summary>
    private void QueueUpdateManualSort(NGParagraphStream paragraphStreamSource, NGParagraphStream paragraphStreamDest, List<NGJobCopyParagraph> jobsCopyParagraph, Action success, NGQueuedTask.ErrorDelegate error)
    {
      String sortManualSource = paragraphStreamSource.SortManual;
      if (sortManualSource != string.Empty)
      {
        XDocument sortManualSourceDocument = XDocument.Parse(sortManualSource);
        foreach (XElement elementParagraph in sortManualSourceDocument.Descendants("paragraph"))
        {
          foreach (NGJobCopyParagraph jobCopyParagraph in jobsCopyParagraph)
          {
            // ParagraphDest is read here. This method runs only after every copy job has finished,
            // so each job has a destination.
            if (elementParagraph.Value == jobCopyParagraph.ParagraphSource.ObjectUID)
              elementParagraph.Value = jobCopyParagraph.ParagraphDest.ObjectUID;
          }
        }

        // Serializes without indentation, so the stored sort stays on one line.
        sortManualSource = sortManualSourceDocument.ToString(SaveOptions.DisableFormatting);
      }

      paragraphStreamDest.SortManual = sortManualSource;

      QueueSave(paragraphStreamDest, true, true, true, 
        r => { if (success != null) success(); },
        x => { if (error != null) error(x); });

    }

    /// <summary>
    /// Builds one job per paragraph in the paragraph controller's list for the source stream's UID.
    /// The jobs are copied into the destination stream, then its manual sort is rewritten and
    /// saved.
    /// </summary>
    public void QueueCopy(NGParagraphStream paragraphStreamSource, NGParagraphStream paragraphStreamDest, Action success, NGQueuedTask.ErrorDelegate error)
    {
      List<NGJobCopyParagraph> jobsCopyParagraph = new List<NGJobCopyParagraph>();

      foreach (NGPluginParagraph paragraphSource in session.ParagraphController[paragraphStreamSource.ObjectUID].Items)
        jobsCopyParagraph.Add(new NGJobCopyParagraph(paragraphSource));

      QueueCopyPargagraphs(jobsCopyParagraph, paragraphStreamDest.ObjectUID,
        () => { QueueUpdateManualSort(paragraphStreamSource, paragraphStreamDest, jobsCopyParagraph,
                  () => { if (success != null) success(); },
                  x => { if (error != null) error(x); }); },
        x => { if (error != null) error(x); });

    }
    #endregion


    /// <summary>
    /// Name and caption of a stream to create. Name is the key used to skip streams already in the
    /// list.
    /// </summary>
    public class ParagraphStreamCreateParameters
    {
      public string Name;
      public string Caption;
      public ParagraphStreamCreateParameters(string name, string caption)
      {
        Name = name;
        Caption = caption;
      }

    }

    /// <summary>
    /// Carries the state of one create run across the asynchronous saves. CreatedStream holds the
    /// stream currently being saved.
    /// </summary>
    private class CreateParagraphStreamsParameters
    {
      public Queue<ParagraphStreamCreateParameters > ParagraphStreamsToCreate;
      public NGParagraphStream CreatedStream;
      public NGItemList<NGParagraphStream> ItemList;
      public NGQueuedTask.SuccessDelegateWithParameters<NGObjectChange> Success;
      public NGQueuedTask.ErrorDelegateWithParameters Error;
      public Object CallParameter;
      public NGObjectChange OriginalResult;

      public CreateParagraphStreamsParameters(Queue<ParagraphStreamCreateParameters> paragraphStreamsToCreate, NGItemList<NGParagraphStream> itemList, NGQueuedTask.SuccessDelegateWithParameters<NGObjectChange> success, NGQueuedTask.ErrorDelegateWithParameters error, Object callParameter, NGObjectChange originalResult)
      {
        ParagraphStreamsToCreate = paragraphStreamsToCreate;
        ItemList = itemList;
        Success = success;
        Error = error;
        CallParameter = callParameter;
        OriginalResult = originalResult;

      }

    }


  }
}
