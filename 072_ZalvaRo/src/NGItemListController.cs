/*
 * Keeps one cached list of child objects of type T for each parent revision, filling it through
 * queued load tasks on the session's primary queue and reporting the outcome to per-call callbacks
 * and then to the LoadChildrenSuccess or LoadChildrenError events. Each list's LoadState decides
 * whether a request starts a load, answers at once from the cache, or waits in the queue. Move,
 * save, delete and trash notifications update the cached lists in place so they stay in step with
 * the server. QueueLoadAncestorsAndItem adds lookup of an item together with its ancestor chain,
 * using the folder controller and the same child-load path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Linq.Expressions;

namespace ZalvaRo
{
    /// <summary>
    /// Manages collections of objects with the same parent
    /// </summary>
    public abstract class NGItemListController<T> where T : NGObjectNamed, new()
    {
        #region Protected Attributes
        protected NGSession session;
        /// <summary>
        /// Created by the constructor for this session; every load, move, save and delete is sent
        /// through it.
        /// </summary>
        protected NGObjectController<T> itemController;
        /// <summary>
        /// One list per parent revision. Entries are added lazily by the indexer and by the
        /// QueueLoadChildren overloads, and nothing in this class removes them, so a list stays
        /// cached once created.
        /// </summary>
        protected Dictionary<NGRevision, NGItemList<T>> itemLists;
        #endregion

        #region Virtual methods
        /// <summary>
        /// Subclass hook called for each item added by a load, after a successful QueueSave, and
        /// after an untrashed object is reloaded.
        /// </summary>
        protected abstract void HandleAddedObject(T addObject);
        #endregion

        #region NGItemListController Events
        #region Delegates
        public delegate void LoadChildrenSuccessDelegate(NGItemList<T> itemList, Object parameters);
        public delegate void LoadChildrenErrorDelegate(NGItemList<T> itemList, Exception ex, Object parameters);
        #endregion
        /// <summary>
        /// Raised after any per-call callback has run, including for loads started by the indexer,
        /// which carry null parameters.
        /// </summary>
        public event LoadChildrenSuccessDelegate LoadChildrenSuccess;
        public event LoadChildrenErrorDelegate LoadChildrenError;
        #endregion

        #region Constructors & Destructors
        /// <summary>
        /// session.TrashController must already exist, because AttachEvents subscribes to it here.
        /// </summary>
        public NGItemListController(NGSession session)
        {
            this.session = session;
            itemController = new NGObjectController<T>(session);

            itemLists = new Dictionary<NGRevision, NGItemList<T>>();

            AttachEvents();
        }

        ~NGItemListController()
        {
            // Removes the two trash handlers that the constructor attached.
            DetachEvents();
        }
        #endregion

        #region Content Management
        /// <summary>
        /// The child objects related to the parent NGObject
        /// </summary>
        public NGItemList<T> this[NGRevision parentRevision]
        {
            // Has a side effect: the first access for a revision creates an empty list, caches it
            // and queues its load with null parameters, then returns the still-empty list. Callers
            // see the items only later, once LoadState becomes Normal, for example by listening to
            // LoadChildrenSuccess.
            get
            {
                if (IsUIDCached(parentRevision))
                {
                    return itemLists[parentRevision];
                }
                else
                {
                    NGItemList<T> newList = new NGItemList<T>(parentRevision);
                    itemLists.Add(parentRevision, newList);
                    QueueLoadChildren(newList, null, false, false);
                    return newList;
                }
            }
        }

        /// <summary>
        /// The child objects related to the parent NGObject
        /// </summary>
        public NGItemList<T> this[String parentUID]
        {
            get
            {
                // Builds the key from the parent UID alone, so this reaches the same entry as a
                // revision made with the one-argument NGRevision constructor.
                return this[new NGRevision(parentUID)];
            }
        }

        public NGItemList<T> this[String parentUID, String revisionUID]
        {
            get
            {
                return this[new NGRevision(parentUID, revisionUID)];
            }
        }

        public bool IsUIDCached(String parentUID)
        {
            return IsUIDCached(new NGRevision(parentUID));
        }

        public bool IsUIDCached(NGRevision parentUID)
        {
            return itemLists.ContainsKey(parentUID);
        }

        public bool IsUIDCached(String parentUID, string revisionUID)
        {
            return IsUIDCached(new NGRevision(parentUID, revisionUID));
        }

        public void Refresh(NGRevision parentRevision)
        {
            // Lists that are not yet cached are left alone. A cached list is forced to clear and
            // reload, even if its last load failed.
            if (IsUIDCached(parentRevision))
                QueueLoadChildren(this[parentRevision], null, true, false);
        }

        public void Refresh(string parentUID)
        {
            Refresh(new NGRevision(parentUID));
        }

        public string HandeldObjectClass
        {
            get
            {
                // Looks the attribute up on T, including inherited ones. The empty string returned
                // when it is missing is what the trash handlers compare against.
                NGObjectMappedAttribute att = Attribute.GetCustomAttribute(typeof(T), typeof(NGObjectMappedAttribute), true) as NGObjectMappedAttribute;
                if (att == null) return "";
                else return att.ObjectClass;
            }
        }

        public void QueueLoadChildren(NGRevision parentRevision, NGQueuedTask.SuccessDelegate<NGItemList<T>> success, NGQueuedTask.ErrorDelegate error, bool forceReload, bool loadRevisions)
        {
            NGItemList<T> list;
            // Gets or creates the list directly, without going through the indexer's auto-load, so
            // that the only load queued is the one carrying these callbacks.
            if (IsUIDCached(parentRevision))
                list = this[parentRevision];
            else
            {
                list = new NGItemList<T>(parentRevision);
                itemLists.Add(parentRevision, list);
            }
            // LoadChildrenParameters is the type OnLoadChildrenSuccess and OnLoadChildrenError
            // look for when routing to success and error.
            QueueLoadChildren(list, new LoadChildrenParameters(success, error), forceReload, loadRevisions);
        }

        public void QueueLoadChildren(String parentUID, NGQueuedTask.SuccessDelegate<NGItemList<T>> success, NGQueuedTask.ErrorDelegate error, bool forceReload, bool loadRevisions)
        {
            QueueLoadChildren(new NGRevision(parentUID), success, error, forceReload, loadRevisions);
        }

        public void QueueLoadChildren(String parentUID, string revisionUID, NGQueuedTask.SuccessDelegate<NGItemList<T>> success, NGQueuedTask.ErrorDelegate error, bool forceReload, bool loadRevisions)
        {
            QueueLoadChildren(new NGRevision(parentUID, revisionUID), success, error, forceReload, loadRevisions);
        }

        protected void QueueLoadChildren(NGItemList<T> newList, Object parameters, bool forceReload, bool loadRevisions)
        {
            // The non-short-circuit | evaluates both bool operands. Either case starts a fresh
            // load: a list that was never loaded, or any list when forceReload is set.
            if (newList.LoadState == NGObject.LoadStates.NotInitialized | forceReload == true)
            {
                // Load the children from the webserver
                newList.LoadState = NGObject.LoadStates.Loading;
                // Clearing before the request keeps a reload from appending server results to the
                // old items.
                newList.Items.Clear();

                // With loadRevisions set, null is sent instead of the list's revision UID.
                // ItemListParameters carries the target list and the caller's parameters through
                // the asynchronous call to HandleLoadChildrenSuccess or HandleLoadChildrenError.
                itemController.QueueLoadChildObjects(session.PrimaryQueue, newList.ParentUID, loadRevisions?null:newList.ParentRevisionUID, true, true, true, null, false, new NGQueuedTask.SuccessDelegateWithParameters<List<T>>(HandleLoadChildrenSuccess), new NGQueuedTask.ErrorDelegateWithParameters(HandleLoadChildrenError), new ItemListParameters(newList, parameters));
            }
            else
                switch (newList.LoadState)
                {
                    // Already loaded: success is reported synchronously, before this method
                    // returns, and nothing is queued.
                    case NGObject.LoadStates.Normal:
                        OnLoadChildrenSuccess(newList, parameters);
                        break;
                    // A failed list reports its stored exception again without retrying; only a
                    // forced reload such as Refresh tries again.
                    case NGObject.LoadStates.Error:
                        OnLoadChildrenError(newList, newList.LoadException, parameters);
                        break;
                    // A load is already pending, so a task is queued that checks the state again
                    // when it runs, instead of starting a second load.
                    case (NGObject.LoadStates.Loading):
                        session.PrimaryQueue.Add(new NGSimpleQueuedTask<NGItemList<T>, Object>(ReQueueLoadChildren, newList, parameters));
                        break;
                }
        }

        private void ReQueueLoadChildren(NGItemList<T> itemList, object parameters)
        {
            // Reports only a finished state. If the list is still Loading when this task runs,
            // neither case matches and the callbacks for this request are not called.
            switch (itemList.LoadState)
            {
                case NGObject.LoadStates.Normal:
                    OnLoadChildrenSuccess(itemList, parameters);
                    break;
                case NGObject.LoadStates.Error:
                    OnLoadChildrenError(itemList, itemList.LoadException, parameters);
                    break;
            }
        }

        void HandleLoadChildrenSuccess(List<T> result, object parameter)
        {
            // The cast holds because QueueLoadChildren always passes an ItemListParameters as this
            // call's parameter.
            ItemListParameters listParameters = (ItemListParameters)parameter;
            NGItemList<T> list = listParameters.list;

            // Sorting runs on the raw result before CastToSubClass, so the order comes from the
            // base objects.
            SortChildren(result, list.ParentUID);
            foreach (T obj in result)
            {
                T castObject = CastToSubClass(obj);
                list.Items.Add(castObject);
                HandleAddedObject(castObject);
            }
            // Normal is set only after every item has been added and HandleAddedObject has run for
            // it, so waiting requests never see a half-filled list as loaded.
            list.LoadState = NGObject.LoadStates.Normal;

            OnLoadChildrenSuccess(list, listParameters.parameters);
        }

        public T GetItem(string objectUID)
        {
            // Linear scan over all cached lists; returns the first item with this UID, or null.
            // Items of lists still loading may not be present yet.
            foreach (NGItemList<T> list in itemLists.Values)
                foreach (T item in list.Items)
                    if (item.ObjectUID == objectUID) return item;

            return null;
        }

        /// <summary>
        /// Casts a T-Object to a special subclass that should be TItemBase. This subclass
        /// must provide the TParentObject object. This Method can be override to fill
        /// the parent object.
        /// </summary>
        protected virtual T CastToSubClass(T newObject)
        {
            // Default keeps the object as loaded; subclasses can return a more specific instance
            // to store in the list.
            return newObject;
        }


        protected virtual void SortChildren(List<T> result, String parentUID)
        {
            // The parameterless List.Sort uses T's default comparer, so T must implement
            // IComparable or Sort throws InvalidOperationException.
            result.Sort();
        }

        void HandleLoadChildrenError(Exception ex, Object parameter)
        {
            ItemListParameters listParameters = (ItemListParameters)parameter;
            NGItemList<T> list = listParameters.list;            
            
            list.LoadState = NGObject.LoadStates.Error;
            // Keeping the exception on the list lets later requests for the same list report it
            // through the Error case in QueueLoadChildren.
            list.LoadException = ex;            
            
            OnLoadChildrenError(list, ex, listParameters.parameters);
        }

        public void OnLoadChildrenSuccess(NGItemList<T> list, Object parameters)
        {
            // Routes on the runtime type of parameters. Null parameters from the indexer's
            // auto-load match neither type, so only the event is raised.
            if (parameters is LoadAncestorsAndItemParameters)
                HandleLoadChildrenSuccessForLoadAncestors(list, (LoadAncestorsAndItemParameters)parameters);
            if (parameters is LoadChildrenParameters)
                HandleQueueLoadChildrenSuccess(list, (LoadChildrenParameters)parameters);

            if (LoadChildrenSuccess != null)
                LoadChildrenSuccess(list, parameters);
        }

        void HandleQueueLoadChildrenSuccess(NGItemList<T> list, LoadChildrenParameters loadChildrenParameters)
        {
            if (loadChildrenParameters.Success != null)
                loadChildrenParameters.Success(list);
        }

        void HandleLoadChildrenSuccessForLoadAncestors(NGItemList<T> list, LoadAncestorsAndItemParameters loadAncestorsAndItemParameters)
        {
            // Success is called once for each matching item. If none matches, neither the success
            // nor the error callback of that request runs.
            foreach (T item in list.Items)
                if (item.ObjectUID == loadAncestorsAndItemParameters.ObjectUID)
                {
                    if (loadAncestorsAndItemParameters.Success != null)
                        loadAncestorsAndItemParameters.Success(new LoadAncestorsAndItemResult(loadAncestorsAndItemParameters.Ancestors, item));
                }
        }

        public void OnLoadChildrenError(NGItemList<T> list, Exception ex, Object parameters)
        {
            // Same routing as OnLoadChildrenSuccess, with the exception passed to whichever error
            // callback the parameters carry, then to the event.
            if (parameters is LoadAncestorsAndItemParameters)
                HandleLoadChildrenErrorForLoadAncestors(ex, (LoadAncestorsAndItemParameters)parameters);

            if (parameters is LoadChildrenParameters)
                HandleQeueLoadChildrenError(ex, (LoadChildrenParameters)parameters);

            if (LoadChildrenError != null)
                LoadChildrenError(list, ex, parameters);
        }

        void HandleQeueLoadChildrenError(Exception ex, LoadChildrenParameters loadChildrenParameters)
        {
            if (loadChildrenParameters != null)
                if (loadChildrenParameters.Error != null)
                    loadChildrenParameters.Error(ex);
        }

        void HandleLoadChildrenErrorForLoadAncestors(Exception ex, LoadAncestorsAndItemParameters loadAncestorsAndItemParameters)
        {
            if (loadAncestorsAndItemParameters.Error != null)
                loadAncestorsAndItemParameters.Error(ex);
        }
        #endregion

        #region Move & Copy
        /// <summary>
        /// Runs synchronously inside the queued task built by QueueMoveItems. The foreach declares
        /// T, so each entry is cast to T and an entry of another type throws InvalidCastException.
        /// </summary>
        List<List<NGObjectChange>> MoveItems(List<NGObjectNamed> itemsToMove, NGObjectNamed newParent, NGQueuedTaskWithProgress.ProgressDelegate progress, NGQueuedTaskWithProgressAndProblem.ProblemDelegate problem)
        {
            int i = 0;
            bool cancel = false;
            List<List<NGObjectChange>> results = new List<List<NGObjectChange>>();

            foreach (T item in itemsToMove)
            {
                // i is 1-based and counts every item, including skipped ones, so progress numbers
                // match positions in itemsToMove.
                i++;

                // Read before the move, because the progress information must report the parent
                // the item left.
                String oldParent = item.ParentUID;
                try
                {
                    List<NGObjectChange> newObjectChanges = itemController.Move(item, newParent, false, false);
                    if (progress != null)
                        progress(i, new NGObjectController<T>.ProgressAdditionalInformationMove(item, newObjectChanges, oldParent, newParent.ObjectUID), ref cancel);
                    results.Add(newObjectChanges);
                }
                catch (NGRestDuplicateValueException ex)
                {
                    if (problem != null)
                    {
                        NGDuplicateItemProblem duplicationProblem = new NGDuplicateItemProblem();
                        duplicationProblem.CollidingObject = item;
                        // The handler receives the problem boxed in p and is expected to set
                        // ResolveMode on that same object, which is read through
                        // duplicationProblem afterwards.
                        Object p = duplicationProblem;
                        problem(ref p, ref cancel);
                        if (cancel) break;
                        // Keep is the enum's first value and so the field's default. If the
                        // handler leaves it unset, the item is skipped: no progress call and no
                        // entry in results. Example: three items where the second collides and is
                        // kept give two results and progress calls with i = 1 and i = 3.
                        switch (duplicationProblem.ResolveMode)
                        {
                            case NGDuplicateItemProblem.ResolveModes.OverWrite:
                                // Deletes only the first reported collision, then repeats the same
                                // move. Any exception from this retry is thrown out of the catch
                                // block.
                                itemController.Delete(ex.Collisions[0].ObjectUID);
                                List<NGObjectChange> newObjectChanges = itemController.Move(item, newParent, false, false);
                                if (progress != null)
                                    progress(i, new NGObjectController<T>.ProgressAdditionalInformationMove(item, newObjectChanges, oldParent, newParent.ObjectUID), ref cancel);
                                results.Add(newObjectChanges);
                                break;
                            case NGDuplicateItemProblem.ResolveModes.CreateNew:
                                // Moves again with the third argument set to true instead of
                                // deleting anything.
                                newObjectChanges = itemController.Move(item, newParent, true, false);
                                if (progress != null)
                                    progress(i, new NGObjectController<T>.ProgressAdditionalInformationMove(item, newObjectChanges, oldParent, newParent.ObjectUID), ref cancel);
                                results.Add(newObjectChanges);
                                break;
                        }
                    }
                    else
                        throw ex;
                }
                // cancel can be set by progress or by the problem handler; either one stops the
                // loop after the current item.
                if (cancel) break;
            };

            if (!cancel) return results;
            // A cancelled run returns null, so changes made for items already moved are not
            // returned.
            return null;
        }

        public void QueueMoveItems(List<NGObjectNamed> itemsToMove, NGObjectNamed newParent, NGQueuedTask.SuccessDelegate<List<List<NGObjectChange>>> success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress, NGQueuedTaskWithProgressAndProblem.ProblemDelegate problem)
        {
            // The anonymous method is needed to update the caches		
            NGQueuedTaskWithProgressAndProblem<List<NGObjectNamed>, NGObjectNamed, List<List<NGObjectChange>>> task = new NGQueuedTaskWithProgressAndProblem<List<NGObjectNamed>, NGObjectNamed, List<List<NGObjectChange>>>(MoveItems, itemsToMove, newParent, success, error, cancelled,
                delegate(int i, object o, ref bool c)
                {
                    // Valid because MoveItems passes a ProgressAdditionalInformationMove for every
                    // progress call.
                    NGObjectController<T>.ProgressAdditionalInformationMove param = (NGObjectController<T>.ProgressAdditionalInformationMove)o;
                    // The new parent and change date come from the first change of the move
                    // result.
                    param.movedItem.ParentUID = param.objectChanges[0].ParentUID;
                    param.movedItem.ChangeDate = param.objectChanges[0].ChangeDate;
                    itemController.UpdatePropertiesFromObjectChange(param.movedItem, param.objectChanges[0]);
                    itemController.LoadProperties(param.movedItem);
                    // The parent UIDs are plain strings, so these lookups use the UID-only
                    // revision key. Checking IsUIDCached first keeps the indexer from creating and
                    // loading a list that was not cached.
                    if (IsUIDCached(param.oldParentUID))
                        this[param.oldParentUID].Items.Remove(param.movedItem);
                    if (IsUIDCached(param.newParentUID))
                    {
                        // Drops the first item in the target list with the same non-empty name as
                        // the moved item. After an OverWrite, this is the entry for the deleted
                        // collision.
                        foreach (T item in this[param.newParentUID].Items)
                            if ((item.Name == param.movedItem.Name) && (item.Name != ""))
                            {
                                this[param.newParentUID].Items.Remove(item);
                                // Breaking straight after Remove means the list is not enumerated
                                // again after being changed.
                                break;
                            }
                        this[param.newParentUID].Items.Add(param.movedItem);
                    }
                    if (progress != null)
                        progress(i, param.movedItem, ref c);
                }
               , problem);

            session.PrimaryQueue.Add(task);
        }
        #endregion

        #region Queued Save Content
        /// <summary>
        /// Queues a save command which updates the object and marks the object for a later saving action after the
        /// object was inserted into a different manbaging list of the child item type
        /// </summary>
        public virtual void QueueSave(T item, bool saveProperties, bool saveGrants, bool changeOwner, NGQueuedTask.SuccessDelegate<NGObjectChange> success, NGQueuedTask.ErrorDelegate error)
        {
            // The wrapper runs HandleAddedObject before the caller's success; errors go straight
            // to the caller's delegate. The item is not added to any cached list here.
            itemController.QueueSave(session.PrimaryQueue, item, saveProperties, saveGrants, changeOwner, false,
                delegate(NGObjectChange result)
                {
                    HandleAddedObject(item);
                    if (success != null)
                        success(result);
                },
            error);
        }

        /// <summary>
        /// Queues a save command which updates the object and marks the object for a later saving action after the
        /// object was inserted into a different manbaging list of the child item type
        /// </summary>
        public virtual void QueueSave(T item, bool saveProperties, bool saveGrants, bool changeOwner, NGQueuedTask.SuccessDelegateWithParameters<NGObjectChange> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter)
        {
            // Same wrapping as the overload above, with callParameter handed back to both success
            // and error.
            itemController.QueueSave(session.PrimaryQueue, item, saveProperties, saveGrants, changeOwner, false,
                delegate(NGObjectChange result, object param)
                {
                    HandleAddedObject(item);
                    if (success != null)
                        success(result, param);
                },
            error, callParameter);
        }
        #endregion

        #region Handle Object Events
        private void AttachEvents()
        {
            // TrashController.ObjectAdded is handled by HandleObjectUntrashed and ObjectRemoved by
            // HandleObjectRemoved.
            session.TrashController.ObjectAdded += HandleObjectUntrashed;
            session.TrashController.ObjectRemoved += HandleObjectRemoved;
        }

        private void DetachEvents()
        {
            session.TrashController.ObjectAdded -= HandleObjectUntrashed;
            session.TrashController.ObjectRemoved -= HandleObjectRemoved;
        }

        void HandleObjectUntrashed(NGObjectNamed untrashedObject)
        {
            // Reacts only to objects of this controller's class whose parent list is cached under
            // the UID-only key.
            if ((untrashedObject.ObjectClass == HandeldObjectClass) && (IsUIDCached(untrashedObject.ParentUID)))
            {
                // Reloads the object before adding it. The list is looked up by the loaded
                // object's ParentUID; HandleAddedObject receives the loaded object, not the
                // CastToSubClass result. No error callback is given.
                itemController.QueueLoad(session.PrimaryQueue, untrashedObject.ObjectUID, "", true, true, true, new NGQueuedTask.SuccessDelegate<T>(delegate(T r) { this[r.ParentUID].Items.Add(CastToSubClass(r)); HandleAddedObject(r); }), null);
            }
        }

        void HandleObjectRemoved(NGObjectNamed trashedObject)
        {
            if (trashedObject.ObjectClass == HandeldObjectClass)
            {
                // The key includes the revision, unlike the untrash handler, so only a list for
                // that exact parent revision is updated.
                NGRevision revision = new NGRevision(trashedObject.ParentUID, trashedObject.RevisionUID);
                if (IsUIDCached(revision))
                {
                    var itemList = this[revision];
                    // Only a fully loaded list is changed; while a list is Loading its items are
                    // being replaced anyway.
                    if (itemList.LoadState == NGObject.LoadStates.Normal)
                        foreach (T item in itemList.Items)
                            if ((item.ObjectUID == trashedObject.ObjectUID) && (item.RevisionUID == trashedObject.RevisionUID))
                            {
                                itemList.Items.Remove(item);
                                // Stops after the first match, so the list is not enumerated after
                                // being changed.
                                break;
                            }
                }
            }
        }
        #endregion

        #region Load Ancestors and Item
        /// <summary>
        /// Pairs the target list with the caller's parameters for one queued load, since the queue
        /// hands back only a single parameter object.
        /// </summary>
        private class ItemListParameters
        {
            public NGItemList<T> list;
            public Object parameters;

            public ItemListParameters(NGItemList<T> list, Object parameters)
            {
                this.list = list;
                this.parameters = parameters;
            }
        }

        /// <summary>
        /// Passed as the parameters of a child load; on success the item with ObjectUID is found in
        /// the loaded list and returned together with Ancestors.
        /// </summary>
        protected class LoadAncestorsAndItemParameters
        {
            public NGQueuedTask.SuccessDelegate<LoadAncestorsAndItemResult> Success;
            public NGQueuedTask.ErrorDelegate Error;
            public string ObjectUID;
            public List<NGObject> Ancestors;

            public LoadAncestorsAndItemParameters(NGQueuedTask.SuccessDelegate<LoadAncestorsAndItemResult> success, NGQueuedTask.ErrorDelegate error, string objectUID, List<NGObject> ancestors)
            {
                this.Success = success;
                this.Error = error;
                this.ObjectUID = objectUID;
                this.Ancestors = ancestors;
            }
        }

        public class LoadAncestorsAndItemResult
        {
            public List<NGObject> Ancestors;
            public T Item;
            public LoadAncestorsAndItemResult(List<NGObject> ancestors, T item)
            {
                this.Ancestors = ancestors;
                this.Item = item;
            }

            public String GetLastUIDofClass(string objectClass)
            {
                // Scans from the end, so the matching entry nearest the item wins; returns "" when
                // no ancestor has the class. Example: for Ancestors [folder A, topic B, folder C],
                // asking for NGFolder returns C.
                for (int i = Ancestors.Count - 1; i >= 0; i--)
                    if (Ancestors[i].ObjectClass == objectClass)
                        return Ancestors[i].ObjectUID;

                return "";
            }


            public String GetLastParagraphUID()
            {
                return GetLastUIDofClass("NGPluginParagraph");
            }

            public String GetLastParagraphStreamUID()
            {
                return GetLastUIDofClass("NGParagraphStream");
            }

            public String GetLastPageUID()
            {
                return GetLastUIDofClass("NGPluginPage");
            }

            public String GetLastFolderOrTopicUID()
            {
                // A topic is preferred over any folder: in the example above this returns B, even
                // though folder C is nearer the end.
                string id = GetLastUIDofClass("NGTopic");
                if (id == "") id = GetLastUIDofClass("NGFolder");
                return id;
            }
        }


        /// <summary>
        /// Its runtime type is what lets OnLoadChildrenSuccess and OnLoadChildrenError tell
        /// QueueLoadChildren callbacks apart from other parameters.
        /// </summary>
        private class LoadChildrenParameters
        {
            public NGQueuedTask.SuccessDelegate<NGItemList<T>> Success;
            public NGQueuedTask.ErrorDelegate Error;

            public LoadChildrenParameters(NGQueuedTask.SuccessDelegate<NGItemList<T>> success, NGQueuedTask.ErrorDelegate error)
            {
                this.Success = success;
                this.Error = error;
            }
        }

        public virtual void QueueLoadAncestorsAndItem(string objectUID, NGQueuedTask.SuccessDelegate<LoadAncestorsAndItemResult> success, NGQueuedTask.ErrorDelegate error)
        {
            // When the item and its ancestors are already cached, success is called synchronously
            // and nothing is queued.
            LoadAncestorsAndItemResult result = LoadCachedAncestorAndItem(objectUID);
            if (result == null)
            {
                // Otherwise the ancestor chain is loaded first, and the list overload below then
                // loads the item's parent list.
                session.FolderController.QueueLoadAncestors(
                    objectUID,
                    delegate(List<NGObject> r) { QueueLoadAncestorsAndItem(r, success, error); },
                    error
                    );
            }
            else
            {
                if (success != null)
                    success(result);
            }
        }

        protected internal virtual LoadAncestorsAndItemResult LoadCachedAncestorAndItem(string objectUID)
        {
            // An item is returned only when the folder controller also has cached ancestors for
            // its parent; otherwise the search goes on through the remaining lists.
            foreach (NGItemList<T> list in itemLists.Values)
                foreach (T item in list.Items)
                    if (item.ObjectUID == objectUID)
                    {
                        List<NGObject> ancestors = session.FolderController.LoadCachedAncestors(item.ParentUID);
                        if (ancestors != null)
                        {
                            // The item itself is appended as the last entry, so GetLastUIDofClass
                            // can also find the item's own class.
                            ancestors.Add(new NGObject(item.ObjectUID, item.ParentUID, item.RevisionUID, item.ObjectClass));
                            return new LoadAncestorsAndItemResult(ancestors, item);
                        }
                    }
            return null;
        }

        public virtual void QueueLoadAncestorsAndItem(List<NGObject> ancestors, NGQueuedTask.SuccessDelegate<LoadAncestorsAndItemResult> success, NGQueuedTask.ErrorDelegate error)
        {
            // The first ancestor of T's class is taken as the item, and the entry just before it
            // as its parent.
            string objectClass = NGObjectController<T>.GetObjectClass();
            string parentUID = "";
            string objectUID = "";

            for (int i = 0; i < ancestors.Count; i++)
                if (ancestors[i].ObjectClass == objectClass)
                {
                    objectUID = ancestors[i].ObjectUID;
                    parentUID = ancestors[i - 1].ObjectUID;
                    break;
                }

            NGItemList<T> list;
            // The list is created directly instead of through the indexer, so the only load
            // started carries the ancestor parameters rather than null ones.
            if (!IsUIDCached(parentUID))
            {
                list = new NGItemList<T>(parentUID);
                itemLists.Add(new NGRevision(parentUID), list);
            }
            else
                list = this[parentUID];

            // An uncached list starts loading. A loaded, failed or loading list is answered
            // through the matching LoadState case in QueueLoadChildren.
            QueueLoadChildren(list, new LoadAncestorsAndItemParameters(success, error, objectUID, ancestors), false, false);
        }
        #endregion

        #region Queued Delete
        public void QueueDelete(T objectToDelete, NGQueuedTask.SuccessDelegate<List<NGObjectChange>> success, NGQueuedTask.ErrorDelegate error)
        {
            itemController.QueueDelete(session.PrimaryQueue, objectToDelete,
                delegate(List<NGObjectChange> r)
                {
                    // The cache is changed only after the server delete succeeds, and only for the
                    // list of the item's own parent revision; the caller's success runs after
                    // that.
                    if (IsUIDCached(objectToDelete.ParentUID, objectToDelete.RevisionUID))
                    {
                        NGItemList<T> list = this[objectToDelete.ParentUID, objectToDelete.RevisionUID];
                        if (list != null)
                            list.Items.Remove(objectToDelete);
                    }

                    if (success != null)
                        success(r);
                },
                error);
        }
        #endregion
    }

    public class NGDuplicateItemProblem
    {
        /// <summary>
        /// The problem handler sets ResolveMode. Keep skips the item, OverWrite deletes the
        /// collision and moves again, CreateNew moves with the flag set.
        /// </summary>
        public enum ResolveModes { Keep, OverWrite, CreateNew }
        public ResolveModes ResolveMode;
        public NGObjectNamed CollidingObject;
    }

    /// <summary>
    /// Holds the name of the file that the problem concerns.
    /// </summary>
    public class NGFormatNotSupportedProblem
    {
        public string Filename;

        public NGFormatNotSupportedProblem(string filename)
        {
            this.Filename = filename;
        }
    }
}
