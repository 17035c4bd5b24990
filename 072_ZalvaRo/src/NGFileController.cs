/*
 * Imports local files as new objects of type T and attaches them to a file list, through a task
 * that QueueImportFiles puts on the session's primary queue. Inside that task, ImportFiles builds
 * each object with CreateNewFile, saves it through itemController, and reports unsupported formats
 * and duplicates through the problem callback. After each save it reports progress with the saved
 * object and its change result. The progress wrapper in QueueImportFiles applies that result to
 * the object, merges it into the list by ObjectUID, and calls HandleAddedObject, which queues
 * uploads of the object's file properties on the secondary queue. Downloads go through
 * itemController on the secondary queue.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace ZalvaRo
{
    public class NGFileController<T> : NGItemListController<T> where T : NGFile, new()
    {
        public NGFileController(NGSession session)
            : base(session)
        {
        }

        /// <summary>
        /// The caller's progress callback is wrapped, so each saved file is first merged into
        /// fileList and only then passed on with the same position, payload and cancel flag.
        /// </summary>
        public void QueueImportFiles(List<NGFileImportData> importDatas, NGItemList<T> fileList, NGQueuedTask.SuccessDelegate<List<T>> success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate canceled, NGQueuedTaskWithProgress.ProgressDelegate progress, NGQueuedTaskWithProgressAndProblem.ProblemDelegate problem)
        {          
            NGQueuedTaskWithProgressAndProblem<List<NGFileImportData>, NGItemList<T>, List<T>> task;
            task = new NGQueuedTaskWithProgressAndProblem<List<NGFileImportData>, NGItemList<T>, List<T> >(ImportFiles, importDatas, fileList, success, error, canceled, 
                delegate(int p, object o, ref bool c)
                {
                    // The payload is the ProgressAdditionalInformationSave that ImportFiles builds
                    // for every progress report.
                    NGObjectController<T>.ProgressAdditionalInformationSave resultObject = o as NGObjectController<T>.ProgressAdditionalInformationSave;
                    NGObjectChange result=resultObject.objectChange;
                    T ngObject=resultObject.ngObject;

                    // Only an insert assigns the UID and creation date from the server result; an
                    // overwrite keeps the UID already set from the collision.
                    if (result.ChangeType == NGObjectChange.ChangeTypes.Insert)
                    {
                        ngObject.ObjectUID = result.ObjectUID;
                        ngObject.CreationDate = result.ChangeDate;
                    }
                    // Properties are updated from the change and then loaded, and the change date
                    // and file states are applied before the object is marked as normally loaded.
                    itemController.UpdatePropertiesFromObjectChange(ngObject, result);
                    itemController.LoadProperties(ngObject);
                    ngObject.ChangeDate = result.ChangeDate;
                    itemController.UpdateFileStateServer(ngObject, result);
                    itemController.UpdateFileStateLocalCache(ngObject);
                    
                    ngObject.LoadState = NGObject.LoadStates.Normal;

                    // The loop does not break, so every entry sharing the UID is replaced; for
                    // example, an overwrite of an existing file replaces its list entry instead of
                    // adding a second one.
                    bool replaced=false;
                    for (int i = 0; i < fileList.Items.Count; i++)
                        if (fileList.Items[i].ObjectUID == ngObject.ObjectUID)
                        {
                            replaced = true;
                            fileList.Items[i] = ngObject;
                        }
                    if (!replaced)
                        fileList.Items.Add(ngObject);
                    // Uploads of file properties are queued before the caller's progress callback
                    // runs.
                    HandleAddedObject(ngObject);
                    if (progress != null)
                        progress(p, o, ref c);
                }
                
                , problem
                );
            session.PrimaryQueue.Add(task);
        }

        public void QueueDownloadFile(T relatedObject, NGFileData fileData, NGQueuedTask.SuccessDelegate<bool> success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            // Downloads are handed to itemController on the session's secondary queue, while
            // imports use the primary queue.
            itemController.QueueDownloadFile(session.SecondaryQueue, relatedObject, fileData, success, error, cancelled, progress);
        }

        /// <summary>
        /// Queues the download of a file into the local cache without callbacks.
        /// </summary>
        public void QueueDownloadFile(T relatedObject, NGFileData fileData)
        {
            QueueDownloadFile(relatedObject, fileData, null, null, null, null);
        }

        /// <summary>
        /// This builds an unsaved object, and an NGFormatNotSupportedException raised while
        /// building it is caught by ImportFiles, which then skips the file. It is virtual, so
        /// subclasses can change how the object is built.
        /// </summary>
        public virtual T CreateNewFile(NGFileImportData importData,string parentUID)
        {
            T newFile = new T();
            newFile.ParentUID = parentUID;
            newFile.File.ImportFile(importData.Filename);
            newFile.FileSize = (int)new FileInfo(importData.Filename).Length;
            // Only the file name part of the path is kept as the object's name, passed through
            // NG.SafeFilename.
            newFile.Name = NG.SafeFilename(Path.GetFileName(importData.Filename), true);
            
            newFile.Owner = session.UserUID;
            newFile.OwnerGroup = session.MainGroupUID;
            // Caption and summary are copied only when given, otherwise the new object keeps its
            // defaults.
            if (importData.Caption != null)
                newFile.Caption=importData.Caption;
            if (importData.Summary != null)
                newFile.Summary = importData.Summary;

            // GetFolder searches only the loaded folder tree, so the five permissions are copied
            // only when the parent folder has been loaded; otherwise the object keeps its own
            // defaults.
            NGFolder parentFolder = session.FolderController.GetFolder(parentUID);
            if (parentFolder != null)// copy permissions from parent
            {
                newFile.Permissions[NGObject.GrantAction.View] = parentFolder.Permissions[NGObject.GrantAction.View];
                newFile.Permissions[NGObject.GrantAction.Modify] = parentFolder.Permissions[NGObject.GrantAction.Modify];
                newFile.Permissions[NGObject.GrantAction.Add] = parentFolder.Permissions[NGObject.GrantAction.Add];
                newFile.Permissions[NGObject.GrantAction.Delete] = parentFolder.Permissions[NGObject.GrantAction.Delete];
                newFile.Permissions[NGObject.GrantAction.Admin] = parentFolder.Permissions[NGObject.GrantAction.Admin];
            }

            return newFile;
        }

        /// <summary>
        /// Positions count from 1, so with three files the progress positions are 1, 2 and 3; the
        /// cancel flag can be set by either the progress or the problem callback.
        /// </summary>
        private List<T> ImportFiles(List<NGFileImportData> importDatas, NGItemList<T> fileList, NGQueuedTaskWithProgress.ProgressDelegate progress, NGQueuedTaskWithProgressAndProblem.ProblemDelegate problem)
        {
            int position = 0;
            bool cancel = false;
            List<T> fileListNew = new List<T>();
          
            foreach (NGFileImportData importData in importDatas)
            {
                position++;
                
                T newFile;
                try
                {
                    newFile = CreateNewFile(importData, fileList.ParentUID);
                }
                catch (NGFormatNotSupportedException ex)
                {
                    // An unsupported format is reported as a problem, and the file is skipped
                    // unless the callback sets cancel, which ends the whole import.
                    if (problem != null)
                    {
                        object formatProblem = new NGFormatNotSupportedProblem(ex.Filename);
                        problem(ref formatProblem, ref cancel);
                    }
                    if (cancel)
                        break;
                    continue;
                }
                NGObjectChange result=null;
                try
                {
                    // A successful save is reported at once with the object and its change result,
                    // which feed the merge in QueueImportFiles.
                    result = itemController.Save(newFile, true, false, false, false, false);
                    fileListNew.Add(newFile);
                    if (progress != null)
                        progress(position,
                            new NGObjectController<T>.ProgressAdditionalInformationSave(newFile, result),
                            ref cancel);
                }
                catch (NGRestDuplicateValueException ex)
                {
                    // Without a problem handler the duplicate exception is rethrown, so the task
                    // fails instead of skipping the file.
                    if (problem != null)
                    {
                        NGDuplicateItemProblem dip = new NGDuplicateItemProblem();
                        dip.CollidingObject = newFile;
                        object duplicateProblem = dip;
                        problem(ref duplicateProblem, ref cancel);
                        if (!cancel)
                        {        
                            // OverWrite takes the UID of the first collision and saves again.
                            // CreateNew saves with a call that differs from the first only in its
                            // fifth argument. Any other resolve mode leaves the file unsaved and
                            // unreported.
                            switch (dip.ResolveMode)
                            {
                                case NGDuplicateItemProblem.ResolveModes.OverWrite:
                                    newFile.ObjectUID = ex.Collisions[0].ObjectUID;
                                    result=itemController.Save(newFile, true, false, false, false, false);
                                    fileListNew.Add(newFile);
                                    if (progress != null)
                                        progress(position,
                                            new NGObjectController<T>.ProgressAdditionalInformationSave(newFile, result),
                                            ref cancel);
                                    break;
                                case NGDuplicateItemProblem.ResolveModes.CreateNew:
                                    result = itemController.Save(newFile, true, false, false, true, false);
                                    fileListNew.Add(newFile);
                                    if (progress != null)
                                        progress(position,
                                            new NGObjectController<T>.ProgressAdditionalInformationSave(newFile, result),
                                            ref cancel);
                                    break;
                            }

                        }
                    }
                    else
                        throw ex;
                }

                if (cancel)
                    break;
            }
            // A cancelled import returns null, even though files saved before the cancel were
            // already reported through progress and merged into the list.
            if (cancel)
                return null;
            else
                return fileListNew;
        }

        /// <summary>
        /// Queues the upload of the files referenced by the properties of an added object
        /// </summary>
        protected override void HandleAddedObject(T addObject)
        {
            // One upload is queued per property of type TypeFile, with no callbacks attached.
            foreach (NGProperty property in addObject.Properties)
                if (property.Type == NGProperty.PropertyTypes.TypeFile)
                    itemController.QueueUploadFile(session.SecondaryQueue, addObject, property.FileData, null, null, null, null);
        }
    }
}
