/*
 * Manages the cached lists of paragraphs and the plugin factories behind them. LoadPlugins finds
 * factory types in plugin DLLs and registers them by name, and CastToSubClass then uses that
 * registry to turn each generic loaded paragraph into its plugin's subclass with the Factory
 * attached. Plugin data is loaded asynchronously on the session's primary queue, with each
 * paragraph's LoadStatePlugin preventing duplicate loads and letting later callers share the
 * outcome. Copying runs one paragraph at a time through a recursive callback chain, while
 * drag-and-drop support ranks factories by the merit they report.
 */
using System;
using System.Windows;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
namespace ZalvaRo
{
    public class NGPluginParagraphController : NGItemListController<NGPluginParagraph>
    {
        /// <summary>
        /// Names that are loaded even when the permission check in LoadPlugin would otherwise skip
        /// them.
        /// </summary>
        private string[] standardPlugins = new string[] { "NGPluginParagraphText", "NGPluginParagraphPicture" };



        public Dictionary<string, IPluginParagraphFactory> LoadedPlugins { get { return loadedPlugins; } }


        /// <summary>
        /// Keyed by factory Name; Dictionary.Add throws if two plugin assemblies expose factories
        /// with the same Name.
        /// </summary>
        protected Dictionary<string, IPluginParagraphFactory> loadedPlugins = new Dictionary<string, IPluginParagraphFactory>();

        /// <summary>
        /// Fallback factory used by CastToSubClass for paragraphs whose PluginName is not
        /// registered, so these still get a factory and are not dropped.
        /// </summary>
        private IPluginParagraphFactory pluginFactoryUnknow;

        public NGPluginParagraphController(NGSession session)
            : base(session)
        {
            pluginFactoryUnknow = new NGPluginParagraphFactoryUnknown();
            pluginFactoryUnknow.Session = session;
        }

