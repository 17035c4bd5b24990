/*
 * Keeps an in-memory tree of folders and topics under Root, loads children lazily through the
 * session's primary queue, and keeps the tree in step with the trash controller's events.
 * QueueLoadChildren follows each folder's LoadStateChildren, either queuing a load or answering
 * from the state already reached. Loads end in HandleLoadChildrenSuccess or
 * HandleLoadChildrenError, which update the folder and pass on to OnLoadChildrenSuccess or
 * OnLoadChildrenError. Those raise the public events and then route on the type of the caller's
 * parameter object: LoadChildrenParameters call the caller's callbacks, and LoadAncestorParameters
 * continue a walk down a list of ancestors, one level per load. GetFolder searches only the loaded
 * tree, so Root must be loaded before most calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;



namespace ZalvaRo
{
    public class NGFolderController
    {
        public NGSession Session;
        /// <summary>
        /// The class name is read from the NGObjectMappedAttribute on NGFolder, including inherited
        /// attributes, on every access; it is an empty string when the attribute is absent. The
        /// topic property below does the same for NGTopic.
        /// </summary>
        public string HandeldObjectClassFolder
        {
            get
            {
                var omes =Attribute.GetCustomAttribute(typeof(NGFolder), typeof(NGObjectMappedAttribute), true);
                if (omes == null)
                    return "";
                return ((NGObjectMappedAttribute)omes).ObjectClass;
            }
        }
        public string HandeldObjectClassTopic
        {
            get
            {
                var omes = Attribute.GetCustomAttribute(typeof(NGTopic), typeof(NGObjectMappedAttribute), true);
                if (omes == null)
                    return "";
                return ((NGObjectMappedAttribute)omes).ObjectClass;
            }
        }
        /// <summary>
        /// FindFolder dereferences its starting folder, so GetFolder needs Root to be set first, by
        /// LoadRoot or by assignment.
        /// </summary>
        public NGFolder Root { get; set; }

        private NGObjectController<NGFolder> folderController;
        private NGObjectController<NGTopic> topicController;

        /// <summary>
        /// Both events fire for every completion, including those answered from cached state, and
        /// receive the caller's own parameters rather than the FolderParameters wrapper.
        /// </summary>
        public event Action<NGFolder, object> LoadChildrenSuccess;
        public event Action<NGFolder, Exception, object> LoadChildrenError;

        #region Constructor and Destructor
        public NGFolderController(NGSession session)
        {
            Session = session;
            folderController = new NGObjectController<NGFolder>(session);
            topicController = new NGObjectController<NGTopic>(session);
            AttachEvents();
        }

        ~NGFolderController()
        {
            // Removes the trash handlers that the constructor attached.
            DetachEvents();
        }
        #endregion

        #region Handling Events
        private void AttachEvents()
        {
            Session.TrashController.ObjectAdded += HandleObjectUntrashed;
            Session.TrashController.ObjectRemoved += HandleObjectRemoved;
        }

        private void DetachEvents()
        {
            Session.TrashController.ObjectAdded -= HandleObjectUntrashed;
            Session.TrashController.ObjectRemoved -= HandleObjectRemoved;
        }

        private void HandleObjectUntrashed(NGObjectNamed untrashedObject)
        {
            // A restored folder or topic is inserted only when its parent is already in the loaded
            // tree. The object is loaded again and appended to the parent's Children, and load
            // errors are not reported.
            if (untrashedObject.ObjectClass == HandeldObjectClassFolder)
            {
                NGFolder parentFolder = GetFolder(untrashedObject.ParentUID);
                if (parentFolder != null)// parentFolder is already in the tree and has been unfolded
                    folderController.QueueLoad(Session.PrimaryQueue,
                        untrashedObject.ObjectUID, "", true, true, true
                        , delegate(NGFolder r) { parentFolder.Children.Add(r);}
                        , null);
            }
            if (untrashedObject.ObjectClass == HandeldObjectClassTopic)
            {
                NGFolder parentFolder = GetFolder(untrashedObject.ParentUID);
                if (parentFolder != null)// parentFolder is already in the tree and has been unfolded
                    topicController.QueueLoad(Session.PrimaryQueue,
                        untrashedObject.ObjectUID, "", true, true, true
                        , delegate(NGTopic r) { parentFolder.Children.Add(r); }
                        , null);
            }
        }

        private void HandleObjectRemoved(NGObjectNamed trashedObject)
        {
            // A trashed folder or topic is removed from its parent's Children, which drops its
            // loaded subtree from the tree, but only when both the folder and its parent are
            // found.
            if (trashedObject.ObjectClass == HandeldObjectClassFolder || 
            trashedObject.ObjectClass ==HandeldObjectClassTopic )
            {
                NGFolder removedFolder = GetFolder(trashedObject.ObjectUID);
                if (removedFolder != null)
                {
                    NGFolder parentFolder = GetFolder(removedFolder.ParentUID);
                    if (parentFolder != null)
                        parentFolder.Children.Remove(removedFolder);
                }

            }
        }
        #endregion

        #region Load()/Root
        /// <summary>
        /// Loads the root folder for the session, in order to retrieve the first level of folders.
        /// </summary>
        public void LoadRoot()
        {
            // The whole tree is replaced synchronously, so folders loaded under the previous Root
            // are no longer found by GetFolder.
            Root = folderController.Load("w0000000000000000000000000000000", "", true, true, true);
        }
        #endregion

        #region LoadChildren()
        /// <summary>
        /// Loads the children of the root folder.
        /// </summary>
        public void LoadChildObjects()
        {
            // Loads the children of the same fixed UID synchronously and feeds them through
            // HandleLoadChildrenSuccess with Root as parent, so Root.Children is replaced and
            // LoadChildrenSuccess fires with null parameters.
            HandleLoadChildrenSuccess(folderController.LoadChildObjects<NGFolder>("w0000000000000000000000000000000", "", true, true, true, null, false),
                new FolderParameters(Root, null));
        }

        public void QueueLoadChildren(NGFolder parentFolder, NGQueuedTask.SuccessDelegate<NGFolder> success, NGQueuedTask.ErrorDelegate error, bool forceReload)
        {
            // The callbacks are wrapped in LoadChildrenParameters so that OnLoadChildrenSuccess
            // and OnLoadChildrenError can route the result back to them.
            QueueLoadChildren(parentFolder, new LoadChildrenParameters(success,error), forceReload);
        }

        public void QueueLoadChildren(NGFolder parentFolder, object parameters, bool forceReload)
        {
            // A null folder means Root.
            if (parentFolder == null)
                parentFolder = Root;

            // A new load is queued only for a folder never loaded or when forceReload is set;
            // forceReload queues another load even while one is already running. The state is set
            // to Loading before queuing.
            if (parentFolder.LoadStateChildren == NGObject.LoadStates.NotInitialized || forceReload)
            {
                parentFolder.LoadStateChildren = NGObject.LoadStates.Loading;
                // SubFolderClass chooses the controller, so children of a folder whose
                // SubFolderClass is "NGTopic" are loaded as NGTopic objects.
                if (parentFolder.SubFolderClass == "NGTopic")
                    topicController.QueueLoadChildObjects<NGTopic>(Session.PrimaryQueue, parentFolder.ObjectUID, "", true, true, true, null, false
                        , HandleLoadChildrenSuccess
                        , HandleLoadChildrenError
                        ,new FolderParameters(parentFolder,parameters)
                        );
                else
                    folderController.QueueLoadChildObjects<NGFolder>(Session.PrimaryQueue, parentFolder.ObjectUID, "", true, true, true, null, false
                        , HandleLoadChildrenSuccess
                        , HandleLoadChildrenError
                        ,new FolderParameters(parentFolder,parameters)
                        );
            }
            else
            {
                // Normal and Error states are answered at once from the cached children or the
                // stored error. For Loading, the answer is put off to a queued task that runs
                // ReQueueLoadChildren.
                switch (parentFolder.LoadStateChildren)
                {
                    case NGObject.LoadStates.Normal:
                        OnLoadChildrenSuccess(parentFolder, parameters);
                        break;
                    case NGObject.LoadStates.Error:
                        OnLoadChildrenError(parentFolder, parentFolder.Error, parameters);
                        break;
                    case NGObject.LoadStates.Loading:
                        Session.PrimaryQueue.Add(new NGSimpleQueuedTask<NGFolder,object>(
                            ReQueueLoadChildren,parentFolder,parameters));
                        break;
                }
           }
        }
        public void ReQueueLoadChildren(NGFolder parentFolder, object parameters)
        {
        {
            // Only Normal and Error produce a callback, so if the folder is in any other state
            // when the task runs, nothing is reported.
            switch (parentFolder.LoadStateChildren)
                {
                    case NGObject.LoadStates.Normal:
                        OnLoadChildrenSuccess(parentFolder, parameters);
                        break;
                    case NGObject.LoadStates.Error:
                        OnLoadChildrenError(parentFolder, parentFolder.Error, parameters);
                        break;
                }
            }
        }


        public void HandleLoadChildrenSuccess<T>(List<T> results, object parameter) where T:NGFolder
        {
            // The results are first sorted with their default ordering; for a topic parent,
            // NG.SortItems then reorders them using the topic's SortManualTopics.
            results.Sort();
            FolderParameters parameters = (FolderParameters)parameter;
            NGFolder parentFolder = parameters.parentFolder;
            NGTopic parentTopic = parentFolder as NGTopic;
            if (parentTopic!=null)
                NG.SortItems(results, parentTopic.SortManualTopics);
            parentFolder.LoadStateChildren = NGObject.LoadStates.Normal;
            // Children are cleared before refilling, so a reload replaces the previous children
            // instead of adding them twice.
            parentFolder.Children.Clear();
            foreach (T item in results)
            {
                NGFolder folderItem = item;
                parentFolder.Children.Add(folderItem);
            }
            // ChildrenForTreeView is announced on the parent folder, and the caller's own
            // parameters are then unwrapped from FolderParameters.
            parentFolder.OnPropertyChanged("ChildrenForTreeView");
            OnLoadChildrenSuccess(parentFolder, parameters.parameters);
        }

        public void HandleLoadChildrenError(Exception ex, object parameter)
        {
            FolderParameters parameters = (FolderParameters)parameter;
            NGFolder parentFolder=parameters.parentFolder;
            // The error is stored on the folder, so later QueueLoadChildren calls report it
            // without loading again until forceReload is used.
            parentFolder.Error = ex;
            parentFolder.LoadStateChildren = NGObject.LoadStates.Error;
            OnLoadChildrenError(parentFolder, ex, parameters.parameters);
        }


        public void OnLoadChildrenSuccess(NGFolder parentFolder, object parameters)
        {
            // The events fire before parameter-specific routing; null or other parameter objects
            // get only the events.
            if (LoadChildrenSuccess != null)
                LoadChildrenSuccess(parentFolder,parameters);
            if (parameters is LoadAncestorParameters)
                HandleLoadChildrenSuccessForAncestors(parentFolder, (LoadAncestorParameters)parameters);
            if (parameters is LoadChildrenParameters)
                HandleLoadChildrenSuccessForLoadChildren(parentFolder, (LoadChildrenParameters)parameters);
        }

        private void HandleLoadChildrenSuccessForLoadChildren(NGFolder parentFolder, LoadChildrenParameters loadChildrenParameters)
        {
            if (loadChildrenParameters.Success != null)
                loadChildrenParameters.Success(parentFolder);
        }

        public void OnLoadChildrenError(NGFolder parentFolder,Exception ex, object parameters)
        {
            if (LoadChildrenError != null)
                LoadChildrenError(parentFolder, ex, parameters);
            if (parameters is LoadAncestorParameters)
                HandleLoadChildrenErrorForAncestors(parentFolder, ex, (LoadAncestorParameters)parameters);
            if (parameters is LoadChildrenParameters)
                HandleLoadChildrenErrorForLoadChildren(ex, (LoadChildrenParameters)parameters);
        }

        private void HandleLoadChildrenErrorForLoadChildren(Exception ex, LoadChildrenParameters loadChildrenParameters)
        {
            if (loadChildrenParameters.Error != null)
                loadChildrenParameters.Error(ex);
        }
        #endregion

        #region Queue*()
        public void QueueMove(NGFolder folderToMove, NGFolder parentFolder, NGQueuedTask.SuccessDelegate<List<NGObjectChange>> success, NGQueuedTask.ErrorDelegate error)
        {
            // The old parent is looked up in the loaded tree when the move is queued, from the
            // folder's ParentUID at that time, and the tree is updated only when the move
            // succeeds.
            NGFolder oldParent = GetFolder(folderToMove.ParentUID);
               
            folderController.QueueMove(Session.PrimaryQueue,
                folderToMove, parentFolder, false,
                delegate(List<NGObjectChange> r)
                {
                    oldParent.Children.Remove(folderToMove);
                    parentFolder.Children.Add(folderToMove);
                    if (success != null)
                        success(r);
                },
                error
                );
        }

        public void QueueSave(NGFolder folder, bool saveProperties, bool saveGrants, bool changeOwner, NGQueuedTask.SuccessDelegate<NGObjectChange> success, NGQueuedTask.ErrorDelegate error)
        {
            // The runtime type picks the controller, so topics are saved through the topic
            // controller; the trailing false argument is the same for both.
            if (folder is NGTopic)
                topicController.QueueSave(Session.PrimaryQueue, (NGTopic)folder, saveProperties, saveGrants, changeOwner, false, success, error);
            else
                folderController.QueueSave(Session.PrimaryQueue, folder, saveProperties, saveGrants, changeOwner, false, success, error);
        }

        public void QueueSave(NGFolder folder, bool saveProperties, bool saveGrants, bool changeOwner, NGQueuedTask.SuccessDelegateWithParameters<NGObjectChange> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameters)
        {
            // The caller's parameters are wrapped in FolderParameters together with the folder,
            // and that wrapper is what the callbacks receive.
            if (folder is NGTopic)
                topicController.QueueSave(Session.PrimaryQueue, (NGTopic)folder, saveProperties, saveGrants, changeOwner, false, success, error, new FolderParameters(folder, callParameters));
            else
                folderController.QueueSave(Session.PrimaryQueue, folder, saveProperties, saveGrants, changeOwner, false, success, error,new FolderParameters(folder,callParameters));
        }
        #endregion

        /// <summary>
        /// Retrieves a folder by its UID from the tree of loaded folders
        /// </summary>
        public NGFolder GetFolder(string objectUID)
        {
            return FindFolder(objectUID, Root);
        }

        private NGFolder FindFolder(string objectUID, NGFolder parentFolder)
        {
            // A depth-first, pre-order search over loaded children that returns the first match,
            // so its cost grows with the size of the loaded tree.
            if (parentFolder.ObjectUID == objectUID)
                return parentFolder;
            foreach (NGFolder item in parentFolder.Children)
            {
                NGFolder resultFolder = FindFolder(objectUID, item);
                if (resultFolder != null)
                    return resultFolder;
            }
            return null;

        }
        
        public List<NGObject> LoadAncestors(string objectUID, string revisionUID)
        {
            // Runs synchronously with a new general object controller for each call;
            // QueueLoadAncestors runs it inside a queued task.
            NGObjectController<NGObject> objectController = new NGObjectController<NGObject>(Session);
            List<NGObject> ancestors=objectController.LoadAncestors(objectUID, revisionUID, false, false, false);
            return ancestors;
        }

        protected internal List<NGObject> LoadCachedAncestors(string objectUID)
        {
            // Builds the path from the loaded tree alone, and any missing link returns null so
            // that QueueLoadAncestors falls back to the server.
            List<NGObject> ancestors = new List<NGObject>();
            
            NGFolder folder = GetFolder(objectUID);
            if (folder == null)
            {
                return null;
            }
            else
                ancestors.Add(new NGObject(folder.ObjectUID, folder.ParentUID, folder.RevisionUID, folder.ObjectClass));

            // The walk stops at an empty ParentUID. For example, B under A under Root collects B,
            // A, Root and is reversed to Root, A, B, so the top ancestor comes first; each step is
            // a full GetFolder search.
            while (folder.ParentUID != string.Empty)
            {
                folder = GetFolder(folder.ParentUID);
                if (folder == null)
                {
                    return null;
                }
                else
                    ancestors.Add(new NGObject(folder.ObjectUID, folder.ParentUID, folder.RevisionUID, folder.ObjectClass));
            }
            ancestors.Reverse();
            return ancestors;
        }
        public void QueueLoadAncestors(string objectUID, NGQueuedTask.SuccessDelegate<List<NGObject>> success, NGQueuedTask.ErrorDelegate error)
        {
            // A path found in the tree is reported synchronously. Otherwise the path is loaded in
            // a primary queue task, and the descent starts at Root, with LoadAncestorParameters
            // positioned at index 0.
            List<NGObject> ancestors = LoadCachedAncestors(objectUID);
            if (ancestors != null)
            {
                if (success != null)
                    success(ancestors);
            }
            else
            {                
                NGQueuedTask loadAncestorsTask = new NGQueuedTask<string, string, List<NGObject>>(
                    LoadAncestors, objectUID, "",
                    delegate(List<NGObject> r)
                    {
                        LoadAncestorParameters parameters = new LoadAncestorParameters(success, error, r);
                        QueueLoadChildren(Root, parameters, false);
                    }
                    , error);
                Session.PrimaryQueue.Add(loadAncestorsTask);
            }            
        }
                
        private void HandleLoadChildrenSuccessForAncestors(NGFolder parentFolder, LoadAncestorParameters loadAncestorParameters)
        {
            // Index 0 is taken to be the folder whose children were just loaded, so each step
            // advances first and then searches that folder's children. For example, with Root, A,
            // B and a document, the walk loads Root, A and B and stops at the document's class to
            // report success.
            if (loadAncestorParameters.NextAcestor() &&
                (loadAncestorParameters.CurrentAncestor.ObjectClass == "NGFolder"||
                loadAncestorParameters.CurrentAncestor.ObjectClass == "NGTopic"))
            {
                NGFolder nextParentFolder = null;
                foreach (NGFolder folder in parentFolder.Children)
                    if (folder.ObjectUID == loadAncestorParameters.CurrentAncestor.ObjectUID)
                    {
                        nextParentFolder = folder;
                        break;
                    }
                // When the next ancestor is not among the loaded children, the walk stops without
                // calling either callback.
                if (nextParentFolder != null)
                    QueueLoadChildren(nextParentFolder, loadAncestorParameters, false);
            }
            else
            {
                if (loadAncestorParameters.Success != null)
                    loadAncestorParameters.Success(loadAncestorParameters.Ancestors);
            }
        }
        private void HandleLoadChildrenErrorForAncestors(NGFolder parentFolder, Exception ex, LoadAncestorParameters loadAncestorParameters)
        {
            if (loadAncestorParameters.Error != null)
                loadAncestorParameters.Error(ex);
        }
        /// <summary>
        /// Carries the folder through a queued call together with the caller's own parameter
        /// object, which OnLoadChildrenSuccess and OnLoadChildrenError later route on.
        /// </summary>
        private class FolderParameters
        {
            public NGFolder parentFolder;
            public object parameters;

            public FolderParameters(NGFolder parentFolder,object parameters)
	        {
                this.parentFolder = parentFolder;
                this.parameters = parameters;
	        }
        }
        private class LoadChildrenParameters
        {
            public NGQueuedTask.SuccessDelegate<NGFolder> Success;
            public NGQueuedTask.ErrorDelegate Error;
            
            public LoadChildrenParameters
                (
                NGQueuedTask.SuccessDelegate<NGFolder> success,
                NGQueuedTask.ErrorDelegate error
                )
            {
                Success = success;
                Error = error;
            }
        }

        /// <summary>
        /// Holds the state of one ancestor walk, so it must not be shared between walks.
        /// </summary>
        private class LoadAncestorParameters
        {
            public NGQueuedTask.SuccessDelegate<List<NGObject>> Success;
            public NGQueuedTask.ErrorDelegate Error;
            public List<NGObject> Ancestors;
            public int CurrentPostition;

            /// <summary>
            /// Advances before checking, so the first call moves from index 0 to 1, and the call
            /// returns false once past the last ancestor.
            /// </summary>
            public bool NextAcestor()
            {
                CurrentPostition++;
                return (CurrentPostition < Ancestors.Count);                         
            }

            public NGObject CurrentAncestor
            {
                get 
                {
                    return Ancestors[CurrentPostition];
                }
            }

            public LoadAncestorParameters
                (
                NGQueuedTask.SuccessDelegate<List<NGObject>> success,
                NGQueuedTask.ErrorDelegate error,
                List<NGObject> ancestors
                )
            {
                Success = success;
                Ancestors = ancestors;
                Error = error;
                CurrentPostition = 0;
            }
        }
    }    
}
