using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace ZalvaRo
{
  /// <summary>
  /// Controller for different top level object types
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public class NGObjectNamedController<T> where T : NGObjectNamed, new()
  {
    /// <summary>
    /// The session
    /// </summary>
    public NGSession Session;
    /// <summary>
    /// The controller to use for the object
    /// </summary>
    protected NGObjectController<T> objectsController;
    /// <summary>
    /// The load state of the controller
    /// </summary>
    private NGObject.LoadStates loadAllLoadState;
    /// <summary>
    /// If the controller has loaded an error, it contains the exception thrown during the load
    /// </summary>
    private Exception loadAllExpection;
    /// <summary>
    /// All loaded items
    /// </summary>
    public ObservableCollection<T> Items { get; set;}
    /// <summary>
    /// UID of the root object that should be handled by the controller
    /// </summary>
    private string rootUID = "";
    /// <summary>
    /// Should loaded object be limit to only have object of the type of the controller? (Only used by Collections)
    /// </summary>
    private bool limitItemsToOwnType;
    /// <summary>
    /// Class of the type handled by the controller
    /// </summary>
    public string HandeldObjectClass { get { return NGObjectMapped.GetObjectClass(typeof(T)); } }


    /// <summary>
    /// Called when load all is started
    /// </summary>
    public event Action<object, EventArgs> LoadAllStarted;

    /// <summary>
    /// Called when load all has succeded
    /// </summary>
    public event Action<object, EventArgs> LoadAllSuccess;

    /// <summary>
    /// Called when load all had an error
    /// </summary>
    public event Action<object, EventArgs> LoadAllError;

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="session">The session this controller belongs to</param>
    /// <param name="rootUID">UID of root object that should be handled by the controller</param>
    /// <param name="limitItemsToOwnType">Should loaded object be limit to only have object of the type of the controller? (Only used by Collections)</param>
    internal NGObjectNamedController(NGSession session, string rootUID, bool limitItemsToOwnType)
    {
      this.rootUID = rootUID;
      Session = session;
      objectsController = new NGObjectController<T>(session);
      Items = new ObservableCollection<T>();
      this.limitItemsToOwnType = limitItemsToOwnType;
    }

    /// <summary>
    /// Load all items handled by the controller
    /// </summary>
    public void LoadAll()
    {
      // Loads synchronously and appends to Items without clearing it, so calling this twice
      // duplicates every item; the queued loads clear Items first.
      LoadResults(objectsController.LoadChildObjects<T>(rootUID, "", true, true, true, limitItemsToOwnType ? null : string.Empty, false));
    }

    /// <summary>
    /// Load the specified results
    /// </summary>
    /// <param name="results"></param>
    private void LoadResults(List<T> results)
    {
      // Sorts in place using T's own comparison, so T must implement IComparable or the sort
      // throws.
      results.Sort();
      results.ForEach(item => Items.Add(item));
    }

    /// <summary>
    /// Handle a succesfull load all
    /// </summary>
    /// <param name="results"></param>
    private void OnLoadAllSuccess(List<T> results)
    {
      Items.Clear();
      LoadResults(results);
      loadAllLoadState = NGObject.LoadStates.Normal;
      if (LoadAllSuccess != null)
        LoadAllSuccess(this, null);
    }

    /// <summary>
    /// Hanle load all having an error
    /// </summary>
    /// <param name="ex"></param>
    private void OnLoadAllError(Exception ex)
    {
      loadAllLoadState = NGObject.LoadStates.Error;
      loadAllExpection = ex;
      if (LoadAllError != null)
        LoadAllError(this, new ErrorEventArgs(ex));
    }

    /// <summary>
    /// Return a handled object with the specified UID
    /// </summary>
    /// <param name="objectUID"></param>
    /// <returns></returns>
    public T this[string objectUID]
    {
      get
      {
        foreach (T item in Items)
          if (item.ObjectUID == objectUID)
            return item;
        return default(T);
      }
    }

    /// <summary>
    /// Queue a load of all handled objects
    /// </summary>
    /// <param name="success">Called with the handled objects if load is completed</param>
    /// <param name="error">Called with an exception if load could not finish due to an error</param>
    /// <param name="forceReload">if this is true, the load will be performed even if a succesfull load has already been performed</param>
    public void QueueLoadAll(NGQueuedTask.SuccessDelegate<ObservableCollection<T>> success, NGQueuedTask.ErrorDelegate error, bool forceReload)
    {
      // A reload is only started from NotInitialized or, when forced, from Normal. A forced reload
      // while Loading or after an Error falls through to the checks below instead.
      if (loadAllLoadState == NGObject.LoadStates.NotInitialized || (loadAllLoadState == NGObject.LoadStates.Normal && forceReload))
      {
        // State is set to Loading before queueing so that any call arriving before the callback
        // sees Loading and requeues rather than starting a second load.
        loadAllLoadState = NGObject.LoadStates.Loading;
        loadAllExpection = null;
        // Items is cleared before the load is queued, so callers holding the collection see it
        // empty until the results arrive.
        Items.Clear();
        objectsController.QueueLoadChildObjects(Session.PrimaryQueue, rootUID, "", true, true, true, limitItemsToOwnType ? null : string.Empty, false,
          r =>
          {
            LoadResults(r);
            loadAllLoadState = NGObject.LoadStates.Normal;
            if (success != null)
              success(Items);
          },
          x =>
          {
            loadAllLoadState = NGObject.LoadStates.Error;
            loadAllExpection = x;
            if (error != null)
              error(x);
          }
       );
        return;
      }
      // These checks are separate ifs, not else-ifs. Each reads the current state, so success or
      // error runs at most once per call. Here, as inside the callbacks, a missing success or error
      // callback is skipped.
      if (loadAllLoadState == NGObject.LoadStates.Error && error != null)
        error(loadAllExpection);
      if (loadAllLoadState == NGObject.LoadStates.Normal && success != null)
        success(Items);
      // While a load is in progress, the request is put back on the same queue. It is answered by
      // RequeueLoadAll once earlier tasks, including the load itself, have run.
      if (loadAllLoadState == NGObject.LoadStates.Loading)
        Session.PrimaryQueue.Add(new NGSimpleQueuedTask<NGQueuedTask.SuccessDelegate<ObservableCollection<T>>, NGQueuedTask.ErrorDelegate>(RequeueLoadAll, success, error));
    }

    /// <summary>
    /// Queue a loadAll after a previosu queueLoadAll has not finished
    /// </summary>
    /// <param name="success">Called with the handled objects if load is completed</param>
    /// <param name="error">Called with an exception if load could not finish due to an error</param>
    public void RequeueLoadAll(NGQueuedTask.SuccessDelegate<ObservableCollection<T>> success, NGQueuedTask.ErrorDelegate error)
    {
      // If the state is still Loading or NotInitialized when this runs, neither callback is
      // invoked and the request is dropped without retrying.
      switch (loadAllLoadState)
      {
        case NGObject.LoadStates.Normal:
          if (success != null)
            success(Items);
          break;
        case NGObject.LoadStates.Error:
          if (error != null)
            error(loadAllExpection);
          break;
      }
    }

    /// <summary>
    /// QueueLoadAll that call the events LoadAllSuccess and LoadAllError that have been defined
    /// </summary>
    /// <param name="forceReload">if this is true, the load will be performed even if a succesfull load has already been performed</param>
    public void QueueLoadAll(bool forceReload)
    {
      // Unlike the delegate overload, forceReload here restarts the load from any state, including
      // Loading and Error.
      if (loadAllLoadState == NGObject.LoadStates.NotInitialized || forceReload)
      {
        if (LoadAllStarted != null)
          LoadAllStarted(this, null);
        loadAllLoadState = NGObject.LoadStates.Loading;
        loadAllExpection = null;
        Items.Clear();
        objectsController.QueueLoadChildObjects(Session.PrimaryQueue, rootUID, "", true, true, true, limitItemsToOwnType ? null : string.Empty, false,
          OnLoadAllSuccess,
          OnLoadAllError
       );
      }
      else if (loadAllLoadState == NGObject.LoadStates.Normal)
      {
        if (LoadAllSuccess != null)
          LoadAllSuccess(this, null);
      }
      else if (loadAllLoadState == NGObject.LoadStates.Error)
      {
        if (LoadAllError != null)
          LoadAllError(this, new ErrorEventArgs(loadAllExpection));
      }
      else
      {
        // The state is Loading at this point, so listeners receive Started again instead of
        // waiting for a result; the pending load raises Success or Error when it finishes.
        if (LoadAllStarted != null)
          LoadAllStarted(this, null);
      }
    }

    /// <summary>
    /// Queue a save
    /// </summary>
    /// <param name="objectToSave">The object that should be saved</param>
    /// <param name="success">Called if save is performed</param>
    /// <param name="error">Called if an error occoured while saving</param>
    /// <param name="callParameter"></param>
    public void QueueSave(T objectToSave, NGQueuedTask.SuccessDelegateWithParameters<NGObjectChange> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter)
    {
      // Both overloads use the same fixed option flags for the save and differ only in how the
      // callbacks receive the call parameter.
      objectsController.QueueSave(Session.PrimaryQueue, objectToSave, true, false, false, false, success, error, callParameter);
    }

    /// <summary>
    /// Queue a save
    /// </summary>
    /// <param name="objectToSave">The object that should be saved</param>
    /// <param name="success">Called if save is performed</param>
    /// <param name="error">Called if an error occoured while saving</param>
    public void QueueSave(T objectToSave, NGQueuedTask.SuccessDelegate<NGObjectChange> success, NGQueuedTask.ErrorDelegate error)
    {
      objectsController.QueueSave(Session.PrimaryQueue, objectToSave, true, false, false, false, success, error);
    }

  }
}
