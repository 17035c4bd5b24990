/*
 * Tracks the objects lying directly in the trash root as Items and wraps the delete, trash and
 * untrash operations of objectsController, all queued on the session's primary queue. Inside its
 * own success or progress callback, each wrapper updates Items and raises the matching event
 * before calling the caller's delegate. Listeners such as the security principal controllers
 * therefore adjust before the caller hears of the result. The multiple-object variants do this
 * once per object, from the progress reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZalvaRo
{
    // The Trash
    //
    // NGTrashController raises events, when ever an object is added/removed.
    // - ObjectRemoved is raised when an object is trashed or deleted
    // - ObjectAdded is raised when objects are untrashed

    public class NGTrashController : NGObjectNamedController<NGObjectNamed>
    {
        /// <summary>
        /// Handlers receive the object that entered or left the trash.
        /// </summary>
        public delegate void ObjectChangeEvent(NGObjectNamed objectChanged);
        public event ObjectChangeEvent ObjectAdded;
        public event ObjectChangeEvent ObjectRemoved;

        /// <summary>
        /// The null check covers an event without subscribers, whose invocation would throw a
        /// NullReferenceException.
        /// </summary>
        private void OnObjectAdded(NGObjectNamed addedObject)
        {
            if (ObjectAdded != null)
                ObjectAdded(addedObject);
        }

        private void OnObjectRemoved(NGObjectNamed removedObject)
        {
            if (ObjectRemoved != null)
                ObjectRemoved(removedObject);
        }
        
        /// <summary>
        /// The fixed UID is the trash root; QueueDeleteMultiple compares parents against the same
        /// literal. The false flag differs from the true passed by NGSecurityPrincipalController.
        /// </summary>
        public NGTrashController(NGSession session)
            : base(session, "w0000000000000000000000000000012", false)
        {
        }

        /// <summary>
        /// Permanent deletion: after the queued delete succeeds, the object leaves Items and
        /// ObjectRemoved fires, then success receives the change list.
        /// </summary>
        public void QueueDelete(NGObjectNamed objectToDelete, NGQueuedTask.SuccessDelegate<List<NGObjectChange>> success, NGQueuedTask.ErrorDelegate error)
        {
            objectsController.QueueDelete(Session.PrimaryQueue, objectToDelete, r =>
            {
                this.Items.Remove(objectToDelete);
                this.OnObjectRemoved(objectToDelete);

                if (success != null)
                    success.Invoke(r);
            }
            , error);
        }

        /// <summary>
        /// ObjectRemoved fires before the object enters Items, so principal controllers drop it
        /// from their lists while the trash gains it.
        /// </summary>
        public void QueueTrash(NGObjectNamed objectToTrash, NGQueuedTask.SuccessDelegate<List<NGObjectChange>> success, NGQueuedTask.ErrorDelegate error)
        {
            objectsController.QueueTrash(Session.PrimaryQueue, objectToTrash, r =>
            {
                this.OnObjectRemoved(objectToTrash);
                this.Items.Add(objectToTrash);

                if (success != null)
                    success.Invoke(r);
            }
            , error);
        }

        /// <summary>
        /// After success the object leaves Items and ObjectAdded fires, which makes principal
        /// controllers reload it; parentObject is passed on unchanged.
        /// </summary>
        public void QueueUnTrash(NGObjectNamed objectToUnTrash, NGObjectNamed parentObject, NGQueuedTask.SuccessDelegate<List<NGObjectChange>> success, NGQueuedTask.ErrorDelegate error)
        {
            objectsController.QueueUnTrash(Session.PrimaryQueue, objectToUnTrash, parentObject, r =>
            {
                this.Items.Remove(objectToUnTrash);
                this.OnObjectAdded(objectToUnTrash);

                if (success != null)
                    success.Invoke(r);
            }
            , error);
        }

        /// <summary>
        /// Same as above with a null parentObject.
        /// </summary>
        public void QueueUnTrash(NGObjectNamed objectToUnTrash, NGQueuedTask.SuccessDelegate<List<NGObjectChange>> success, NGQueuedTask.ErrorDelegate error)
        {
            QueueUnTrash(objectToUnTrash, null, success, error);
        }

        /// <summary>
        /// Only revisionUID and allowTrashedObjects come from the caller; the other flags and the
        /// empty string are fixed for every delete fetch.
        /// </summary>
        public void QueueFetchChildObjectsForDelete(NGObjectNamed parentObject, String revisionUID,
            Boolean allowTrashedObjects,
            NGQueuedTask.SuccessDelegate<List<NGObjectNamed>> success, NGQueuedTask.ErrorDelegate error,
            NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            objectsController.QueueFetchChildObjectsForDelete(Session.PrimaryQueue, parentObject, revisionUID, true, false, true, "", allowTrashedObjects,
                success, error, cancelled, progress);
        }

        public void QueueFetchChildObjectsForDelete(List<NGObjectNamed> parentObjects, String revisionUID,
            Boolean allowTrashedObjects,
            NGQueuedTask.SuccessDelegate<List<NGObjectNamed>> success, NGQueuedTask.ErrorDelegate error,
            NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            objectsController.QueueFetchChildObjectsForDelete(Session.PrimaryQueue, parentObjects, revisionUID, true, false, true, "", allowTrashedObjects,
             success, error, cancelled, progress);
        }

        /// <summary>
        /// objectsController reports each deleted object through the progress callback; this
        /// wrapper updates the trash for that object and then forwards the report.
        /// </summary>
        public void QueueDeleteMultiple(List<NGObjectNamed> objectsToDelete, NGQueuedTask.SuccessDelegate<List<List<NGObjectChange>>> success,
                NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            objectsController.QueueDeleteMultiple(Session.PrimaryQueue, objectsToDelete, success, error, cancelled,
                (int p, object i, ref bool c) =>
                {
                    // Remove from (Root) Trash Collection
                    NGObjectNamed removedObject = i as NGObjectNamed;

                    // Only objects whose parent is the trash root are in Items. Child objects
                    // deleted along with them skip this search but still raise ObjectRemoved.
                    if (removedObject.ParentUID == "w0000000000000000000000000000012")
                        foreach (NGObjectNamed itemToRemove
                            in this.Items)
                        {
                            if (itemToRemove.ObjectUID == removedObject.ObjectUID)
                            {
                                this.Items.Remove(itemToRemove);
                                break;
                            }
                        }

                    OnObjectRemoved(removedObject);

                    // c is passed by ref, so a change the caller's delegate makes to it reaches
                    // objectsController.
                    if (progress != null)
                        progress(p, i, ref c);

                });
        }

        /// <summary>
        /// Each progress report carries a ProgressAdditionalInformationDelete with the object and
        /// its changes. The object is announced as removed, refreshed from the changes and added to
        /// Items.
        /// </summary>
        public void QueueTrashMultiple(List<NGObjectNamed> objectsToTrash, NGQueuedTask.SuccessDelegate<List<List<NGObjectChange>>> success,
                NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            objectsController.QueueTrashMultiple(Session.PrimaryQueue, objectsToTrash, success, error, cancelled
                , (int p, object i, ref bool c) =>
                {
                    // Add to (Root) Trash Collection
                    NGObjectController<NGObjectNamed>.ProgressAdditionalInformationDelete progressInfo = i as NGObjectController<NGObjectNamed>.ProgressAdditionalInformationDelete;

                    this.OnObjectRemoved(progressInfo.ngObject);

                    // Values from the first reported change are copied onto the object; with an
                    // empty list it keeps its previous values and is still added.
                    if (progressInfo.objectChanges.Count > 0)
                    {
                        progressInfo.ngObject.ParentUID = progressInfo.objectChanges[0].ParentUID;
                        progressInfo.ngObject.Owner = progressInfo.objectChanges[0].Owner;
                        progressInfo.ngObject.OwnerGroup = progressInfo.objectChanges[0].OwnerGroup;
                        progressInfo.ngObject.ChangeDate = progressInfo.objectChanges[0].ChangeDate;
                    }

                    this.Items.Add(progressInfo.ngObject);
                    
                    if (progress != null)
                        progress(p, i, ref c);   
                });
        }


        /// <summary>
        /// Mirrors QueueTrashMultiple: per object the fields are refreshed from the first change,
        /// ObjectAdded fires with the new values already set, and the object then leaves Items.
        /// </summary>
        public void QueueUnTrashMultiple(List<NGObjectNamed> objectsToUnTrash, NGObjectNamed parentObject, 
            NGQueuedTask.SuccessDelegate<List<List<NGObjectChange>>> success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            objectsController.QueueUnTrashMultiple(Session.PrimaryQueue, objectsToUnTrash, parentObject, success, error, cancelled
                , (int p, object i, ref bool c) =>
                {
                    NGObjectController<NGObjectNamed>.ProgressAdditionalInformationDelete progressInfo = i as NGObjectController<NGObjectNamed>.ProgressAdditionalInformationDelete;

                    if (progressInfo.objectChanges.Count > 0)
                    {
                        progressInfo.ngObject.ParentUID = progressInfo.objectChanges[0].ParentUID;
                        progressInfo.ngObject.Owner = progressInfo.objectChanges[0].Owner;
                        progressInfo.ngObject.OwnerGroup = progressInfo.objectChanges[0].OwnerGroup;
                        progressInfo.ngObject.ChangeDate = progressInfo.objectChanges[0].ChangeDate;
                    }

                    // Like the single untrash, this raises ObjectAdded, so the principal
                    // controllers reload the object.
                    this.OnObjectAdded(progressInfo.ngObject);

                    this.Items.Remove(progressInfo.ngObject);

                    if (progress != null)
                        progress(p, i, ref c);   
                });
        }

        /// <summary>
        /// Same as above with a null parentObject.
        /// </summary>
        public void QueueUnTrashMultiple(List<NGObjectNamed> objectsToUnTrash,
            NGQueuedTask.SuccessDelegate<List<List<NGObjectChange>>> success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            QueueUnTrashMultiple(objectsToUnTrash, null, success, error, cancelled, progress);
        }
    }
}