        /// <summary>
        /// Searches exactly one directory level: for example,
        /// folder\NGPluginParagraph\Text\NGPluginText.dll is loaded. DLLs placed directly in the
        /// NGPluginParagraph folder, and DLLs whose names do not start with "NGPlugin", are
        /// ignored.
        /// </summary>
        public void LoadPlugins(string folder)
        {
            string pluginFolder = Path.Combine(folder, "NGPluginParagraph");
            if (Directory.Exists(pluginFolder))
            {
                foreach (string assemblyFolder in Directory.GetDirectories(pluginFolder))
                {
                    foreach (string assemblyFile in Directory.GetFiles(assemblyFolder, "*.dll"))
                    {
                        if (Path.GetFileName(assemblyFile).StartsWith("NGPlugin"))
                        {
                            LoadPlugin(assemblyFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Instantiates every type in the assembly that implements IPluginParagraphFactory, which
        /// requires a public parameterless constructor. Each accepted factory also contributes its
        /// standard pages and topics to the session settings.
        /// </summary>
        private void LoadPlugin(string pluginDLL)
        {
            if (NG.IsCompatibleAssembly(pluginDLL))
            {
                Assembly pluginAssembly = Assembly.LoadFile(pluginDLL);
                foreach (Type type in pluginAssembly.GetTypes())
                {
                    if (type.GetInterfaces().Contains(typeof(IPluginParagraphFactory)))
                    {
                        IPluginParagraphFactory pluginFactory = (IPluginParagraphFactory)Activator.CreateInstance(type);
                        bool load = true;
                        // Factories carrying this particular author string are skipped when the
                        // app permission for their name is only inherited.
                        if ((pluginFactory.Author == "RALTAVIK GmbH & Co. KG")
                            && (session.GetAppPermission(pluginFactory.Name) == NGGrant.GrantInherited))
                        {
                            load = false;
                        }
                        // This overrides the skip above, so the standard text and picture plugins
                        // are always registered.
                        if (standardPlugins.Contains(pluginFactory.Name))
                        {
                            load = true;
                        }
                        if (load)
                        {
                            pluginFactory.Session = session;
                            loadedPlugins.Add(pluginFactory.Name, pluginFactory);
                            session.SettingsStandardPagesController.Settings.AddStandardPages(pluginFactory.StandardPages);
                            session.SettingsStandardTopicsController.Settings.AddStandardTopics(pluginFactory.StandardTopics);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Saving is delegated to the paragraph's own factory, so Factory must already be set. The
        /// factory's two-argument callbacks are reduced to the single-argument delegates that
        /// callers expect.
        /// </summary>
        public override void QueueSave(NGPluginParagraph objectToSave, bool saveProperties, bool saveGrants, bool changeOwner, NGQueuedTask.SuccessDelegate<NGObjectChange> success, NGQueuedTask.ErrorDelegate error)
        {
            objectToSave.Factory.QueueSave(session.PrimaryQueue, objectToSave, saveProperties, saveGrants, changeOwner, false,
                (r, p) => { if (success != null) success(r); },
                (x, p) => { if (error != null) error(x); },
                null);
        }


        #region caching

        /// <summary>
        /// Per-paragraph load state machine: NotInitialized, or a forced reload, starts a factory
        /// load. Normal answers immediately, Error replays the stored exception, and Loading defers
        /// the caller until the running load has had a chance to finish.
        /// </summary>
        public void QueueLoadPlugin(NGPluginParagraph objectToLoad, bool force, NGQueuedTask.SuccessDelegate<NGPluginParagraph> success, NGQueuedTask.ErrorDelegate error)
        {
            if ((objectToLoad.LoadStatePlugin == NGObject.LoadStates.NotInitialized) || force)
            {
                objectToLoad.LoadStatePlugin = NGObject.LoadStates.Loading;

                // PluginParameters carries the original paragraph and the caller's callbacks
                // through the factory as an opaque parameter, which the handlers cast back.
                objectToLoad.Factory.QueueLoad(session.PrimaryQueue, objectToLoad.ObjectUID, objectToLoad.RevisionUID, true, true, true, HandleLoadPluginSuccess, HandleLoadPluginError, new PluginParameters(objectToLoad, success, error));
            }
            else
            {
                switch (objectToLoad.LoadStatePlugin)
                {
                    case NGObject.LoadStates.Normal:
                        if (success != null)
                            success(objectToLoad);
                        break;
                    case NGObject.LoadStates.Loading:
                        // The deferred task runs later on the same queue. When it runs it checks
                        // the state again, and it calls neither callback if the paragraph is still
                        // Loading or has been reset.
                        session.PrimaryQueue.Add(new NGSimpleQueuedTask<NGPluginParagraph, NGQueuedTask.SuccessDelegate<NGPluginParagraph>, NGQueuedTask.ErrorDelegate>(ReQueueLoadChildren, objectToLoad, success, error));
                        break;
                    case NGObject.LoadStates.Error:
                        if (error != null)
                            error(objectToLoad.ErrorPlugin);
                        break;
                }
            }
        }

        private void ReQueueLoadChildren(NGPluginParagraph objectToLoad, NGQueuedTask.SuccessDelegate<NGPluginParagraph> success, NGQueuedTask.ErrorDelegate error)
        {
            switch (objectToLoad.LoadStatePlugin)
            {
                case NGObject.LoadStates.Normal:
                    if (success != null)
                        success(objectToLoad);
                    break;
                case NGObject.LoadStates.Error:
                    if (error != null)
                        error(objectToLoad.ErrorPlugin);
                    break;
            }
        }

        /// <summary>
        /// Bundles the state needed by HandleLoadPluginSuccess and HandleLoadPluginError, because
        /// the factory passes back only one object parameter.
        /// </summary>
        class PluginParameters
        {
            public NGPluginParagraph ObjectToLoad;
            public NGQueuedTask.SuccessDelegate<NGPluginParagraph> Success;
            public NGQueuedTask.ErrorDelegate Error;
            public PluginParameters(NGPluginParagraph objectToLoad, NGQueuedTask.SuccessDelegate<NGPluginParagraph> success, NGQueuedTask.ErrorDelegate error)
            {
                ObjectToLoad = objectToLoad;
                Success = success;
                Error = error;
            }
        }

        /// <summary>
        /// The factory returns a separate instance, so its data is cloned into the original
        /// paragraph object; existing references and bindings therefore see the result. The state
        /// is set to Normal before Success so that callbacks see a finished paragraph.
        /// </summary>
        private void HandleLoadPluginSuccess(NGPluginParagraph loadedParagraph, object parameter)
        {
            PluginParameters p = (PluginParameters)parameter;
            loadedParagraph.Factory = p.ObjectToLoad.Factory;
            loadedParagraph.CloneTo(p.ObjectToLoad);
            p.ObjectToLoad.LoadStatePlugin = NGObject.LoadStates.Normal;
            if (p.Success != null) p.Success(p.ObjectToLoad);
        }

        /// <summary>
        /// Stores the exception so that later QueueLoadPlugin calls on this paragraph report it
        /// without reloading.
        /// </summary>
        private void HandleLoadPluginError(Exception exception, object parameter)
        {
            PluginParameters p = (PluginParameters)parameter;
            p.ObjectToLoad.LoadStatePlugin = NGObject.LoadStates.Error;
            p.ObjectToLoad.ErrorPlugin = exception;
            if (p.Error != null) p.Error(exception);
        }

        /// <summary>
        /// Replaces a generic paragraph with a new instance created by its plugin's factory.
        /// Factory is assigned after CloneTo, because the source's Factory may be null and CloneTo
        /// copies that value over.
        /// </summary>
        protected override NGPluginParagraph CastToSubClass(NGPluginParagraph newObject)
        {
            IPluginParagraphFactory pluginFactory;
            if (loadedPlugins.ContainsKey(newObject.PluginName))
            {
                pluginFactory = loadedPlugins[newObject.PluginName];
            }
            else
            {
                pluginFactory = pluginFactoryUnknow;
            }
            NGPluginParagraph pluginParagraph = pluginFactory.CreateNew(false);
            newObject.CloneTo(pluginParagraph);
            pluginParagraph.Factory = pluginFactory;
            return pluginParagraph;
        }

        /// <summary>
        /// Answers from the cache when it can; otherwise it has the paragraph stream controller
        /// load the ancestors, then resolves the item through the ancestor-list overload.
        /// </summary>
        public override void QueueLoadAncestorsAndItem(string objectUID, NGQueuedTask.SuccessDelegate<LoadAncestorsAndItemResult> success, NGQueuedTask.ErrorDelegate error)
        {
            LoadAncestorsAndItemResult localLoadResult = LoadCachedAncestorAndItem(objectUID);
            if (localLoadResult != null)
            {
                if (success != null) success(localLoadResult);
            }
            else
            {
                session.ParagraphStreamController.QueueLoadAncestorsAndItem(objectUID,
                    r => QueueLoadAncestorsAndItem(r.Ancestors, success, error),
                    error);
            }
        }

        /// <summary>
        /// Finds the paragraph in any cached list and then asks the stream controller for its
        /// parent's ancestors. The paragraph itself is appended as the last ancestor. Returns null
        /// when the paragraph or its parent stream is not cached.
        /// </summary>
        protected internal override LoadAncestorsAndItemResult LoadCachedAncestorAndItem(string objectUID)
        {
            foreach (NGItemList<NGPluginParagraph> ii in itemLists.Values)
            {
                foreach (NGPluginParagraph paragraph in ii.Items)
                {
                    if (paragraph.ObjectUID == objectUID)
                    {
                        NGItemListController<NGParagraphStream>.LoadAncestorsAndItemResult localLoadResultStreamAndParagraphAncestors = session.ParagraphStreamController.LoadCachedAncestorAndItem(paragraph.ParentUID);
                        if (localLoadResultStreamAndParagraphAncestors != null)
                        {
                            LoadAncestorsAndItemResult result = new LoadAncestorsAndItemResult(localLoadResultStreamAndParagraphAncestors.Ancestors, paragraph);
                            result.Ancestors.Add(new NGObject(paragraph.ObjectUID, paragraph.ParentUID, paragraph.RevisionUID, paragraph.ObjectClass));
                            return result;
                        }
                    }
                }
            }
            return null;
        }

        protected override void HandleAddedObject(NGPluginParagraph addObject)
        {

        }




        #endregion

        #region revisions
        /// <summary>
        /// The revision's own RevisionUID is kept before CloneTo and restored afterwards, so the
        /// save writes to the revision and not to the original. Properties and grants are saved,
        /// and the owner is left unchanged.
        /// </summary>
        public void QueueCloneToRevision(NGPluginParagraph originalParagraph, NGPluginParagraph revisionParagraph, Action success, NGQueuedTask.ErrorDelegate error)
        {
            string revisionUID = revisionParagraph.RevisionUID;
            originalParagraph.CloneTo(revisionParagraph);
            revisionParagraph.RevisionUID = revisionUID;
            QueueSave(revisionParagraph, true, true, false,
            s => { if (success != null) success(); },
            error);
        }



        #endregion

        #region clone stuff    
        /// <summary>
        /// Non-paragraph items are dropped. The success list keeps input order because it is read
        /// from the job list after every job has finished.
        /// </summary>
        public void QueueCopyParagraphs(List<NGObjectNamed> itemsToCopy, NGObjectNamed newParent, NGQueuedTask.SuccessDelegate<List<NGObjectNamed>> success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            List<NGJobCopyParagraph> jobsCopyParagraph = new List<NGJobCopyParagraph>();
            foreach (NGObjectNamed oItemToCopy in itemsToCopy)
            {
                NGPluginParagraph paragraphToCopy = oItemToCopy as NGPluginParagraph;
                if (paragraphToCopy != null)
                {
                    jobsCopyParagraph.Add(new NGJobCopyParagraph(paragraphToCopy));
                }
            }
            QueueCopyParagraphs(jobsCopyParagraph, newParent.ObjectUID,
                () =>
                {
                    List<NGObjectNamed> copiedParagraphs = new List<NGObjectNamed>();
                    foreach (NGJobCopyParagraph job in jobsCopyParagraph)
                    {
                        copiedParagraphs.Add(job.ParagraphDest);
                    }
                    if (success != null) success(copiedParagraphs);
                },
                error, cancelled, progress);
        }

        /// <summary>
        /// Processes the first unfinished job, then calls itself again from the copy callback, so
        /// copies run one after another. With three jobs, progress reports 0, 1 and 2 finished, and
        /// success fires on the fourth call, when no job remains unfinished. An error ends the
        /// chain without calling success.
        /// </summary>
        private void QueueCopyParagraphs(List<NGJobCopyParagraph> jobsCopyParagraph, string parentUIDDest, Action success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            foreach (NGJobCopyParagraph jobCopyParagraph in jobsCopyParagraph)
            {
                if (!jobCopyParagraph.Finished)
                {
                    // Counts finished jobs for the progress callback; because jobs finish in
                    // order, this equals this job's index.
                    int countFinsihedTasks = jobsCopyParagraph.Count(p => p.Finished);
                    bool cancel = false;
                    if (progress != null)
                    {
                        progress(countFinsihedTasks, jobCopyParagraph.ParagraphSource, ref cancel);
                        if (cancel)
                        {
                            if (cancelled != null) cancelled();
                            return;
                        }
                    }
                    // Plugin data is loaded first, so the clone made by QueueCopy includes the
                    // plugin's content and not only the generic fields.
                    QueueLoadPlugin(jobCopyParagraph.ParagraphSource, false,
                        (NGPluginParagraph rp) =>
                        {
                            QueueCopy(jobCopyParagraph.ParagraphSource, parentUIDDest,
                            (NGPluginParagraph r) =>
                            {
                                jobCopyParagraph.ParagraphDest = r;
                                // QueueCopy has already added the copy to the cached list, so
                                // Contains prevents a second entry.
                                if (IsUIDCached(parentUIDDest) && !this[parentUIDDest].Items.Contains(r))
                                {
                                    this[parentUIDDest].Items.Add(r);
                                }
                                QueueCopyParagraphs(jobsCopyParagraph, parentUIDDest, success, error, cancelled, progress);
                            }
                            , error);
                        },
                        error);
                    return;
                }
            }
            if (success != null) success();
        }

        /// <summary>
        /// A job counts as finished as soon as its destination paragraph is assigned.
        /// </summary>
        class NGJobCopyParagraph
        {
            public NGPluginParagraph ParagraphSource { get; private set; }
            public NGPluginParagraph ParagraphDest { get; set; }
            public bool Finished { get { return ParagraphDest != null; } }

            public NGJobCopyParagraph(NGPluginParagraph paragraphSource)
            {
                ParagraphSource = paragraphSource;
            }
        }

        /// <summary>
        /// Clears ObjectUID so that saving creates a new object under the new parent. Cached file
        /// contents are imported first, and grants are not saved with the copy.
        /// </summary>
        public void QueueCopy(NGPluginParagraph paragraphSource, string parentUidDest, NGQueuedTask.SuccessDelegate<NGPluginParagraph> success, NGQueuedTask.ErrorDelegate error)
        {
            NGPluginParagraph paragraphDest = (NGPluginParagraph)paragraphSource.Clone();
            CopyFileData(paragraphSource, paragraphDest);
            paragraphDest.ParentUID = parentUidDest;
            paragraphDest.ObjectUID = "";
            QueueSave(paragraphDest, true, false, false,
                r =>
                {
                    if (IsUIDCached(parentUidDest)) this[parentUidDest].Items.Add(paragraphDest);
                    if (success != null) success(paragraphDest);
                },
                x => { if (error != null) error(x); });

        }
        #endregion

        #region drag to paragraph


        /// <summary>
        /// A merit of -1 means the factory cannot handle the data; any value of 0 or more counts as
        /// support.
        /// </summary>
        public bool CanHandleDragAndDrop(IDataObject dragData)
        {
            foreach (IPluginParagraphFactory pluginFactory in loadedPlugins.Values)
            {
                if (pluginFactory.HandleDragOver(dragData) > -1) return true;
            }
            return false;
        }

        /// <summary>
        /// Returns only the factories that can handle the data, sorted by
        /// FactoryWithMerit.CompareTo, highest merit first.
        /// </summary>
        public List<FactoryWithMerit> GetDragAndDropHandlers(IDataObject dragData)
        {
            List<FactoryWithMerit> factories = new List<FactoryWithMerit>();
            foreach (IPluginParagraphFactory pluginFactory in loadedPlugins.Values)
            {
                int merit = pluginFactory.HandleDragOver(dragData);
                if (merit > -1) factories.Add(new FactoryWithMerit(merit, pluginFactory));
            }
            factories.Sort();
            return factories;
        }

        #endregion

        #region current
        /// <summary>
        /// Looks only at cached lists. The getter returns the first paragraph flagged IsCurrent,
        /// and the setter flags only the paragraph equal to value, so assigning null clears every
        /// flag.
        /// </summary>
        public NGPluginParagraph Current
        {
            get
            {
                foreach (NGItemList<NGPluginParagraph> list in itemLists.Values)
                {
                    foreach (NGPluginParagraph paragraph in list.Items)
                    {
                        if (paragraph.IsCurrent) return paragraph;
                    }
                }
                return null;
            }
            set
            {
                foreach (NGItemList<NGPluginParagraph> list in itemLists.Values)
                {
                    foreach (NGPluginParagraph paragraph in list.Items)
                    {
                        paragraph.IsCurrent = (paragraph == value);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Uses reflection to find scalar mapped properties of type file. A file is imported into
        /// the destination only when the source's local cached copy is complete, so incomplete
        /// files are not copied.
        /// </summary>
        private void CopyFileData(NGObjectMapped objectA, NGObjectMapped objectB)
        {
            foreach (PropertyInfo property in objectA.GetType().GetProperties())
            {
                foreach (NGObjectMappedPropertyAttribute attribute in (NGObjectMappedPropertyAttribute[])property.GetCustomAttributes(typeof(NGObjectMappedPropertyAttribute), true))
                {
                    switch (attribute.Multiplicity)
                    {
                        case NGObjectMappedPropertyAttribute.PropertyMultiplicity.Scalar:
                            break;
                        default:
                            continue;
                    }
                    if (attribute.PropertyType == NGProperty.PropertyTypes.TypeFile)
                    {
                        NGFileData sourceFile = (NGFileData)property.GetValue(objectA, null);
                        NGFileData destFile = (NGFileData)property.GetValue(objectB, null);
                        if (sourceFile.StateLocalCache == NGFileData.States.Complete)
                        {
                            destFile.ImportFile(NG.CombinePathsWindows(session.ProjectCacheFolder, sourceFile.PathWindows, sourceFile.Filename));
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Ranks factories for drag and drop by descending merit, and compares captions when merits are
    /// equal. For example, merits 5 and 2 sort as 5 before 2, while two factories with merit 3 sort
    /// by caption text.
    /// </summary>
    public class FactoryWithMerit : IComparable<FactoryWithMerit>
    {
        public int Merit { get; private set; }
        public IPluginParagraphFactory PluginFactory { get; private set; }
        public FactoryWithMerit(int merit, IPluginParagraphFactory pluginFactory)
        {
            Merit = merit;
            PluginFactory = pluginFactory;
        }

        public int CompareTo(FactoryWithMerit other)
        {
            if (Merit > other.Merit) return -1;
            if (Merit < other.Merit) return 1;
            return PluginFactory.Caption.CompareTo(other.PluginFactory.Caption);
        }
    }




}
