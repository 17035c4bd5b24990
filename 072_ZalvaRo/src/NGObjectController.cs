/*
 * Bridges typed NGObject subclasses and a REST object store. Each operation builds a REST action,
 * gives it the shared Session and the language list, and runs it synchronously. Each Queue*
 * variant wraps the same synchronous method in a queued task and updates the object's state in its
 * success or error callbacks. Attribute-marked members are flattened into the generic Properties
 * list by SaveProperties before a save and rebuilt from it by LoadProperties after a load, with
 * object class and domains read from T by reflection. File-typed properties also track server and
 * local-cache state, which loads, saves and the upload and download queues update. Batch methods
 * report every step to a progress delegate whose ref flag can cancel the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace ZalvaRo
{
	/// <summary>
	/// Typed controller for T. T needs a parameterless constructor because Load creates a fresh
	/// instance before filling it from the server.
	/// </summary>
	public class NGObjectController<T> where T: NGObject, new()
	{
		/// <summary>
		/// Progress payload passed by TrashMultiple and UnTrashMultiple: the object just processed
		/// and the change list the server returned for it.
		/// </summary>
		public class ProgressAdditionalInformationDelete
		{
			public T ngObject;
			public List<NGObjectChange> objectChanges;

			public ProgressAdditionalInformationDelete(T ngObject, List<NGObjectChange> objectChanges)
			{
				this.ngObject = ngObject;
				this.objectChanges = objectChanges;
			}
		}
		/// <summary>
		/// Progress payload passed by SaveMultiple, pairing each saved object with the single
		/// change record returned for it.
		/// </summary>
		public class ProgressAdditionalInformationSave
		{
			public T ngObject;
			public NGObjectChange objectChange;

			public ProgressAdditionalInformationSave(T ngObject, NGObjectChange objectChange)
			{
				this.ngObject = ngObject;
				this.objectChange = objectChange;
			}
		}
		/// <summary>
		/// Holder for a moved item, its change list and the parent identifiers before and after the
		/// move.
		/// </summary>
		public class ProgressAdditionalInformationMove
		{
			public T movedItem;
			public string oldParentUID;
			public string newParentUID;
			public List<NGObjectChange> objectChanges;

			public ProgressAdditionalInformationMove(T movedItem, List<NGObjectChange> objectChanges, string oldParentUID, string newParentUID)
			{
				this.movedItem = movedItem;
				this.oldParentUID = oldParentUID;
				this.newParentUID = newParentUID;
				this.objectChanges = objectChanges;
			}
		}
		/// <summary>
		/// Holder for an original item, its copy and the parent identifiers before and after the
		/// copy.
		/// </summary>
		public class ProgressAdditionalInformationCopy
		{
			public T originalItem;
			public T copiedItem;
			public string oldParentUID;
			public string newParentUID;

			public ProgressAdditionalInformationCopy(T originalItem, T copiedItem, string oldParentUID, string newParentUID)
			{
				this.originalItem = originalItem;
				this.copiedItem = copiedItem;
				this.oldParentUID = oldParentUID;
				this.newParentUID = newParentUID;
			}
		}
		/// <summary>
		/// Builds the language list sent with loads, queries and saves: the fixed "--" code, which
		/// is also the language stamped on every non-localized mapped attribute, followed by the
		/// controller's LocalizedLang. A new list is built on each call, so no two actions share
		/// one instance.
		/// </summary>
		private static List<string> GetLocalizedAndNeutralLangs(string localizedLang)
		{
			return new List<string>() { "--", localizedLang};
		}
		
		/// <summary>
		/// Assigned to every REST action this controller creates, and also read for the cache
		/// folder, the store URL and the shutdown flag. The parameterless constructor leaves it
		/// null, so it must be set before any server or file-cache call.
		/// </summary>
		public NGSession Session;
		/// <summary>
		/// Used for localized attributes in SaveProperties and CreatePropertyCriteria and appended
		/// to every request's language list. Values are stamped when criteria or properties are
		/// built, so a change affects only later calls.
		/// </summary>
		public string LocalizedLang = "++";
		
		public NGObjectController()
		{
		}
		public NGObjectController(NGSession session)
		{
			Session = session;
		}
		/// <summary>
		/// Fetches one object by UID and revision into a new T. When T carries an object-class
		/// attribute, the class and its property domains are sent with the request. With
		/// loadProperties, the local-cache state of file properties is refreshed, and for a mapped
		/// T the typed members are then rebuilt from Properties. Any exception propagates before a
		/// result is returned.
		/// </summary>
		public T Load(string objectUID, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions)
		{
			string objectClass = GetObjectClass();

			NGRestLoadObject<T> restAction = new NGRestLoadObject<T>();
			restAction.Session = Session;
			restAction.Langs = GetLocalizedAndNeutralLangs(LocalizedLang);
			T objectToLoad = new T();
			// An empty class means T has no NGObjectMappedAttribute; the request then carries
			// neither a class on the object nor a domain filter.
			if (objectClass != "")
			{
				objectToLoad.ObjectClass = objectClass;
				restAction.Domains = GetDomains();
			}
			restAction.LoadObject(objectToLoad, objectUID, revisionUID, loadProperties, loadGrants, loadPermissions);
			
			// Runs whenever properties were requested, even for an unmapped T, because it works on
			// the generic Properties list rather than on typed members.
			if (loadProperties) UpdateFileStateLocalCache(objectToLoad);
			if (loadProperties && (objectClass != ""))
				LoadProperties(objectToLoad);

			// Reached only after the REST load and the property mapping both returned without
			// throwing.
			objectToLoad.LoadState = NGObject.LoadStates.Normal;
			return objectToLoad;
		}
		/// <summary>
		/// Checks each file property against the project cache, combining the cache root, the
		/// Windows form of the stored path and the file name. Files found on disk are marked
		/// Complete and their change notification is raised. Files not found keep whatever state
		/// they had, so this never lowers a state to Missing. Properties with an empty Path are
		/// skipped because no cache location can be built for them.
		/// </summary>
		public void UpdateFileStateLocalCache(T objectToLoad)
		{
			foreach (NGProperty mappedProperty in objectToLoad.Properties)
			{
				if (mappedProperty.Type == NGProperty.PropertyTypes.TypeFile && 
					mappedProperty.FileData.Path != String.Empty && 
					File.Exists(NG.CombinePathsWindows(Session.ProjectCacheFolder, mappedProperty.FileData.PathWindows, mappedProperty.FileData.Filename)))
				{
					mappedProperty.FileData.StateLocalCache = NGFileData.States.Complete;
					mappedProperty.FileData.NotifyFileChange();
				}
			}
		}
		/// <summary>
		/// Queues Load. The success wrapper refreshes local-cache file state once more on the
		/// returned object before the caller's callback runs. callParameter is passed through
		/// unchanged, and the error callback is handed to the task as it is.
		/// </summary>
		public void QueueLoad(NGQueue queue, string objectUID, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions, NGQueuedTask.SuccessDelegateWithParameters<T> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter)
		{
			NGQueuedTask<string, string, bool, bool, bool, T> action = new NGQueuedTask<string, string, bool, bool, bool, T>(new Func<string, string, bool, bool, bool, T>(Load), objectUID, revisionUID, loadProperties, loadGrants, loadPermissions, 
				(r, p) =>
				{
					
					UpdateFileStateLocalCache(r);
					
					if (success != null)
						success(r, p);
				}
				, error, callParameter);
			queue.Add(action);
		}
		/// <summary>
		/// Same flow as the overload above, without a call parameter.
		/// </summary>
		public void QueueLoad(NGQueue queue, string objectUID, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions, NGQueuedTask.SuccessDelegate<T> success, NGQueuedTask.ErrorDelegate error)
		{
			NGQueuedTask<string, string, bool, bool, bool, T> action = new NGQueuedTask<string, string, bool, bool, bool, T>(new Func<string, string, bool, bool, bool, T>(Load), objectUID, revisionUID, loadProperties, loadGrants, loadPermissions,
					(r) =>
					{
						UpdateFileStateLocalCache(r);
						if (success != null)
							success(r);
					}
					, error);
			queue.Add(action);
		}
		
		/// <summary>
		/// Loads the children of parentUID as instances of X, a subtype of T, so class and domains
		/// come from X's attributes rather than T's. Typed members are rebuilt only when X has a
		/// class attribute and loadProperties is set. This synchronous call does not refresh file
		/// cache state; the queued variants do that in their success callback.
		/// </summary>
		public List<T> LoadChildObjects<X>(string parentUID, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions, string queryObjectClass, bool allowTrashedObjects) where X: T, new()
		{
			string objectClass = GetObjectClass<X>();

			NGRestLoadChildObjects<T, X> restAction = new NGRestLoadChildObjects<T, X>();
			restAction.Session = Session;
			restAction.Langs = GetLocalizedAndNeutralLangs(LocalizedLang);
			if (objectClass != String.Empty)
			{
				restAction.Domains = GetDomains<X>();
			}
			// With queryObjectClass null the server is asked for X's own class; any other string,
			// including an empty one, is sent in its place.
			List<T> result = restAction.LoadChildObjects(parentUID, revisionUID, queryObjectClass == null ? objectClass : queryObjectClass, loadProperties, loadGrants, loadPermissions, allowTrashedObjects);
			
			
			
			if (loadProperties && (objectClass != ""))
				foreach (T objectToLoad in result)
				{
					LoadProperties(objectToLoad);
				}
			return result;
		}
		/// <summary>
		/// Loads the ancestor chain of an object in one REST call, using T's class and domains.
		/// When properties were requested and T is mapped, the typed members of each result are
		/// rebuilt. The list order is whatever the REST action returns.
		/// </summary>
		public List<T> LoadAncestors(string objectUID, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions)
		{
			string objectClass = GetObjectClass();

			NGRestLoadAcestors<T> restAction = new NGRestLoadAcestors<T>();
			restAction.Session = Session;
			restAction.Langs = GetLocalizedAndNeutralLangs(LocalizedLang);
			if (objectClass != String.Empty)
			{
				restAction.Domains = GetDomains();
			}
			List<T> result = restAction.LoadAncestors(objectUID, revisionUID, loadProperties, loadGrants, loadPermissions);
			if (loadProperties && (objectClass != ""))
				foreach (T objectToLoad in result)
				{
					LoadProperties(objectToLoad);
				}
			return result;
		}

		
		
		
		
		/// <summary>
		/// Queues LoadChildObjects&lt;X&gt;. On success, every returned object gets its local-cache
		/// file state refreshed before the caller's callback, which also receives callParameter.
		/// </summary>
		public void QueueLoadChildObjects<X>(NGQueue queue, string parentUID, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions, string queryObjectClass, bool allowTrashedObjects, NGQueuedTask.SuccessDelegateWithParameters<List<T>> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter) where X : T, new()
		{
			NGQueuedTask<string, string, bool, bool, bool, string, bool, List<T>> action = new NGQueuedTask<string, string, bool, bool, bool, string, bool, List<T>>(new Func<string, string, bool, bool, bool, string, bool, List<T>>(LoadChildObjects<X>), parentUID, revisionUID, loadProperties, loadGrants, loadPermissions, queryObjectClass, allowTrashedObjects,
				(r, p) => 
				{
					//set the FileState for all objects
					foreach (T objectToLoad in r)
						UpdateFileStateLocalCache(objectToLoad);
					if (success != null)
						success(r, p);
				}, error, callParameter);
			queue.Add(action);
		}
		/// <summary>
		/// Non-generic form that loads the children typed as T itself.
		/// </summary>
		public void QueueLoadChildObjects(NGQueue queue, string parentUID, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions, string queryObjectClass, bool allowTrashedObjects, NGQueuedTask.SuccessDelegateWithParameters<List<T>> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter)
		{
			QueueLoadChildObjects<T>(queue, parentUID, revisionUID, loadProperties, loadGrants, loadPermissions, queryObjectClass, allowTrashedObjects, success, error, callParameter);
		}
		/// <summary>
		/// Same as the generic overload above, without a call parameter.
		/// </summary>
		public void QueueLoadChildObjects<X>(NGQueue queue, string parentUID, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions, string queryObjectClass, bool allowTrashedObjects, NGQueuedTask.SuccessDelegate<List<T>> success, NGQueuedTask.ErrorDelegate error) where X : T, new()
		{
			NGQueuedTask<string, string, bool, bool, bool, string, bool, List<T>> action = new NGQueuedTask<string, string, bool, bool, bool, string, bool, List<T>>(new Func<string, string, bool, bool, bool, string, bool, List<T>>(LoadChildObjects<X>), parentUID, revisionUID, loadProperties, loadGrants, loadPermissions, queryObjectClass, allowTrashedObjects,
				(r) =>
				{
					//set the FileState for all objects
					foreach (T objectToLoad in r)
						UpdateFileStateLocalCache(objectToLoad);
					if (success != null)
						success(r);
				}, error);
			queue.Add(action);
		}
		public void QueueLoadChildObjects(NGQueue queue, string parentUID, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions, string queryObjectClass, bool allowTrashedObjects, NGQueuedTask.SuccessDelegate<List<T>> success, NGQueuedTask.ErrorDelegate error)
		{
			QueueLoadChildObjects<T>(queue, parentUID, revisionUID, loadProperties, loadGrants, loadPermissions, queryObjectClass, allowTrashedObjects, success, error);
		}

		/// <summary>
		/// Deletes by the object's UID and its current RevisionUID, returning the server's change
		/// records.
		/// </summary>
		public List<NGObjectChange> Delete(T objectToDelete)
		{
			NGRestDeleteObject restAction = new NGRestDeleteObject();
			restAction.Session = Session;
			return restAction.DeleteObject(objectToDelete.ObjectUID, objectToDelete.RevisionUID);
		}
		/// <summary>
		/// Deletes by UID alone, passing a null revision.
		/// </summary>
		public List<NGObjectChange> Delete(string objectUID)
		{
			NGRestDeleteObject restAction = new NGRestDeleteObject();
			restAction.Session = Session;
			return restAction.DeleteObject(objectUID, null);
		}
		/// <summary>
		/// Moves the object to the trash in one REST call. updateParentUID is forwarded to the REST
		/// action; the queued and batch callers in this class always pass false.
		/// </summary>
		public List<NGObjectChange> Trash(T objectToTrash, bool updateParentUID)
		{
			NGRestTrashObject restAction = new NGRestTrashObject();
			restAction.Session = Session;
			return restAction.TrashObject (objectToTrash, updateParentUID);
		}
		/// <summary>
		/// Marks the object Deleting when it is queued, so observers can see it is pending. On
		/// success it returns to Normal, and if the server returned at least one change, change
		/// date, parent, owner and owner group are taken from the first record. On failure the
		/// object is left in the Error state before the caller's callback.
		/// </summary>
		public void QueueTrash(NGQueue queue, T objectToTrash, NGQueuedTask.SuccessDelegate<List<NGObjectChange>> success, NGQueuedTask.ErrorDelegate error)
		{
			objectToTrash.LoadState = NGObject.LoadStates.Deleting;

			NGQueuedTask<T, bool, List<NGObjectChange>> action = new NGQueuedTask<T, bool, List<NGObjectChange>>(new Func<T, bool, List<NGObjectChange>>(Trash), objectToTrash, false, 
			        (r) => {
						objectToTrash.LoadState = NGObject.LoadStates.Normal;
						// An empty change list leaves the date, parent and ownership fields as
						// they were.
						if (r.Count > 0)
						{
				            objectToTrash.ChangeDate = r[0].ChangeDate;
							objectToTrash.ParentUID = r[0].ParentUID;
							objectToTrash.Owner = r[0].Owner;
							objectToTrash.OwnerGroup = r[0].OwnerGroup;
						}
						if (success != null)
							success(r);
					},
			        (e) => {
						objectToTrash.LoadState = NGObject.LoadStates.Error;
						if (error != null)
				        	error(e);
			        });
			queue.Add(action);
		}
		/// <summary>
		/// Same flow as the previous overload, with callParameter passed to both callbacks.
		/// </summary>
		public void QueueTrash(NGQueue queue, T objectToTrash, NGQueuedTask.SuccessDelegateWithParameters<List<NGObjectChange>> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter)
		{
			objectToTrash.LoadState = NGObject.LoadStates.Deleting;

			NGQueuedTask<T, bool, List<NGObjectChange>> action = new NGQueuedTask<T, bool, List<NGObjectChange>>(new Func<T, bool, List<NGObjectChange>>(Trash), objectToTrash, false,
					(r, c) => {
						objectToTrash.LoadState = NGObject.LoadStates.Normal;
						if (r.Count > 0)
						{
							objectToTrash.ChangeDate = r[0].ChangeDate;
							objectToTrash.ParentUID = r[0].ParentUID;
							objectToTrash.Owner = r[0].Owner;
							objectToTrash.OwnerGroup = r[0].OwnerGroup;
						}
						if (success != null)
							success(r, c);
					},
					(e, c) => {
						objectToTrash.LoadState = NGObject.LoadStates.Error;
						if (error != null)
							error(e, c);
					}, callParameter);
			queue.Add(action);
		}
		/// <summary>
		/// Untrashes without an explicit target parent, passing null as parentObject.
		/// </summary>
		public void QueueUnTrash(NGQueue queue, T objectToUnTrash, NGQueuedTask.SuccessDelegate<List<NGObjectChange>> success, NGQueuedTask.ErrorDelegate error)
		{
			QueueUnTrash(queue, objectToUnTrash, null, success, error);
		}
		/// <summary>
		/// Call-parameter form of the overload above; also passes a null parent.
		/// </summary>
		public void QueueUnTrash(NGQueue queue, T objectToUnTrash, NGQueuedTask.SuccessDelegateWithParameters<List<NGObjectChange>> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter)
		{
			QueueUnTrash(queue, objectToUnTrash, null, success, error, callParameter);
		}
        /// <summary>
        /// Untrashes into parentObject and reuses the Deleting state while the task is pending. On
        /// success the first change record, if any, supplies change date, parent, owner and owner
        /// group. On failure the state becomes Error.
        /// </summary>
        public void QueueUnTrash(NGQueue queue, T objectToUnTrash, T parentObject, NGQueuedTask.SuccessDelegate<List<NGObjectChange>> success, NGQueuedTask.ErrorDelegate error)
		{
			objectToUnTrash.LoadState = NGObject.LoadStates.Deleting;

            NGQueuedTask<T, T, bool, List<NGObjectChange>> action = new NGQueuedTask<T, T, bool, List<NGObjectChange>>(new Func<T, T, bool, List<NGObjectChange>>(UnTrash), objectToUnTrash, parentObject, false,
					(r) => {
						objectToUnTrash.LoadState = NGObject.LoadStates.Normal;
						if (r.Count > 0)
						{
							objectToUnTrash.ChangeDate = r[0].ChangeDate;
							objectToUnTrash.ParentUID = r[0].ParentUID;
							objectToUnTrash.Owner = r[0].Owner;
							objectToUnTrash.OwnerGroup = r[0].OwnerGroup;
						}
						if (success != null)
							success(r);
					},
					(e) => {
						objectToUnTrash.LoadState = NGObject.LoadStates.Error;
						if (error != null)
							error(e);
					});
			queue.Add(action);
		}
        /// <summary>
        /// Call-parameter variant. Its success callback copies only the change date and parent UID
        /// from the first change record, then passes callParameter on.
        /// </summary>
        public void QueueUnTrash(NGQueue queue, T objectToUnTrash, T parentObject, NGQueuedTask.SuccessDelegateWithParameters<List<NGObjectChange>> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter)
        {
			objectToUnTrash.LoadState = NGObject.LoadStates.Deleting;

            NGQueuedTask<T, T, bool, List<NGObjectChange>> action = new NGQueuedTask<T, T, bool, List<NGObjectChange>>(new Func<T, T, bool, List<NGObjectChange>>(UnTrash), objectToUnTrash, parentObject, false,
					(r, c) => {
						objectToUnTrash.LoadState = NGObject.LoadStates.Normal;
						if (r.Count > 0)
						{
							objectToUnTrash.ChangeDate = r[0].ChangeDate;
							objectToUnTrash.ParentUID = r[0].ParentUID;
						}
						if (success != null)
							success(r, c);
					},
					(e, c) => {
						objectToUnTrash.LoadState = NGObject.LoadStates.Error;
						if (error != null)
							error(e, c);
					}, callParameter);
			queue.Add(action);
		}
        /// <summary>
        /// Restores a trashed object in one REST call. parentObject may be null, as the shorter
        /// overloads pass.
        /// </summary>
        public List<NGObjectChange> UnTrash(T objectToUntrash, T parentObject, bool updateParentUID)
        {
            NGRestUnTrashObject restAction = new NGRestUnTrashObject();
            restAction.Session = Session;
            List<NGObjectChange> result = restAction.UnTrashObject(objectToUntrash, parentObject, updateParentUID);
            return result;
		}
        public List<NGObjectChange> UnTrash(T objectToUntrash, bool updateParentUID)
        {
			return UnTrash(objectToUntrash, null, updateParentUID);
		}
        
		/// <summary>
		/// Marks the object Deleting, then runs Delete(T) in the queue. Success resets LoadState to
		/// Normal and changes no other field. Failure sets Error and stores the exception on the
		/// object before the caller's error callback.
		/// </summary>
		public void QueueDelete(NGQueue queue, T objectToDelete, NGQueuedTask.SuccessDelegateWithParameters<List<NGObjectChange>> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter)
		{
			objectToDelete.LoadState = NGObject.LoadStates.Deleting;

			NGQueuedTask<T, List<NGObjectChange>> action = new NGQueuedTask<T, List<NGObjectChange>>(new Func<T, List<NGObjectChange>>(Delete), objectToDelete,
			        (r, c) => {
						objectToDelete.LoadState = NGObject.LoadStates.Normal;
						if (success != null)
							success(r, c);
					},
			        (e, c) => {
						objectToDelete.LoadState = NGObject.LoadStates.Error;
						objectToDelete.Error = e;
						if (error != null)
				        	error(e, c);
			        }, callParameter);
			queue.Add(action);
		}
		
		/// <summary>
		/// Moves the object under parentObject. When updateParentUID is set, the first change
		/// record's values are written into Properties and, for a mapped T, the typed members are
		/// rebuilt, so the object matches the server afterwards. That path reads result[0], so it
		/// expects at least one record.
		/// </summary>
		public List<NGObjectChange> Move(T objectToMove, NGObjectNamed parentObject, bool resolveCollisions, bool updateParentUID)
		{
			NGRestMoveObject restAction = new NGRestMoveObject();
			restAction.Session = Session;
			List<NGObjectChange> result = restAction.MoveObject(objectToMove, parentObject, resolveCollisions, updateParentUID);
			if (updateParentUID)
			{
				UpdatePropertiesFromObjectChange(objectToMove, result [0]);
				if (GetObjectClass() != String.Empty)
					LoadProperties(objectToMove);
			}
            return result;
		}
		/// <summary>
		/// Queues Move with updateParentUID false. Success sets ParentUID to the new parent's UID
		/// and copies ChangeDate from the parent object before the caller's callback. Errors go
		/// straight to the caller, and LoadState is never touched here.
		/// </summary>
		public void QueueMove(NGQueue queue, T objectToMove, NGObjectNamed parentObject, bool resolveCollisions, NGQueuedTask.SuccessDelegate<List<NGObjectChange>> success, NGQueuedTask.ErrorDelegate error)
		{
			NGQueuedTask<T, NGObjectNamed, bool, bool, List<NGObjectChange>> action = new NGQueuedTask<T, NGObjectNamed, bool, bool, List<NGObjectChange>>(new Func<T, NGObjectNamed, bool, bool, List<NGObjectChange>>(Move), objectToMove, parentObject, resolveCollisions, false, 
			        (r) => {
						objectToMove.ParentUID = parentObject.ObjectUID;
						objectToMove.ChangeDate = parentObject.ChangeDate;
						if (success != null)
							success(r);
					},
					error);
			queue.Add(action);
		}
		/// <summary>
		/// Same as the other QueueDelete overload, without a call parameter.
		/// </summary>
		public void QueueDelete(NGQueue queue, T objectToDelete, NGQueuedTask.SuccessDelegate<List<NGObjectChange>> success, NGQueuedTask.ErrorDelegate error)
		{
			objectToDelete.LoadState = NGObject.LoadStates.Deleting;

			NGQueuedTask<T, List<NGObjectChange>> action = new NGQueuedTask<T, List<NGObjectChange>>(new Func<T, List<NGObjectChange>>(Delete), objectToDelete,
					(r) => {
						objectToDelete.LoadState = NGObject.LoadStates.Normal;
						if (success != null)
							success(r);
					},
					(e) => {
						objectToDelete.LoadState = NGObject.LoadStates.Error;
						objectToDelete.Error = e;
						if (error != null)
							error(e);
					});
			queue.Add(action);
		}
		/// <summary>
		/// Counts objects of the given class in one REST call; the class string is used as passed,
		/// not taken from T.
		/// </summary>
		public int CountObjects(string objectClass)
		{
			NGRestCountObjects restAction = new NGRestCountObjects();
			restAction.Session = Session;
			return restAction.CountObjects(objectClass);
		}
		/// <summary>
		/// Queues CountObjects; both callbacks are handed to the task unchanged.
		/// </summary>
		public void QueueCountObjects(NGQueue queue, string objectClass, NGQueuedTask.SuccessDelegate<int> success, NGQueuedTask.ErrorDelegate error)
		{
			NGQueuedTask<string, int> action = new NGQueuedTask<string, int>(new Func<string, int>(CountObjects), objectClass, success, error);
			queue.Add(action);
		}

		
		
		/// <summary>
		/// Saves the object in one REST call and returns the server's change record. For a mapped
		/// T, ObjectClass is stamped on the object; with saveProperties the typed members are
		/// flattened into Properties first and T's domains are sent. Afterwards, file properties
		/// with an import path are copied into the cache location the server assigned. When
		/// updateObjectProperties is set, server file state and then local-cache state are written
		/// back onto the properties.
		/// </summary>
		public NGObjectChange Save(T objectToSave, bool saveProperties, bool saveGrants, bool changeOwner, bool resolveCollisions, bool updateObjectProperties)
		{
			string objectClass = GetObjectClass();

			NGRestSaveObject restAction = new NGRestSaveObject();
			restAction.Session = Session;
			restAction.Langs = GetLocalizedAndNeutralLangs(LocalizedLang);
			if (objectClass != String.Empty)
			{
				objectToSave.ObjectClass = objectClass;
				if (saveProperties)
				{
					// Must come before SaveObject: SaveProperties clears and rebuilds Properties
					// from the typed members, and that list is what the request carries.
					SaveProperties(objectToSave);
					restAction.Domains = GetDomains();
				}
			}
			
			NGObjectChange result = restAction.SaveObject(objectToSave, saveProperties, saveGrants, changeOwner, resolveCollisions, updateObjectProperties);
			
			if (saveProperties) 
			{
				// Runs for any T once properties were saved, because ImportFiles works on the
				// Properties list rather than on attributes.
				ImportFiles(objectToSave, result);
				if (updateObjectProperties)
				{
					UpdateFileStateServer(objectToSave, result);
					UpdateFileStateLocalCache(objectToSave);
				}
			}
				
			return result;
		}

		/// <summary>
		/// Writes the object to a local file in the given format version. Properties are always
		/// rebuilt from typed members, and ObjectClass is always set, to an empty string for an
		/// unmapped T. No session is attached because nothing is sent to the server.
		/// </summary>
		public void SaveToFile(T objectToSave, string version, string filename)
		{
			string objectClass = GetObjectClass();

			NGRestSaveObject restAction = new NGRestSaveObject();

			objectToSave.ObjectClass = objectClass;
			SaveProperties(objectToSave);
			restAction.SaveToFile (filename, objectToSave, version);
		}

		/// <summary>
		/// Reads an object from a local file into the supplied instance, then requires the stored
		/// class to equal T's class. On a match the typed members are rebuilt from the loaded
		/// Properties and the same instance is returned.
		/// </summary>
		public T LoadFromFile(T objectToLoad, string version, string filename)
		{
			string objectClass = GetObjectClass();
			
			NGRestLoadObject<T> restAction = new NGRestLoadObject<T>();
			restAction.Session = Session;

			restAction.LoadFromFile(filename, objectToLoad, version);
			// For an unmapped T only an empty stored class passes; any other value throws.
			if (objectToLoad.ObjectClass != objectClass)
				throw new NGIllegalFileFormatException();

			LoadProperties(objectToLoad);
			return objectToLoad;
		}
		
		/// <summary>
		/// Queues LoadFromFile; the caller's callbacks are passed straight to the task.
		/// </summary>
		public void QueueLoadFromFile(NGQueue queue, T objectToLoad, string version, string filename, NGQueuedTask.SuccessDelegate<T> success, NGQueuedTask.ErrorDelegate error)
		{
			NGQueuedTask<T, string, string, T> action = new NGQueuedTask<T, string, string, T>(new Func<T, string, string, T>(LoadFromFile), objectToLoad, version, filename, success, error);
			queue.Add(action);
		}
		
		/// <summary>
		/// For each file property that still has an ImportPath, finds the change record with the
		/// same name, index and domain. It copies the import source to the cache location that
		/// record names, creating the store folder first. A property matched by several records is
		/// copied for each.
		/// </summary>
		private void ImportFiles(T objectToSave, NGObjectChange result)
		{
			foreach (NGProperty mappedProperty in objectToSave.Properties)
			{
				if (mappedProperty.Type == NGProperty.PropertyTypes.TypeFile && mappedProperty.FileData.ImportPath != string.Empty)
				{
					foreach (NGPropertyChange propertyChange in result.PropertyChanges)
					{
						if (mappedProperty.Name == propertyChange.Name &&
						    mappedProperty.Index == propertyChange.Index &&
						    mappedProperty.Domain == propertyChange.Domain)
						    
						{
							//copy file to project cache
							string localFilepath = NG.CombinePathsWindows(
								Session.ProjectCacheFolder, 
								propertyChange.FileData.PathWindows, 
								propertyChange.FileData.Filename);
								
							// An existing cache file is kept, so saving again does not copy the
							// source a second time.
							if (!File.Exists(localFilepath))
							{
								NG.CreateObjectStoreFolder(propertyChange.FileData.PathWindows, Session);
								File.Copy(mappedProperty.FileData.ImportPath, localFilepath, true);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Copies file metadata from the server's change record onto the matching local property,
		/// matched by name, index and domain. Change records of other types are ignored, and
		/// properties without a match keep their data.
		/// </summary>
		internal void UpdateFileStateServer(T objectToUpdate, NGObjectChange objectChange)
		{
			foreach (NGPropertyChange propertyChange in objectChange.PropertyChanges)
			{
				if (propertyChange.Type == NGProperty.PropertyTypes.TypeFile)
				{
					foreach (NGProperty mappedProperty in objectToUpdate.Properties)
					{
						if (mappedProperty.Name == propertyChange.Name &&
						    mappedProperty.Index == propertyChange.Index &&
						    mappedProperty.Domain == propertyChange.Domain)
						    
						{
							// The file name comes from the change's Value, not from its FileData.
							mappedProperty.FileData.Filename = propertyChange.Value;
							mappedProperty.FileData.Path = propertyChange.FileData.Path;
							mappedProperty.FileData.SizeServer = propertyChange.FileData.SizeServer;
							mappedProperty.FileData.StateLocalCache = propertyChange.FileData.StateLocalCache;
							mappedProperty.FileData.StateServer = propertyChange.FileData.StateServer;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Marks the object Saving and queues Save with updateObjectProperties false, so the object
		/// is updated in the success callback instead. An Insert supplies the new ObjectUID and
		/// CreationDate, and every change supplies ChangeDate. File state is then refreshed from
		/// the change record and from the cache. Failure sets Error and stores the exception on the
		/// object.
		/// </summary>
		public void QueueSave(NGQueue queue, T objectToSave, bool saveProperties, bool saveGrants, bool changeOwner, bool resolveCollisions, NGQueuedTask.SuccessDelegateWithParameters<NGObjectChange> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter)
		{
			objectToSave.LoadState = NGObject.LoadStates.Saving;
			NGQueuedTask<T, bool, bool, bool, bool, bool, NGObjectChange> action = new NGQueuedTask<T, bool, bool, bool, bool, bool, NGObjectChange>(new Func<T, bool, bool, bool, bool, bool, NGObjectChange>(Save), objectToSave, saveProperties, saveGrants, changeOwner, resolveCollisions, false, 
					(r, c) => 
					{
						// Only an Insert carries a new identifier; an update keeps the existing
						// ObjectUID and CreationDate.
						if (r.ChangeType == NGObjectChange.ChangeTypes.Insert)
						{
							objectToSave.ObjectUID = r.ObjectUID;
							objectToSave.CreationDate = r.ChangeDate;
						}
						objectToSave.ChangeDate = r.ChangeDate;
						// Runs even when saveProperties was false, matching the change record
						// against whatever Properties the object already held.
						UpdateFileStateServer(objectToSave, r);
						UpdateFileStateLocalCache(objectToSave);												
						
						objectToSave.LoadState = NGObject.LoadStates.Normal;
						if (success != null)
				           	success(r, c);
					},
					(e, c) => 
					{
						objectToSave.LoadState = NGObject.LoadStates.Error;
						objectToSave.Error = e;
						if (error != null)
					    	error(e, c);
					}
					, callParameter);
			queue.Add(action);
		}
		/// <summary>
		/// Same flow without a call parameter; here the file-state refresh runs only when
		/// properties were saved.
		/// </summary>
		public void QueueSave(NGQueue queue, T objectToSave, bool saveProperties, bool saveGrants, bool changeOwner, bool resolveCollisions, NGQueuedTask.SuccessDelegate<NGObjectChange> success, NGQueuedTask.ErrorDelegate error)
		{
			objectToSave.LoadState = NGObject.LoadStates.Saving;
			NGQueuedTask<T, bool, bool, bool, bool, bool, NGObjectChange> action = new NGQueuedTask<T, bool, bool, bool, bool, bool, NGObjectChange>(new Func<T, bool, bool, bool, bool, bool, NGObjectChange>(Save), objectToSave, saveProperties, saveGrants, changeOwner, resolveCollisions, false,
					(r) => 
					{
						if (r.ChangeType == NGObjectChange.ChangeTypes.Insert)
						{
							objectToSave.ObjectUID = r.ObjectUID;
						objectToSave.CreationDate = r.ChangeDate;
						}
						objectToSave.ChangeDate = r.ChangeDate;
						if (saveProperties)
						{
							UpdateFileStateServer(objectToSave, r);
							UpdateFileStateLocalCache(objectToSave);
						}
						
						objectToSave.LoadState = NGObject.LoadStates.Normal;
						if (success != null)
				           	success(r);
					},
					(e) => 
					{
						objectToSave.LoadState = NGObject.LoadStates.Error;
						objectToSave.Error = e;
						if (error != null)
					    	error(e);
					}
					);
			queue.Add(action);
		}
		
		/// <summary>
		/// Reads the object class from the first NGObjectMappedAttribute on T, inherited ones
		/// included. An empty string means T is unmapped and selects the skip branches in Load,
		/// Save and the other callers.
		/// </summary>
		public static string GetObjectClass()
		{
			NGObjectMappedAttribute[] attributes = (NGObjectMappedAttribute[])typeof(T).GetCustomAttributes(typeof(NGObjectMappedAttribute), true);
			if (attributes.Length == 0)
				return "";
			else
				return attributes[0].ObjectClass;
		}
		/// <summary>
		/// Same lookup on a subtype X, used by LoadChildObjects&lt;X&gt; so a derived class can
		/// declare its own class.
		/// </summary>
		public static string GetObjectClass<X>() where X: T
		{
			NGObjectMappedAttribute[] attributes = (NGObjectMappedAttribute[])typeof(X).GetCustomAttributes(typeof(NGObjectMappedAttribute), true);
			if (attributes.Length == 0)
				return "";
			else
				return attributes[0].ObjectClass;
		}
		/// <summary>
		/// Collects the distinct Domain values of every mapped public property of T, in reflection
		/// order. A domain shared by several properties appears once; for example, properties in
		/// domains A, B and A yield [A, B].
		/// </summary>
		public static List<string> GetDomains()
		{
			List<string> domains = new List<string>();
			foreach (PropertyInfo info in typeof(T).GetProperties())
				foreach (NGObjectMappedPropertyAttribute attribute in (NGObjectMappedPropertyAttribute[])info.GetCustomAttributes(typeof(NGObjectMappedPropertyAttribute), true))
					if (!domains.Contains(attribute.Domain))
						domains.Add(attribute.Domain);
				
			return domains;
		}
		/// <summary>
		/// Same collection for subtype X, so members that X adds contribute their domains too.
		/// </summary>
		private static List<string> GetDomains<X>() where X: T
		{
			List<string> domains = new List<string>();
			foreach (PropertyInfo info in typeof(X).GetProperties())
				foreach (NGObjectMappedPropertyAttribute attribute in (NGObjectMappedPropertyAttribute[])info.GetCustomAttributes(typeof(NGObjectMappedPropertyAttribute), true))
					if (!domains.Contains(attribute.Domain))
						domains.Add(attribute.Domain);

			return domains;
		}
		/// <summary>
		/// Finds the mapping attribute on T's public property with exactly this C# name. A property
		/// with no attribute, or with more than one, yields null, which CreatePropertyCriteria
		/// reports as not found.
		/// </summary>
		private static NGObjectMappedPropertyAttribute FindObjectMappedPropertyAttribute(string propertyName)
		{
			foreach (PropertyInfo info in typeof(T).GetProperties())
				if (info.Name == propertyName)
				{
					NGObjectMappedPropertyAttribute[] attributes = (NGObjectMappedPropertyAttribute[])info.GetCustomAttributes(typeof(NGObjectMappedPropertyAttribute), true);
					if (attributes.Length == 1)
						return attributes[0];
				}
			return null;
		}
		/// <summary>
		/// Criteria with no value, no comparison and no sorting, only marked for output, with an
		/// empty index.
		/// </summary>
		public NGPropertyCriteria NewPropertyCriteria(string propertyName)
		{
			return CreatePropertyCriteria(propertyName, NGPropertyCriteria.CompareOperators.None, NGPropertyCriteria.SortModes.None, true, "");
		}
		/// <summary>
		/// Builds criteria and stores a string value in the slot that matches the mapped type; only
		/// String, Text, FullText and UID accept a string. For example, a member mapped as TypeInt
		/// given a string throws the type-mismatch exception; the int overload is needed instead.
		/// </summary>
		public NGPropertyCriteria NewPropertyCriteria(string propertyName, string value, NGPropertyCriteria.CompareOperators compare, NGPropertyCriteria.SortModes sort, bool output, string index)
		{
			
			NGPropertyCriteria propertyCriteria = CreatePropertyCriteria(propertyName, compare, sort, output, index);
			
			switch (propertyCriteria.Type)
			{
				case NGProperty.PropertyTypes.TypeString:
					propertyCriteria.ValueString = value;
					break;
				case NGProperty.PropertyTypes.TypeText:
					propertyCriteria.ValueText = value;
					break;
				case NGProperty.PropertyTypes.TypeFullText:
					propertyCriteria.ValueFullText = value;
					break;
				case NGProperty.PropertyTypes.TypeUID:
					propertyCriteria.ValueUID = value;
					break;
				default:
					throw new Exception(String.Format("Type mismatch for property \"{0}\".", propertyName));
			}
			return propertyCriteria;
		}
		/// <summary>
		/// Same as the overload above, with an empty index.
		/// </summary>
		public NGPropertyCriteria NewPropertyCriteria(string propertyName, string value, NGPropertyCriteria.CompareOperators compare, NGPropertyCriteria.SortModes sort, bool output)
		{
			return NewPropertyCriteria(propertyName, value, compare, sort, output, "");
		}
		/// <summary>
		/// Accepts an int only for properties mapped as TypeInt; any other mapped type throws.
		/// </summary>
		public NGPropertyCriteria NewPropertyCriteria(string propertyName, int value, NGPropertyCriteria.CompareOperators compare, NGPropertyCriteria.SortModes sort, bool output, string index)
		{
			NGPropertyCriteria propertyCriteria = CreatePropertyCriteria(propertyName, compare, sort, output, index);
			switch (propertyCriteria.Type)
			{
				case NGProperty.PropertyTypes.TypeInt:
					propertyCriteria.ValueInt = value;
					break;
				default:
					throw new Exception(String.Format("Type mismatch for property \"{0}\".", propertyName));
			}
			return propertyCriteria;
		}
		public NGPropertyCriteria NewPropertyCriteria(string propertyName, int value, NGPropertyCriteria.CompareOperators compare, NGPropertyCriteria.SortModes sort, bool output)
		{
			return NewPropertyCriteria(propertyName, value, compare, sort, output, "");
		}
		/// <summary>
		/// Accepts a double only for properties mapped as TypeFloat.
		/// </summary>
		public NGPropertyCriteria NewPropertyCriteria(string propertyName, double value, NGPropertyCriteria.CompareOperators compare, NGPropertyCriteria.SortModes sort, bool output, string index)
		{
			NGPropertyCriteria propertyCriteria = CreatePropertyCriteria(propertyName, compare, sort, output, index);
			switch (propertyCriteria.Type)
			{
				case NGProperty.PropertyTypes.TypeFloat:
					propertyCriteria.ValueFloat = value;
					break;
				default:
					throw new Exception(String.Format("Type mismatch for property \"{0}\".", propertyName));
			}
			return propertyCriteria;
		}
		public NGPropertyCriteria NewPropertyCriteria(string propertyName, double value, NGPropertyCriteria.CompareOperators compare, NGPropertyCriteria.SortModes sort, bool output)
		{
			return NewPropertyCriteria(propertyName, value, compare, sort, output, "");
		}
		/// <summary>
		/// Accepts a bool only for properties mapped as TypeBool.
		/// </summary>
		public NGPropertyCriteria NewPropertyCriteria(string propertyName, bool value, NGPropertyCriteria.CompareOperators compare, NGPropertyCriteria.SortModes sort, bool output, string index)
		{
			NGPropertyCriteria propertyCriteria = CreatePropertyCriteria(propertyName, compare, sort, output, index);
			switch (propertyCriteria.Type)
			{
				case NGProperty.PropertyTypes.TypeBool:
					propertyCriteria.ValueBool = value;
					break;
				default:
					throw new Exception(String.Format("Type mismatch for property \"{0}\".", propertyName));
			}
			return propertyCriteria;
		}
		public NGPropertyCriteria NewPropertyCriteria(string propertyName, bool value, NGPropertyCriteria.CompareOperators compare, NGPropertyCriteria.SortModes sort, bool output)
		{
			return NewPropertyCriteria(propertyName, value, compare, sort, output, "");
		}
		/// <summary>
		/// Accepts a DateTime only for properties mapped as TypeDateTime.
		/// </summary>
		public NGPropertyCriteria NewPropertyCriteria(string propertyName, DateTime value, NGPropertyCriteria.CompareOperators compare, NGPropertyCriteria.SortModes sort, bool output, string index)
		{
			NGPropertyCriteria propertyCriteria = CreatePropertyCriteria(propertyName, compare, sort, output, index);
			switch (propertyCriteria.Type)
			{
				case NGProperty.PropertyTypes.TypeDateTime:
					propertyCriteria.ValueDateTime = value;
					break;
				default:
					throw new Exception(String.Format("Type mismatch for property \"{0}\".", propertyName));
			}
			return propertyCriteria;
		}
		public NGPropertyCriteria NewPropertyCriteria(string propertyName, DateTime value, NGPropertyCriteria.CompareOperators compare, NGPropertyCriteria.SortModes sort, bool output)
		{
			return NewPropertyCriteria(propertyName, value, compare, sort, output, "");
		}
		/// <summary>
		/// Turns a C# property name into server criteria. Name becomes the attribute's MapTo, Type
		/// and Domain come from the attribute, and Lang is LocalizedLang for localized attributes
		/// or "--" otherwise. Throws when T has no such property with exactly one mapping
		/// attribute.
		/// </summary>
		private NGPropertyCriteria CreatePropertyCriteria(string propertyName, NGPropertyCriteria.CompareOperators compare, NGPropertyCriteria.SortModes sort, bool output, string index)
		{
			NGPropertyCriteria propertyCriteria = new NGPropertyCriteria();
			NGObjectMappedPropertyAttribute mapAttribute = FindObjectMappedPropertyAttribute(propertyName);
			if (mapAttribute == null)
				throw new Exception(String.Format("Property \"{0}\" not found.", propertyName));
			propertyCriteria.Type = mapAttribute.PropertyType;
			propertyCriteria.Name = mapAttribute.MapTo;
			propertyCriteria.Compare = compare;
			propertyCriteria.Sort = sort;
			propertyCriteria.Output = output;
			propertyCriteria.Lang = mapAttribute.Localized ? LocalizedLang : "--";
			propertyCriteria.Domain = mapAttribute.Domain;
			propertyCriteria.Index = index;
			return propertyCriteria;
		}
		/// <summary>
		/// Flattens T's typed members into Properties, which is cleared first, so entries not
		/// backed by a mapped member are dropped. Each attribute produces entries carrying MapTo,
		/// language, domain, Unique and ReadOnly. A dictionary gives one entry per key with the key
		/// as index, a list one entry per element indexed by position, and a scalar a single entry.
		/// Reflection uses typeof(T), so members declared only on a subclass are not saved.
		/// </summary>
		public void SaveProperties(T objectToSaveTo)
		{
			objectToSaveTo.Properties.Clear();
			foreach (PropertyInfo info in typeof(T).GetProperties())
			{
				// A member carrying several mapping attributes is flattened once for each of them.
				foreach (NGObjectMappedPropertyAttribute attribute in (NGObjectMappedPropertyAttribute[])info.GetCustomAttributes(typeof(NGObjectMappedPropertyAttribute), true))
				{
					// Each branch casts the member value to the type its attribute implies, so a
					// mismatched member throws InvalidCastException, and a null dictionary or list
					// throws when it is enumerated.
					switch (attribute.Multiplicity)
					{
						case NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary:
							switch (attribute.PropertyType)
							{
								case NGProperty.PropertyTypes.TypeString:
									// Dictionary keys become the Index; entries are added in the
									// dictionary's enumeration order.
									foreach (KeyValuePair<string, string> entry in (Dictionary<string, string>) info.GetValue(objectToSaveTo, null))
									{
										objectToSaveTo.Properties.Add(NGProperty.NewString(attribute.MapTo, entry.Value, 
										                                                   attribute.Localized ? LocalizedLang : "--", 
										                                                   attribute.Domain, entry.Key, 
										                                                   attribute.Unique, attribute.ReadOnly
										                                                  ));
									}
									break;
								case NGProperty.PropertyTypes.TypeBool:
									foreach (KeyValuePair<string, bool> entry in (Dictionary<string, bool>) info.GetValue(objectToSaveTo, null))
									{
										objectToSaveTo.Properties.Add(NGProperty.NewBool(attribute.MapTo, entry.Value, 
										                                                 attribute.Localized ? LocalizedLang : "--", 
										                                                 attribute.Domain, entry.Key, 
										                                                 attribute.Unique, attribute.ReadOnly
										                                                ));
									}
									break;
								case NGProperty.PropertyTypes.TypeText:
									foreach (KeyValuePair<string, string> entry in (Dictionary<string, string>) info.GetValue(objectToSaveTo, null))
									{
										objectToSaveTo.Properties.Add(NGProperty.NewText(attribute.MapTo, entry.Value, 
										                                                 attribute.Localized ? LocalizedLang : "--", 
										                                                 attribute.Domain, entry.Key,
										                                                 attribute.Unique, attribute.ReadOnly
										                                                ));
									}
									break;
								case NGProperty.PropertyTypes.TypeFullText:
									foreach (KeyValuePair<string, string> entry in (Dictionary<string, string>) info.GetValue(objectToSaveTo, null))
									{
										objectToSaveTo.Properties.Add(NGProperty.NewFullText(attribute.MapTo, entry.Value, 
										                                                 attribute.Localized ? LocalizedLang : "--", 
										                                                 attribute.Domain, entry.Key, 
										                                                 attribute.Unique, attribute.ReadOnly
										                                                ));
									}
									break;
								case NGProperty.PropertyTypes.TypeDateTime:
									foreach (KeyValuePair<string, DateTime> entry in (Dictionary<string, DateTime>) info.GetValue(objectToSaveTo, null))
									{
										objectToSaveTo.Properties.Add(NGProperty.NewDateTime(attribute.MapTo, entry.Value, 
										                                                 attribute.Localized ? LocalizedLang : "--", 
										                                                 attribute.Domain, entry.Key, 
										                                                 attribute.Unique, attribute.ReadOnly
										                                                ));
									}
									break;
								case NGProperty.PropertyTypes.TypeFloat:
									foreach (KeyValuePair<string, double> entry in (Dictionary<string, double>) info.GetValue(objectToSaveTo, null))
									{
										objectToSaveTo.Properties.Add(NGProperty.NewFloat(attribute.MapTo, entry.Value, 
										                                                  attribute.Localized ? LocalizedLang : "--", 
										                                                  attribute.Domain, entry.Key, 
										                                                  attribute.Unique, attribute.ReadOnly
										                                                 ));
									}
									break;
								case NGProperty.PropertyTypes.TypeInt:
									foreach (KeyValuePair<string, int> entry in (Dictionary<string, int>) info.GetValue(objectToSaveTo, null))
									{
										objectToSaveTo.Properties.Add(NGProperty.NewInt(attribute.MapTo, entry.Value, 
										                                                attribute.Localized ? LocalizedLang : "--", 
										                                                attribute.Domain, entry.Key, 
										                                                attribute.Unique, attribute.ReadOnly
										                                               ));
									}
									break;
								case NGProperty.PropertyTypes.TypeUID:
									foreach (KeyValuePair<string, string> entry in (Dictionary<string, string>) info.GetValue(objectToSaveTo, null))
									{
										objectToSaveTo.Properties.Add(NGProperty.NewUID(attribute.MapTo, entry.Value, 
										                                                attribute.Localized ? LocalizedLang : "--", 
										                                                attribute.Domain, entry.Key, 
										                                                attribute.Unique, attribute.ReadOnly
										                                               ));
									}
									break;
								case NGProperty.PropertyTypes.TypeFile:
									foreach (KeyValuePair<string, NGFileData> entry in (Dictionary<string, NGFileData>) info.GetValue(objectToSaveTo, null))
									{
										NGProperty prop = NGProperty.NewFile(attribute.MapTo, entry.Value,
										                                     attribute.Localized ? LocalizedLang : "--",
										                                     attribute.Domain, entry.Key,
										                                     attribute.Unique, attribute.ReadOnly);
										objectToSaveTo.Properties.Add(prop);
									}
									break;
							}
							break;
						case NGObjectMappedPropertyAttribute.PropertyMultiplicity.List:
							switch (attribute.PropertyType)
							{
								case NGProperty.PropertyTypes.TypeString:
									// Positions are turned into index strings with NG.IntToString,
									// starting at 0. LoadProperties probes the same strings in the
									// same order to rebuild the list.
									int indexString = 0;
									foreach (string element in (List<string>) info.GetValue(objectToSaveTo, null))
									{
										objectToSaveTo.Properties.Add(NGProperty.NewString(attribute.MapTo, element, 
										                                                   attribute.Localized ? LocalizedLang : "--", 
										                                                   attribute.Domain, NG.IntToString(indexString), 
										                                                   attribute.Unique, attribute.ReadOnly
										                                                  ));
										indexString++;
									}
									break;
								case NGProperty.PropertyTypes.TypeBool:
									int indexBool = 0;
									foreach (bool element in (List<bool>) info.GetValue(objectToSaveTo, null))
									{
										objectToSaveTo.Properties.Add(NGProperty.NewBool(attribute.MapTo, element, 
										                                                 attribute.Localized ? LocalizedLang : "--", 
										                                                 attribute.Domain, NG.IntToString(indexBool), 
										                                                 attribute.Unique, attribute.ReadOnly
										                                                ));
										indexBool++;
									}
									break;
								case NGProperty.PropertyTypes.TypeText:
									int indexText = 0;
									foreach (string element in (List<string>) info.GetValue(objectToSaveTo, null))
									{
										objectToSaveTo.Properties.Add(NGProperty.NewText(attribute.MapTo, element, 
										                                                 attribute.Localized ? LocalizedLang : "--", 
										                                                 attribute.Domain, NG.IntToString(indexText),
										                                                 attribute.Unique, attribute.ReadOnly
										                                                ));
										indexText++;
									}
									break;
								case NGProperty.PropertyTypes.TypeFullText:
									int indexFullText = 0;
									foreach (string element in (List<string>) info.GetValue(objectToSaveTo, null))
									{
										objectToSaveTo.Properties.Add(NGProperty.NewFullText(attribute.MapTo, element, 
										                                                 attribute.Localized ? LocalizedLang : "--", 
										                                                 attribute.Domain, NG.IntToString(indexFullText), 
										                                                 attribute.Unique, attribute.ReadOnly
										                                                ));
										indexFullText++;
									}
									break;
								case NGProperty.PropertyTypes.TypeUID:
									int indexUID = 0;
									foreach (string element in (List<string>) info.GetValue(objectToSaveTo, null))
									{
										objectToSaveTo.Properties.Add(NGProperty.NewUID(attribute.MapTo, element, 
										                                                attribute.Localized ? LocalizedLang : "--", 
										                                                attribute.Domain, NG.IntToString(indexUID), 
										                                                attribute.Unique, attribute.ReadOnly
										                                               ));
										indexUID++;
									}
									break;
								case NGProperty.PropertyTypes.TypeFile:
									int indexFile = 0;
									foreach (NGFileData element in (List<NGFileData>) info.GetValue(objectToSaveTo, null))
									{
										NGProperty prop = NGProperty.NewFile(attribute.MapTo, element,
										                                     attribute.Localized ? LocalizedLang : "--",
										                                     attribute.Domain, NG.IntToString(indexFile),
										                                     attribute.Unique, attribute.ReadOnly);
										objectToSaveTo.Properties.Add(prop);
										indexFile++;
									}
									break;
								case NGProperty.PropertyTypes.TypeInt:
									int indexInt = 0;
									foreach (int element in (List<int>) info.GetValue(objectToSaveTo, null))
									{
										objectToSaveTo.Properties.Add(NGProperty.NewInt(attribute.MapTo, element, 
										                                                attribute.Localized ? LocalizedLang : "--", 
										                                                attribute.Domain, NG.IntToString(indexInt),
										                                                attribute.Unique, attribute.ReadOnly
										                                               ));
										indexInt++;
									}
									break;
								case NGProperty.PropertyTypes.TypeFloat:
									int indexFloat = 0;
									foreach (double element in (List<double>) info.GetValue(objectToSaveTo, null))
									{
										objectToSaveTo.Properties.Add(NGProperty.NewFloat(attribute.MapTo, element, 
										                                                  attribute.Localized ? LocalizedLang : "--", 
										                                                  attribute.Domain, NG.IntToString(indexFloat), 
										                                                  attribute.Unique, attribute.ReadOnly
										                                                 ));
										indexFloat++;
									}
									break;
								case NGProperty.PropertyTypes.TypeDateTime:
									int indexDateTime = 0;
									foreach (DateTime element in (List<DateTime>) info.GetValue(objectToSaveTo, null))
									{
										objectToSaveTo.Properties.Add(NGProperty.NewDateTime(attribute.MapTo, element, 
										                                                  attribute.Localized ? LocalizedLang : "--", 
										                                                  attribute.Domain, NG.IntToString(indexDateTime), 
										                                                  attribute.Unique, attribute.ReadOnly
										                                                 ));
										indexDateTime++;
									}
									break;
							}
							break;
						// Scalar entries are created through the overloads that take no index
						// argument.
						case NGObjectMappedPropertyAttribute.PropertyMultiplicity.Scalar:
							switch (attribute.PropertyType)
							{
								case NGProperty.PropertyTypes.TypeBool:
									objectToSaveTo.Properties.Add(NGProperty.NewBool(attribute.MapTo, (bool) info.GetValue(objectToSaveTo, null),
									                                                 attribute.Localized ? LocalizedLang : "--", 
									                                                 attribute.Domain, 
									                                                 attribute.Unique, attribute.ReadOnly
									                                                ));
									break;
								case NGProperty.PropertyTypes.TypeString:
									objectToSaveTo.Properties.Add(NGProperty.NewString(attribute.MapTo, (string) info.GetValue(objectToSaveTo, null),
									                                                   attribute.Localized ? LocalizedLang : "--", 
									                                                   attribute.Domain,
									                                                   attribute.Unique, attribute.ReadOnly
									                                                  ));
									break;
								case NGProperty.PropertyTypes.TypeText:
									objectToSaveTo.Properties.Add(NGProperty.NewText(attribute.MapTo, (string) info.GetValue(objectToSaveTo, null),
									                                                 attribute.Localized ? LocalizedLang : "--", 
									                                                 attribute.Domain,
									                                                 attribute.Unique, attribute.ReadOnly
									                                                ));
									break;
								case NGProperty.PropertyTypes.TypeFullText:
									objectToSaveTo.Properties.Add(NGProperty.NewFullText(attribute.MapTo, (string) info.GetValue(objectToSaveTo, null),
									                                                 attribute.Localized ? LocalizedLang : "--", 
									                                                 attribute.Domain,
									                                                 attribute.Unique, attribute.ReadOnly
									                                                ));
									break;
								case NGProperty.PropertyTypes.TypeUID:
									objectToSaveTo.Properties.Add(NGProperty.NewUID(attribute.MapTo, (string) info.GetValue(objectToSaveTo, null),
									                                                attribute.Localized ? LocalizedLang : "--", 
									                                                attribute.Domain,
									                                                attribute.Unique, attribute.ReadOnly
									                                               ));
									break;
								case NGProperty.PropertyTypes.TypeInt:
									objectToSaveTo.Properties.Add(NGProperty.NewInt(attribute.MapTo, (int) info.GetValue(objectToSaveTo, null),
									                                                attribute.Localized ? LocalizedLang : "--", 
									                                                attribute.Domain,
									                                                attribute.Unique, attribute.ReadOnly
									                                               ));
									break;
								case NGProperty.PropertyTypes.TypeFloat:
									objectToSaveTo.Properties.Add(NGProperty.NewFloat(attribute.MapTo, (double) info.GetValue(objectToSaveTo, null),
									                                                  attribute.Localized ? LocalizedLang : "--", 
									                                                  attribute.Domain,
									                                                  attribute.Unique, attribute.ReadOnly
									                                                 ));
									break;
								case NGProperty.PropertyTypes.TypeDateTime:
									objectToSaveTo.Properties.Add(NGProperty.NewDateTime(attribute.MapTo, (DateTime) info.GetValue(objectToSaveTo, null),
									                                                  attribute.Localized ? LocalizedLang : "--", 
									                                                  attribute.Domain,
									                                                  attribute.Unique, attribute.ReadOnly
									                                                 ));
									break;
								case NGProperty.PropertyTypes.TypeFile:
									NGFileData fileData = (NGFileData) info.GetValue(objectToSaveTo, null);
									NGProperty prop = NGProperty.NewFile(attribute.MapTo, fileData,
									                                     attribute.Localized ? LocalizedLang : "--",
									                                     attribute.Domain,
									                                     attribute.Unique, attribute.ReadOnly);
									objectToSaveTo.Properties.Add(prop);
									break;
							}
							break;
					}
				}
			}
		}
		/// <summary>
		/// Rebuilds typed members from Properties, the reverse of SaveProperties. Reflection uses
		/// the object's runtime type, so members added by a subclass, such as the X of
		/// LoadChildObjects&lt;X&gt;, are filled too. Matching uses MapTo and property type only;
		/// language and domain are not compared.
		/// </summary>
		public void LoadProperties(T objectToLoadFrom)
		{
			foreach (PropertyInfo info in objectToLoadFrom.GetType().GetProperties())
			{
				foreach (NGObjectMappedPropertyAttribute attribute in (NGObjectMappedPropertyAttribute[])info.GetCustomAttributes(typeof(NGObjectMappedPropertyAttribute), true))
				{
					switch (attribute.Multiplicity)
					{			
						case NGObjectMappedPropertyAttribute.PropertyMultiplicity.Scalar:
							// Every matching entry is assigned in turn, so when several match, the
							// last one in Properties wins. With no match the member keeps its
							// current value.
							foreach (NGProperty i in objectToLoadFrom.Properties)
							{
								if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType)
								{
									switch (attribute.PropertyType)
									{
										
										case NGProperty.PropertyTypes.TypeBool:
											info.SetValue(objectToLoadFrom, i.ValueBool, null);
											break;
										case NGProperty.PropertyTypes.TypeString:
											info.SetValue(objectToLoadFrom, i.ValueString, null);
											break;
										case NGProperty.PropertyTypes.TypeText:
											info.SetValue(objectToLoadFrom, i.ValueText, null);
											break;
										case NGProperty.PropertyTypes.TypeFullText:
											info.SetValue(objectToLoadFrom, i.ValueFullText, null);
											break;
										case NGProperty.PropertyTypes.TypeUID:
											info.SetValue(objectToLoadFrom, i.ValueUID, null);
											break;
										case NGProperty.PropertyTypes.TypeInt:
											info.SetValue(objectToLoadFrom, i.ValueInt, null);
											break;
										case NGProperty.PropertyTypes.TypeFloat:
											info.SetValue(objectToLoadFrom, i.ValueFloat, null);
											break;
										case NGProperty.PropertyTypes.TypeDateTime:
											info.SetValue(objectToLoadFrom, i.ValueDateTime, null);
											break;
										case NGProperty.PropertyTypes.TypeFile:
											info.SetValue(objectToLoadFrom, i.FileData, null);
											break;
									}
								}
							}
							break;
						// Dictionary and list members are always replaced with new collections,
						// which are empty when nothing matches. Dictionary.Add throws
						// ArgumentException if two matching entries share an Index.
						case NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary:
							switch (attribute.PropertyType)
							{
								
								case NGProperty.PropertyTypes.TypeBool:
									Dictionary<string, bool> dictionaryBool = new Dictionary<string, bool>();
									foreach (NGProperty i in objectToLoadFrom.Properties)
									{
										if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType)
										{
											dictionaryBool.Add(i.Index, i.ValueBool);
										}
									}
									info.SetValue(objectToLoadFrom, dictionaryBool, null);
									break;
								case NGProperty.PropertyTypes.TypeString:
									Dictionary<string, string> dictionaryString = new Dictionary<string, string>();
									foreach (NGProperty i in objectToLoadFrom.Properties)
									{
										if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType)
										{
											dictionaryString.Add(i.Index, i.ValueString);
										}
									}
									info.SetValue(objectToLoadFrom, dictionaryString, null);
									break;
								case NGProperty.PropertyTypes.TypeText:
									Dictionary<string, string> dictionaryText = new Dictionary<string, string>();
									foreach (NGProperty i in objectToLoadFrom.Properties)
									{
										if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType)
										{
											dictionaryText.Add(i.Index, i.ValueText);
										}
									}
									info.SetValue(objectToLoadFrom, dictionaryText, null);
									break;
								case NGProperty.PropertyTypes.TypeFullText:
									Dictionary<string, string> dictionaryFullText = new Dictionary<string, string>();
									foreach (NGProperty i in objectToLoadFrom.Properties)
									{
										if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType)
										{
											dictionaryFullText.Add(i.Index, i.ValueFullText);
										}
									}
									info.SetValue(objectToLoadFrom, dictionaryFullText, null);
									break;
								case NGProperty.PropertyTypes.TypeUID:
									Dictionary<string, string> dictionaryUID = new Dictionary<string, string>();
									foreach (NGProperty i in objectToLoadFrom.Properties)
									{
										if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType)
										{
											dictionaryUID.Add(i.Index, i.ValueUID);
										}
									}
									info.SetValue(objectToLoadFrom, dictionaryUID, null);
									break;
								case NGProperty.PropertyTypes.TypeInt:
									Dictionary<string, int> dictionaryInt = new Dictionary<string, int>();
									foreach (NGProperty i in objectToLoadFrom.Properties)
									{
										if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType)
										{
											dictionaryInt.Add(i.Index, i.ValueInt);
										}
									}
									info.SetValue(objectToLoadFrom, dictionaryInt, null);
									break;
								case NGProperty.PropertyTypes.TypeFloat:
									Dictionary<string, double> dictionaryFloat = new Dictionary<string, double>();
									foreach (NGProperty i in objectToLoadFrom.Properties)
									{
										if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType)
										{
											dictionaryFloat.Add(i.Index, i.ValueFloat);
										}
									}
									info.SetValue(objectToLoadFrom, dictionaryFloat, null);
									break;
								case NGProperty.PropertyTypes.TypeDateTime:
									Dictionary<string, DateTime> dictionaryDateTime = new Dictionary<string, DateTime>();
									foreach (NGProperty i in objectToLoadFrom.Properties)
									{
										if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType)
										{
											dictionaryDateTime.Add(i.Index, i.ValueDateTime);
										}
									}
									info.SetValue(objectToLoadFrom, dictionaryDateTime, null);
									break;
								case NGProperty.PropertyTypes.TypeFile:
									Dictionary<string, NGFileData> dictionaryFile = new Dictionary<string, NGFileData>();
									foreach (NGProperty i in objectToLoadFrom.Properties)
									{
										if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType)
										{
											dictionaryFile.Add(i.Index, i.FileData);
										}
									}
									info.SetValue(objectToLoadFrom, dictionaryFile, null);
									break;
							}
							break;
						case NGObjectMappedPropertyAttribute.PropertyMultiplicity.List:
							switch (attribute.PropertyType)
							{
								
								// Probes index strings from NG.IntToString(0) upward and stops at
								// the first index with no match, so entries after a gap are not
								// loaded. For example, indexes built from 0, 1 and 3 give a
								// two-element list. Entries sharing one index are all appended, in
								// Properties order.
								case NGProperty.PropertyTypes.TypeBool:
									List<bool> listBool = new List<bool>();
									bool existsBool = true;
									int indexBool = 0;
									while (existsBool)
									{
										existsBool = false;
										foreach (NGProperty i in objectToLoadFrom.Properties)
										{
											if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType && i.Index == NG.IntToString(indexBool))
											{
												existsBool = true;
												listBool.Add(i.ValueBool);
											}
										}
										indexBool++;
									}
									info.SetValue(objectToLoadFrom, listBool, null);
									break;
								case NGProperty.PropertyTypes.TypeString:
									List<string> listString = new List<string>();
									bool existsString = true;
									int indexString = 0;
									while (existsString)
									{
										existsString = false;
										foreach (NGProperty i in objectToLoadFrom.Properties)
										{
											if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType && i.Index == NG.IntToString(indexString))
											{
												existsString = true;
												listString.Add(i.ValueString);
											}
										}
										indexString++;
									}
									info.SetValue(objectToLoadFrom, listString, null);
									break;
								case NGProperty.PropertyTypes.TypeText:
									List<string> listText = new List<string>();
									bool existsText = true;
									int indexText = 0;
									while (existsText)
									{
										existsText = false;
										foreach (NGProperty i in objectToLoadFrom.Properties)
										{
											if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType && i.Index == NG.IntToString(indexText))
											{
												existsText = true;
												listText.Add(i.ValueText);
											}
										}
										indexText++;
									}
									info.SetValue(objectToLoadFrom, listText, null);
									break;
								case NGProperty.PropertyTypes.TypeFullText:
									List<string> listFullText = new List<string>();
									bool existsFullText = true;
									int indexFullText = 0;
									while (existsFullText)
									{
										existsFullText = false;
										foreach (NGProperty i in objectToLoadFrom.Properties)
										{
											if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType && i.Index == NG.IntToString(indexFullText))
											{
												existsFullText = true;
												listFullText.Add(i.ValueFullText);
											}
										}
										indexFullText++;
									}
									info.SetValue(objectToLoadFrom, listFullText, null);
									break;
								case NGProperty.PropertyTypes.TypeUID:
									List<string> listUID = new List<string>();
									bool existsUID = true;
									int indexUID = 0;
									while (existsUID)
									{
										existsUID = false;
										foreach (NGProperty i in objectToLoadFrom.Properties)
										{
											if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType && i.Index == NG.IntToString(indexUID))
											{
												existsUID = true;
												listUID.Add(i.ValueUID);
											}
										}
										indexUID++;
									}
									info.SetValue(objectToLoadFrom, listUID, null);
									break;
								case NGProperty.PropertyTypes.TypeInt:
									List<int> listInt = new List<int>();
									bool existsInt = true;
									int indexInt = 0;
									while (existsInt)
									{
										existsInt = false;
										foreach (NGProperty i in objectToLoadFrom.Properties)
										{
											if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType && i.Index == NG.IntToString(indexInt))
											{
												existsInt = true;
												listInt.Add(i.ValueInt);
											}
										}
										indexInt++;
									}
									info.SetValue(objectToLoadFrom, listInt, null);
									break;
								case NGProperty.PropertyTypes.TypeFloat:
									List<double> listFloat = new List<double>();
									bool existsFloat = true;
									int indexFloat = 0;
									while (existsFloat)
									{
										existsFloat = false;
										foreach (NGProperty i in objectToLoadFrom.Properties)
										{
											if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType && i.Index == NG.IntToString(indexFloat))
											{
												existsFloat = true;
												listFloat.Add(i.ValueFloat);
											}
										}
										indexFloat++;
									}
									info.SetValue(objectToLoadFrom, listFloat, null);
									break;
								case NGProperty.PropertyTypes.TypeDateTime:
									List<DateTime> listDateTime = new List<DateTime>();
									bool existsDateTime = true;
									int indexDateTime = 0;
									while (existsDateTime)
									{
										existsDateTime = false;
										foreach (NGProperty i in objectToLoadFrom.Properties)
										{
											if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType && i.Index == NG.IntToString(indexDateTime))
											{
												existsDateTime = true;
												listDateTime.Add(i.ValueDateTime);
											}
										}
										indexDateTime++;
									}
									info.SetValue(objectToLoadFrom, listDateTime, null);
									break;
								case NGProperty.PropertyTypes.TypeFile:
									List<NGFileData> listFile = new List<NGFileData>();
									bool existsFile = true;
									int indexFile = 0;
									while (existsFile)
									{
										existsFile = false;
										foreach (NGProperty i in objectToLoadFrom.Properties)
										{
											if (i.Name == attribute.MapTo && i.Type == attribute.PropertyType && i.Index == NG.IntToString(indexFile))
											{
												existsFile = true;
												listFile.Add(i.FileData);
											}
										}
										indexFile++;
									}
									info.SetValue(objectToLoadFrom, listFile, null);
									break;
							}
							break;
					}
				}
			}
		}
		/// <summary>
		/// Runs a criteria query limited to parentUID and T's class, which is sent even when empty,
		/// with T's domains when T is mapped. sortByDate is forwarded to the REST action. Typed
		/// members of every result are rebuilt even when T is unmapped, unlike Load.
		/// </summary>
		public List<T> QueryObjects(List<NGPropertyCriteria> propertyCriterias, NGPropertyCriteria.SortModes sortByDate, string parentUID)
		{
			string objectClass = GetObjectClass();

			NGRestQueryObjects<T> restAction = new NGRestQueryObjects<T>();
			restAction.Session = Session;
			restAction.Langs = GetLocalizedAndNeutralLangs(LocalizedLang);
			if (objectClass != String.Empty)
			{
				restAction.Domains = GetDomains();
			}
			List<T> result = restAction.QueryObjects(propertyCriterias, objectClass, sortByDate, parentUID);
			foreach (T objectToLoad in result)
				LoadProperties(objectToLoad);
			return result;
		}


		/// <summary>
		/// Queues the recursive fetch for one parent with the progress count starting at 0;
		/// progress, cancellation and the result callbacks go to the task.
		/// </summary>
		public void QueueFetchChildObjectsForDelete(NGQueue queue, T parentObject, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions, string queryObjectClass, bool allowTrashedObjects, NGQueuedTask.SuccessDelegate<List<T>> success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
		{
			NGQueuedTaskWithProgress<T, string, bool, bool, bool, string, bool, int, List<T>> action = new NGQueuedTaskWithProgress<T, string, bool, bool, bool, string, bool, int, List<T>>(new Func<T, string, bool, bool, bool, string, bool, int, NGQueuedTaskWithProgress.ProgressDelegate, List<T>>(FetchChildObjectsForDelete),
				parentObject, revisionUID, loadProperties, loadGrants, loadPermissions, queryObjectClass, allowTrashedObjects, 0, success, error, cancelled, progress);
			queue.Add(action);
		}
		/// <summary>
		/// Queues the recursive fetch across several parents, one after another.
		/// </summary>
		public void QueueFetchChildObjectsForDelete(NGQueue queue, List<T> parentObjects, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions, string queryObjectClass, bool allowTrashedObjects, NGQueuedTask.SuccessDelegate<List<T>> success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
		{
			NGQueuedTaskWithProgress<List<T>, string, bool, bool, bool, string,  bool, List<T>> action = new NGQueuedTaskWithProgress<List<T>, string, bool, bool, bool, string, bool, List<T>>(new Func<List<T>, string, bool, bool, bool, string, bool, NGQueuedTaskWithProgress.ProgressDelegate, List<T>>(FetchChildObjectsForDelete),
				parentObjects, revisionUID, loadProperties, loadGrants, loadPermissions, queryObjectClass, allowTrashedObjects, success, error, cancelled, progress);
			queue.Add(action);
		}

		/// <summary>
		/// Returns the parent's whole subtree in deletion order, descendants before their ancestors
		/// and the parent last. For example, parent P with child C and grandchild G gives [G, C,
		/// P], with progress totals startTotal+1 to startTotal+3. After a cancellation the parent
		/// is still appended and reported, and the method then returns null instead of the list.
		/// </summary>
		public List<T> FetchChildObjectsForDelete(T parentObject, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions, string queryObjectClass, bool allowTrashedObjects, int startTotal, NGQueuedTaskWithProgress.ProgressDelegate progress)
		{
			bool isCancelled = false;
			int total = startTotal;
			
			List<T> result = new List<T>();
			RecursiveFetchChildObjectsForDelete(result, parentObject, revisionUID, loadProperties, loadGrants, loadPermissions, queryObjectClass, allowTrashedObjects, progress, ref total, ref isCancelled);
			// Appending the parent after its descendants means a sequential delete of this list
			// reaches each parent only after its children.
			result.Add(parentObject);
			total++;
			progress(total, parentObject, ref isCancelled);
			
			if (isCancelled)
				return null;
			else
				return result;
		}
		/// <summary>
		/// Fetches each parent's subtree in turn and joins the results. A null result from any
		/// parent means cancellation and returns null without fetching the rest.
		/// </summary>
		public List<T> FetchChildObjectsForDelete(List<T> parentObjects, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions, string queryObjectClass, bool allowTrashedObjects, NGQueuedTaskWithProgress.ProgressDelegate progress)
		{
			List<T> objectsToDelete = new List<T>();
				
			int total = 0;
			foreach (T parentObject in parentObjects)
			{
				List<T> results = FetchChildObjectsForDelete(parentObject, revisionUID, loadProperties, loadGrants, loadPermissions, queryObjectClass, allowTrashedObjects, total, progress);
				if (results == null)
					return null;
				objectsToDelete.AddRange(results);
				// results.Count includes the parent itself, so the next parent's numbering
				// continues directly after this one's last report.
				total += results.Count;
			}
			return objectsToDelete;
		}
		
		/// <summary>
		/// Depth-first post-order walk: checks Delete permission on the current object, loads its
		/// children, recurses into each, then appends the child and reports progress. After a
		/// cancellation, each enclosing level still appends and reports its current child before it
		/// returns.
		/// </summary>
		private void RecursiveFetchChildObjectsForDelete(List<T> list, T parentObject, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions, string queryObjectClass, bool allowTrashedObjects, NGQueuedTaskWithProgress.ProgressDelegate progress, ref int total, ref bool isCancelled)
		{
			// Checked before the children are loaded, so a denied object throws
			// NGRestAccessDeniedException before any of its subtree is fetched, and the whole walk
			// ends.
			if (!parentObject.Permissions[NGObject.GrantAction.Delete])
				throw new NGRestAccessDeniedException(NGObject.GrantAction.Delete, parentObject);
			
			// The same revision, flags, queryObjectClass and allowTrashedObjects apply at every
			// depth.
			foreach (T childObject in LoadChildObjects<T>(parentObject.ObjectUID, revisionUID, loadProperties, loadGrants, loadPermissions, queryObjectClass, allowTrashedObjects))
			{
				RecursiveFetchChildObjectsForDelete(list, childObject, revisionUID, loadProperties, loadGrants, loadPermissions, queryObjectClass, allowTrashedObjects, progress, ref total, ref isCancelled);
				list.Add(childObject);
				total++;
				progress(total, childObject, ref isCancelled);

				if (isCancelled)
					return;
			}
		}
		
		/// <summary>
		/// Deletes the objects one at a time in list order, which for a FetchChildObjectsForDelete
		/// result removes children before parents. Progress gets the running count and the deleted
		/// object. An exception from any delete propagates and ends the batch.
		/// </summary>
		public List<List<NGObjectChange>> DeleteMultiple(List<T> objectsToDelete, NGQueuedTaskWithProgress.ProgressDelegate progress)
		{
			int total = 0;
			bool isCancelled = false;
			
			List<List<NGObjectChange>> results = new List<List<NGObjectChange>>();
			foreach (T objectToDelete in objectsToDelete)
			{
				results.Add(Delete(objectToDelete));
				total++;
				progress(total, objectToDelete, ref isCancelled);
				// The check follows the report, so the object just reported is already deleted
				// when cancellation takes effect. The method then returns null, and the earlier
				// deletes remain done.
				if (isCancelled)
					break;
			}
			
			if (isCancelled)
				return null;
			else
				return results;
		}

		/// <summary>
		/// Saves the objects in order with the same flags for each, reporting the object and its
		/// change record after every save. Cancelling stops after the current save and returns null
		/// instead of the partial list, although the saves already sent remain.
		/// </summary>
		public List<NGObjectChange> SaveMultiple(List<T> objectsToSave, bool saveProperties, bool saveGrants, bool changeOwner, bool resolveCollisions, bool updateObjectProperties, NGQueuedTaskWithProgress.ProgressDelegate progress)
		{
			int total = 0;
			bool isCancelled = false;
			
			List<NGObjectChange> results = new List<NGObjectChange>();
			foreach (T objectToSave in objectsToSave)
			{
				NGObjectChange change = Save(objectToSave, saveProperties, saveGrants, changeOwner, resolveCollisions, updateObjectProperties);
				results.Add(change);
				total++;
				progress(total, new ProgressAdditionalInformationSave(objectToSave, change), ref isCancelled);
				if (isCancelled)
					break;
			}
			
			if (isCancelled)
				return null;
			else
				return results;
		}

		/// <summary>
		/// Trashes the objects in order without updating their parent UID, reporting each object
		/// with its change list. On cancellation the loop stops and null is returned, while the
		/// objects already trashed stay trashed.
		/// </summary>
		public List<List<NGObjectChange>> TrashMultiple(List<T> objectsToTrash, NGQueuedTaskWithProgress.ProgressDelegate progress)
		{
			int total = 0;
			bool isCancelled = false;
			
			List<List<NGObjectChange>> results = new List<List<NGObjectChange>>();
			foreach (T objectToTrash in objectsToTrash)
			{
				List<NGObjectChange> info = Trash(objectToTrash, false);
				results.Add(info);
				total++;
				progress(total, new ProgressAdditionalInformationDelete(objectToTrash, info), ref isCancelled);
				if (isCancelled)
					break;
			}
			
			if (isCancelled)
				return null;
			else
				return results;
		}
        
        /// <summary>
        /// Untrashes each object into the same parentObject, which may be null, with the same
        /// reporting and cancellation rules as TrashMultiple.
        /// </summary>
        public List<List<NGObjectChange>> UnTrashMultiple(List<T> objectsToUnTrash, T parentObject, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            int total = 0;
			bool isCancelled = false;
			
			List<List<NGObjectChange>> results = new List<List<NGObjectChange>>();
			foreach (T objectToUnTrash in objectsToUnTrash)
			{
				List<NGObjectChange> info = UnTrash(objectToUnTrash, parentObject, false);
				results.Add(info);
				total++;
				progress(total, new ProgressAdditionalInformationDelete(objectToUnTrash, info), ref isCancelled);
				if (isCancelled)
					break;
			}
			
			if (isCancelled)
				return null;
			else
				return results;
		}
        
        /// <summary>
        /// Untrashes without a target parent.
        /// </summary>
        public List<List<NGObjectChange>> UnTrashMultiple(List<T> objectsToUnTrash, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
			return UnTrashMultiple(objectsToUnTrash, null, progress);
		}
        
		/// <summary>
		/// Queues DeleteMultiple as a progress-reporting task; success receives one change list per
		/// deleted object, in input order.
		/// </summary>
		public void QueueDeleteMultiple(NGQueue queue, List<T> objectsToDelete, NGQueuedTask.SuccessDelegate<List<List<NGObjectChange>>> success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
		{
			NGQueuedTaskWithProgress<List<T>, List<List<NGObjectChange>>> action = new NGQueuedTaskWithProgress<List<T>, List<List<NGObjectChange>>>(new Func<List<T>, NGQueuedTaskWithProgress.ProgressDelegate, List<List<NGObjectChange>>>(DeleteMultiple),
					objectsToDelete, success, error, cancelled, progress);
			queue.Add(action);
		}
		/// <summary>
		/// Queues TrashMultiple with the same callback and progress wiring as the delete batch.
		/// </summary>
		public void QueueTrashMultiple(NGQueue queue, List<T> objectsToTrash, NGQueuedTask.SuccessDelegate<List<List<NGObjectChange>>> success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
		{
			NGQueuedTaskWithProgress<List<T>, List<List<NGObjectChange>>> action = new NGQueuedTaskWithProgress<List<T>, List<List<NGObjectChange>>>(new Func<List<T>, NGQueuedTaskWithProgress.ProgressDelegate, List<List<NGObjectChange>>>(TrashMultiple),
					objectsToTrash, success, error, cancelled, progress);
			queue.Add(action);
		}
        /// <summary>
        /// Queues UnTrashMultiple into the given parent.
        /// </summary>
        public void QueueUnTrashMultiple(NGQueue queue, List<T> objectsToUnTrash, T parentObject, NGQueuedTask.SuccessDelegate<List<List<NGObjectChange>>> success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
		{
			NGQueuedTaskWithProgress<List<T>, T, List<List<NGObjectChange>>> action = new NGQueuedTaskWithProgress<List<T>, T, List<List<NGObjectChange>>>(new Func<List<T>, T, NGQueuedTaskWithProgress.ProgressDelegate, List<List<NGObjectChange>>>(UnTrashMultiple),
					objectsToUnTrash, parentObject, success, error, cancelled, progress);
			queue.Add(action);
		}
        /// <summary>
        /// Queues UnTrashMultiple with a null parent.
        /// </summary>
        public void QueueUnTrashMultiple(NGQueue queue, List<T> objectsToUnTrash, NGQueuedTask.SuccessDelegate<List<List<NGObjectChange>>> success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
		{
			QueueUnTrashMultiple(queue, objectsToUnTrash, null, success, error, cancelled, progress);
		}
		

		/// <summary>
		/// Uploads a cached file only when the server copy is not Complete and the local cache copy
		/// is; otherwise it does nothing and returns false. The local source path uses Windows path
		/// rules under the cache folder. Byte progress is turned into a percentage: for example,
		/// 512 of 2048 bytes reports 25.
		/// </summary>
		public bool UploadFile(T relatedObject, NGFileData fileData, NGQueuedTaskWithProgress.ProgressDelegate progress)
		{
			if (fileData.StateServer != NGFileData.States.Complete && fileData.StateLocalCache == NGFileData.States.Complete)
			{
				string localFilepath = NG.CombinePathsWindows(Session.ProjectCacheFolder, fileData.PathWindows, fileData.Filename);
				string urlFilepath = NG.CombinePathsUnix(Session.StoreURL, fileData.Path, fileData.Filename);
			
				NGRestPutFile restAction = new NGRestPutFile();
				restAction.Session = Session;
				if (progress != null)
					restAction.UploadProgress += (int bw, int totalbw, ref bool c) => { progress((int)((double)bw / (double)totalbw * 100), null, ref c); }; 
				restAction.PutFile(relatedObject.ObjectUID, "", localFilepath, fileData.Filename, "application/octet-stream", false);
            
				return true;
			}
			else
				return false;
		}
		/// <summary>
		/// Hands the whole download to NG.DownloadFile with this controller's session.
		/// </summary>
		public bool DownloadFile(NGFileData fileData, NGQueuedTaskWithProgress.ProgressDelegate progress)
		{
			return NG.DownloadFile(fileData, Session, progress);
		}

		/// <summary>
		/// Queues a download only when the server copy is Complete and the cache copy is Missing.
		/// In any other state nothing is queued and no callback fires. The file is marked Loading
		/// while pending; on success it is marked cache Complete and Normal before the caller's
		/// callback.
		/// </summary>
		public void QueueDownloadFile(NGQueue queue, T relatedObject, NGFileData fileData, NGQueuedTask.SuccessDelegate<bool> success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
		{
			if (fileData.StateServer == NGFileData.States.Complete && fileData.StateLocalCache == NGFileData.States.Missing)
			{
				fileData.LoadState = NGObject.LoadStates.Loading;	
				NGQueuedTaskWithProgress<NGFileData, bool> action = new NGQueuedTaskWithProgress<NGFileData, bool>(new Func<NGFileData, NGQueuedTaskWithProgress.ProgressDelegate, bool>(DownloadFile),
					fileData,
					r => 
					{
						fileData.StateLocalCache = NGFileData.States.Complete;
						fileData.LoadState = NGObject.LoadStates.Normal;
							
						if (success != null)
							success(r);
					}, error, cancelled, 
					(int p, object i, ref bool c) =>
					{
	                	fileData.Progress = p;
						if (progress != null)
							progress(p, i, ref c);
						// Checked after forwarding, so shutdown cancels even if the caller's
						// handler left the flag false.
						if (this.Session.ShuttingDown)
							c = true;
					}
				);
				queue.Add(action);
			}
		}
		/// <summary>
		/// Queues an upload under the same state check as UploadFile and marks the file Saving
		/// while pending. Success marks the server copy Complete and clears ImportPath, so
		/// ImportFiles skips this property on later saves. Failure records Error and the exception
		/// on the file data.
		/// </summary>
		public void QueueUploadFile(NGQueue queue, T relatedObject, NGFileData fileData, NGQueuedTask.SuccessDelegate<bool> success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
		{
			if (fileData.StateServer != NGFileData.States.Complete && fileData.StateLocalCache == NGFileData.States.Complete)
			{
				fileData.LoadState = NGObject.LoadStates.Saving;	
				NGQueuedTaskWithProgress<T, NGFileData, bool> action = new NGQueuedTaskWithProgress<T, NGFileData, bool>(new Func<T, NGFileData, NGQueuedTaskWithProgress.ProgressDelegate, bool>(UploadFile),
					relatedObject,
					fileData,
					r => 
					{
						fileData.StateServer = NGFileData.States.Complete;
						fileData.LoadState = NGObject.LoadStates.Normal;
						fileData.ImportPath = string.Empty;
							
						if (success != null)
							success(r);
					},
					x =>
					{
						fileData.LoadState = NGObject.LoadStates.Error;
						fileData.LoadException = x;
						if (error != null)
							error(x);
					},
					cancelled,
					(int p, object i, ref bool c) =>
					{
	                	fileData.Progress = p;
						if (progress != null)
							progress(p, i, ref c);
						if (this.Session.ShuttingDown)
							c = true;
					}
				);
				queue.Add(action);
			}
		}

		/// <summary>
		/// Writes each changed value into every property with the same name and domain. Index is
		/// not compared, so all entries of an indexed property with that name and domain receive
		/// the same value.
		/// </summary>
		public void UpdatePropertiesFromObjectChange(T objectToUpdate, NGObjectChange objectChange)
		{
			foreach (NGPropertyChange propertyChange in objectChange.PropertyChanges)
			{
				foreach (NGProperty mappedProperty in objectToUpdate.Properties)
				{
					if (mappedProperty.Name == propertyChange.Name &&
						mappedProperty.Domain == propertyChange.Domain
					   )
						mappedProperty.Value = propertyChange.Value;
				}
			}
		}
	}
}
