/*
 * Manages plugin-backed pages. It discovers factory types in plugin DLLs, keys them by name, and
 * uses them to rebuild generic page objects as plugin-specific subclasses. Loading, saving,
 * copying and revision cloning are chained through callbacks on the session's primary queue, and
 * each step starts the next only from the previous step's success callback. Each page tracks the
 * load state of its plugin data in LoadStatePlugin and ErrorPlugin, so repeated load requests
 * reuse a finished result or wait by re-queuing. Batch work walks a queue or a job list
 * recursively, one item at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.IO;

namespace ZalvaRo
{
    public class NGPluginPageController : NGItemListController<NGPluginPage>
    {
        /// <summary>
        /// Fallback factory that CastToSubClass uses for pages whose PluginName has no loaded
        /// factory; the constructor creates it and binds it to the session.
        /// </summary>
        private IPluginPageFactory pluginFactoryUnknow;

        /// <summary>
        /// Returns the same dictionary instance that LoadPlugin fills, keyed by each factory's
        /// Name, so callers see later registrations and can modify it.
        /// </summary>
        public Dictionary<string, IPluginPageFactory> LoadedPlugins
        {
            get 
            {
                return loadedPlugins;    
            }
        }
        /// <summary>
        /// Sorts only when the parent folder resolves to an NGTopic, using that topic's
        /// SortManualPages setting; for any other parent the list keeps its incoming order.
        /// </summary>
        protected override void SortChildren(List<NGPluginPage> result, string parentUID)
        {
            var pf = session.FolderController.GetFolder(parentUID) as NGTopic;
            if (pf != null)
            {
                NG.SortItems(result, pf.SortManualPages);
            }
        }

        /// <summary>
        /// Scans exactly one level of subfolders under folder/NGPluginPage and loads each DLL whose
        /// file name starts with "NGPlugin". For example, "app\NGPluginPage\X\NGPluginFoo.dll" is
        /// loaded, but DLLs placed directly in NGPluginPage are not. If the folder does not exist,
        /// nothing happens.
        /// </summary>
        public void LoadPlugins(string folder)
        {
            var pluginsFolder = Path.Combine(folder, "NGPluginPage");
            if (Directory.Exists(pluginsFolder))
            {
                foreach (var nameFolder in Directory.GetDirectories(pluginsFolder))
                {
                    foreach (var nameDLL in Directory.GetFiles(nameFolder, "*.dll"))
                    {
                        if (Path.GetFileName(nameDLL).StartsWith("NGPlugin"))
                        {
                            LoadPlugin(nameDLL);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Loads the assembly only if NG.IsCompatibleAssembly accepts it, then creates every type
        /// that implements IPluginPageFactory through Activator.CreateInstance. Such a type
        /// therefore needs a public parameterless constructor, or CreateInstance throws.
        /// Dictionary.Add throws on a duplicate key, so two factories reporting the same Name, in
        /// one DLL or across several, end loading with an exception.
        /// </summary>
        private void LoadPlugin(string pluginDLL)
        {
            if (NG.IsCompatibleAssembly(pluginDLL))
            {
                var assembly2 = Assembly.LoadFile(pluginDLL);
                foreach (var type in assembly2.GetTypes())
                {
                    if (type.GetInterfaces().Contains(typeof(IPluginPageFactory)))
                    {
                        var factory = (IPluginPageFactory)Activator.CreateInstance(type);
                        factory.Session = session;
                        loadedPlugins.Add(factory.Name, factory);
                    }
                }
            }
        }

        /// <summary>
        /// Hands saving to the page's own Factory, which CastToSubClass sets, so each plugin type
        /// controls its persistence. The factory's two-argument callbacks are adapted to the
        /// one-argument delegates this method exposes, dropping the extra parameter.
        /// </summary>
        public override void QueueSave(NGPluginPage objectToSave, bool saveProperties, bool saveGrants, bool changeOwner, NGQueuedTask.SuccessDelegate<NGObjectChange> success, NGQueuedTask.ErrorDelegate error)
        {
            objectToSave.Factory.QueueSave(session.PrimaryQueue, objectToSave, saveProperties, saveGrants, changeOwner, false, delegate(NGObjectChange r, object p)
            {
                if (success != null) success(r);
            }, delegate(Exception x, object p)
            {
                if (error != null) error(x);
            }, null);
        }

        public void QueueCountObjects(NGQueuedTask.SuccessDelegate<int> success, NGQueuedTask.ErrorDelegate error)
        {
            // Requests the count for the type name "NGPluginPage" through the shared item
            // controller on the primary queue.
            itemController.QueueCountObjects(session.PrimaryQueue, "NGPluginPage", success, error);
        }

        /// <summary>
        /// Caches loads per page by LoadStatePlugin. NotInitialized, or force, starts a factory
        /// load; Normal and Error answer at once from the stored result; Loading defers the answer
        /// through the queue. For example, two calls in a row on a fresh page issue a single
        /// factory load, and the second call is re-queued.
        /// </summary>
        public void QueueLoadPlugin(NGPluginPage objectToLoad, bool force, NGQueuedTask.SuccessDelegate<NGPluginPage> success, NGQueuedTask.ErrorDelegate error)
        {
            if (objectToLoad.LoadStatePlugin == NGObject.LoadStates.NotInitialized || force)
            {
                // Marked Loading before queueing, so that calls arriving meanwhile take the
                // deferred path instead of starting another load.
                objectToLoad.LoadStatePlugin = NGObject.LoadStates.Loading;

                // The PluginParameters object carries the original page and the caller's delegates
                // through the factory to the two handlers.
                objectToLoad.Factory.QueueLoad(session.PrimaryQueue, objectToLoad.ObjectUID, objectToLoad.RevisionUID, true, true, true, HandleLoadPluginSuccess, HandleLoadPluginError, new PluginParameters(objectToLoad, success, error));
                return;
            }
            switch (objectToLoad.LoadStatePlugin)
            {
                case NGObject.LoadStates.Normal:
                    if (success != null) success(objectToLoad);
                    break;
                case NGObject.LoadStates.Error:
                    if (error != null) error(objectToLoad.ErrorPlugin);
                    break;
                case NGObject.LoadStates.Loading:
                    // Defers the answer: when the queued task runs, ReQueueLoadPlugin reads the
                    // page's state again.
                    session.PrimaryQueue.Add(new NGSimpleQueuedTask<NGPluginPage, NGQueuedTask.SuccessDelegate<NGPluginPage>, NGQueuedTask.ErrorDelegate>(ReQueueLoadPlugin, objectToLoad, success, error));
                    break;
            }
        }

        /// <summary>
        /// Only Normal and Error produce a callback. Any other state at run time ends the task
        /// without calling either delegate.
        /// </summary>
        private void ReQueueLoadPlugin(NGPluginPage objectToLoad, NGQueuedTask.SuccessDelegate<NGPluginPage> success, NGQueuedTask.ErrorDelegate error)
        {
            switch (objectToLoad.LoadStatePlugin)
            {
                case NGObject.LoadStates.Normal:
                    if (success != null) success(objectToLoad);
                    break;
                case NGObject.LoadStates.Error:
                    if (error != null) error(objectToLoad.ErrorPlugin);
                    break;
            }
        }

        /// <summary>
        /// The factory delivers a separate page object. The original's Factory is set on it before
        /// CloneTo copies its data onto the original, and the original, not the loaded copy, is
        /// marked Normal and passed to the caller.
        /// </summary>
        private void HandleLoadPluginSuccess(NGPluginPage loadedPage, object parameter)
        {
            var pluginParameters = (PluginParameters)parameter;
            loadedPage.Factory = pluginParameters.ObjectToLoad.Factory;
            loadedPage.CloneTo(pluginParameters.ObjectToLoad);
            pluginParameters.ObjectToLoad.LoadStatePlugin = NGObject.LoadStates.Normal;
            if (pluginParameters.Success!=null) pluginParameters.Success(pluginParameters.ObjectToLoad);
        }

        /// <summary>
        /// Stores the exception on the page, so later QueueLoadPlugin calls on it fail with the
        /// same error without reloading unless force is true.
        /// </summary>
        private void HandleLoadPluginError(Exception exception, object parameter)
        {
            var pluginParameters = (PluginParameters)parameter;
            pluginParameters.ObjectToLoad.LoadStatePlugin = NGObject.LoadStates.Error;
            pluginParameters.ObjectToLoad.ErrorPlugin = exception;
            if (pluginParameters.Error != null) pluginParameters.Error(exception);
        }

        /// <summary>
        /// Carrier passed through the factory's object parameter so the handlers can recover the
        /// target page and the caller's delegates.
        /// </summary>
        private class PluginParameters
        {
            public NGPluginPage ObjectToLoad;
            public NGQueuedTask.SuccessDelegate<NGPluginPage> Success;
            public NGQueuedTask.ErrorDelegate Error;

            public PluginParameters(NGPluginPage objectToLoad, NGQueuedTask.SuccessDelegate<NGPluginPage> success, NGQueuedTask.ErrorDelegate error)
            {
                ObjectToLoad = objectToLoad;
                Success = success;
                Error = error;
            }
        }

        /// <summary>
        /// Keyed by factory Name and filled only by LoadPlugin; CastToSubClass looks plugin names
        /// up here.
        /// </summary>
        protected Dictionary<string, IPluginPageFactory> loadedPlugins = new Dictionary<string, IPluginPageFactory>();

        /// <summary>
        /// The fallback factory is bound to the session here, so fallback pages have a session even
        /// when no plugins were loaded.
        /// </summary>
        public NGPluginPageController(NGSession session): base(session)
        {
            pluginFactoryUnknow = new NGPluginPageFactoryUnknown();
            pluginFactoryUnknow.Session = session;
        }

        /// <summary>
        /// Rebuilds a page as the subclass made by the factory registered for its PluginName, or by
        /// the fallback factory if none matches. It copies the data across and sets Factory so that
        /// later saves and loads go through that factory. A null PluginName makes ContainsKey
        /// throw.
        /// </summary>
        protected override NGPluginPage CastToSubClass(NGPluginPage newObject)
        {
            IPluginPageFactory pluginFactory;
            if (loadedPlugins.ContainsKey(newObject.PluginName))
            {
                pluginFactory = loadedPlugins[newObject.PluginName];
            }
            else
            {
                pluginFactory = pluginFactoryUnknow;
            }
            var page = pluginFactory.CreateNew();
            newObject.CloneTo(page);
            page.Factory = pluginFactory;
            return page;
        }

        /// <summary>
        /// Loads the page's plugin data, then every paragraph stream under it, then each
        /// paragraph's plugin data, and calls success once after the last paragraph. An error at
        /// any step goes straight to error and ends the chain.
        /// </summary>
        public virtual void QueueLoadAll(NGPluginPage page, NGQueuedTask.SuccessDelegate<NGPluginPage> success, NGQueuedTask.ErrorDelegate error)
        {
            QueueLoadPlugin(page, false, (s) =>
            {
                QueueGetAllParagraphStreams(page, () =>
                {
                    if (success != null) success(page);
                }, error);
            }, error);
        }

        private void QueueGetAllParagraphStreams(NGPluginPage page, Action success, NGQueuedTask.ErrorDelegate error)
        {
            session.ParagraphStreamController.QueueLoadChildren(page.ObjectUID, (s) =>
            {
                // The loaded streams are copied into a queue so the recursive loader can take them
                // one at a time.
                var pendingList = new Queue<NGParagraphStream>(s.Items);
                QueueLoadAllParagraphStreams(pendingList, success, error);
            }, error,false,false);
        }

        /// <summary>
        /// Recursive loop: takes one stream, stores its paragraph list in AllParagraphs, loads each
        /// paragraph's plugin data, and only then recurses for the next stream. An empty queue
        /// calls success at once, so a page with no streams completes immediately.
        /// </summary>
        private void QueueLoadAllParagraphStreams(Queue<NGParagraphStream> queuedParagraphStreams, Action success, NGQueuedTask.ErrorDelegate error)
        {
            if (queuedParagraphStreams.Count>0)
            {
                var paragraphStream = queuedParagraphStreams.Dequeue();
                session.ParagraphController.QueueLoadChildren(paragraphStream.ObjectUID, (r) =>
                {
                    paragraphStream.AllParagraphs = r;
                    var pendingList = new Queue<NGPluginParagraph>(r.Items);
                    QueueLoadAllParagraphs(pendingList, () =>
                    {
                        QueueLoadAllParagraphStreams(queuedParagraphStreams, success, error);
                    }, error);
                }, error,false,false);
            }
            else
            {
                if (success !=null ) success();
            }
        }

        /// <summary>
        /// Same one-at-a-time pattern for paragraphs: the next paragraph is dequeued only from the
        /// previous one's load callback.
        /// </summary>
        private void QueueLoadAllParagraphs(Queue<NGPluginParagraph> queuedParagraphs, Action success, NGQueuedTask.ErrorDelegate error)
        {
            if (queuedParagraphs.Count > 0)
            {
                var paragraph = queuedParagraphs.Dequeue();
                session.ParagraphController.QueueLoadPlugin(paragraph, false, (s) =>
                {
                    QueueLoadAllParagraphs(queuedParagraphs, success, error);
                }, error);
            }
            else
            {
                if (success != null) success();
            }
        }

        /// <summary>
        /// Reuses a copy for revisionUID from the parent's cached page list if one exists,
        /// otherwise clones the page. Once cloning finishes, the copy is added to that list if it
        /// is not already there. A null page calls neither callback.
        /// </summary>
        public void QueueCreateRevision(NGPluginPage page, string revisionUID, string revisionName, NGQueuedTask.SuccessDelegate<NGPluginPage> success, NGQueuedTask.ErrorDelegate error, Action progress)
        {
            var pages = page != null ? session.PageController[page.ParentUID] : null;
            if (page!=null)
            {
                var pageCopy = pages.FindItemByUID(page.ObjectUID, revisionUID);
                if (pageCopy==null)
                {
                    pageCopy = page.Clone() as NGPluginPage;
                }

                // Set before QueueCloneToRevision, which saves this value before CloneTo runs and
                // restores it afterwards.
                pageCopy.RevisionUID = revisionUID;
                QueueCloneToRevision(page, pageCopy, revisionName, () =>
                {
                    if (!pages.Items.Contains(pageCopy)) pages.Items.Add(pageCopy);
                    if (success != null) success(pageCopy);
                }, error, progress);
            }
        }

        public void QueueCloneToRevision(NGPluginPage originalPage, NGPluginPage revisionPage, string revisionName, Action success, NGQueuedTask.ErrorDelegate error, Action progress)
        {
            // The revision's RevisionUID is kept here and restored after CloneTo, so the copy
            // keeps the target revision whatever CloneTo copied.
            var old = revisionPage.RevisionUID;
            originalPage.CloneTo(revisionPage);
            revisionPage.RevisionUID = old;
            revisionPage.RevisionName = revisionName;
            // Saves properties and grants without changing the owner. Then it loads the original's
            // streams and the revision's streams, each for its own revision, and clones the
            // streams one by one.
            QueueSave(revisionPage, true, true, false, (r1) =>
            {
                session.ParagraphStreamController.QueueLoadChildren(originalPage.ObjectUID, originalPage.RevisionUID, (originalParagraphStreams) =>
                {
                    session.ParagraphStreamController.QueueLoadChildren(revisionPage.ObjectUID, revisionPage.RevisionUID, (revisionParagraphStreams) =>
                    {
                        var paragraphStreamsToClone = new Queue<NGParagraphStream>(originalParagraphStreams.Items);
                        QueueCloneParagraphStreamsToRevision(paragraphStreamsToClone, revisionParagraphStreams, success, error, progress);
                    },error,false,false);
                },error,false,false);
            }, error);
        }

        /// <summary>
        /// For each original stream, reuses the revision stream with the same ObjectUID or else
        /// clones a new one, points it at the revision list's ParentRevisionUID, and has the stream
        /// controller clone its contents. It then adds the stream to the list if absent and
        /// recurses. progress is called once per stream before that stream's work, so three streams
        /// give three calls.
        /// </summary>
        private void QueueCloneParagraphStreamsToRevision(Queue<NGParagraphStream> paragraphStreamsToClone, NGItemList<NGParagraphStream> revisionParagraphStreams, Action success, NGQueuedTask.ErrorDelegate error, Action progress)
        {
            if (paragraphStreamsToClone.Count > 0)
            {
                if (progress != null) progress();
                var paragraphStreamOrig = paragraphStreamsToClone.Dequeue();
                var paragraphStreamRevision = revisionParagraphStreams.FindItemByUID(paragraphStreamOrig.ObjectUID);
                if (paragraphStreamRevision == null)
                {
                    paragraphStreamRevision = paragraphStreamOrig.Clone() as NGParagraphStream;
                }
                paragraphStreamRevision.RevisionUID = revisionParagraphStreams.ParentRevisionUID;
                session.ParagraphStreamController.QueueCloneToRevision(paragraphStreamOrig, paragraphStreamRevision, () =>
                    {
                        if (!revisionParagraphStreams.Items.Contains(paragraphStreamRevision)) revisionParagraphStreams.Items.Add(paragraphStreamRevision);
                        QueueCloneParagraphStreamsToRevision(paragraphStreamsToClone, revisionParagraphStreams, success, error, progress);
                    }, error);
            }
            else
            {
                if (success != null) success();
            }
        }

        /// <summary>
        /// Left empty: adding a page triggers no extra work in this controller.
        /// </summary>
        protected override void HandleAddedObject(NGPluginPage addObject)
        {
            
        }

        /// <summary>
        /// Saves a clone as a new object with an empty ObjectUID, a freshly generated local name
        /// and changeOwner true. After the save, the clone is appended to the destination's list
        /// only if that parent's list is already cached.
        /// </summary>
        private void QueueCopyPageHelper(NGPluginPage pageSource, string parentUidDest, Action<NGPluginPage> success, NGQueuedTask.ErrorDelegate error)
        {
            var pageDest = (NGPluginPage)pageSource.Clone();
            pageDest.ParentUID = parentUidDest;
            pageDest.Name = NG.CreateLocalUIDLong();
            pageDest.ObjectUID = "";
            QueueSave(pageDest, true, true, true, r =>
            {
                if (IsUIDCached(parentUidDest))
                {
                    this[parentUidDest].Items.Add(pageDest);
                }
                if (success != null)
                {
                    success(pageDest);
                }
            }, x =>
            {
                if (error != null) error(x);
            });
        }

        /// <summary>
        /// Pairs source and destination streams whose Name values are equal, reading both from the
        /// stream controller's cached lists. A source stream with no same-named destination is
        /// skipped, and repeated names make one job per pair. For example, source streams A and B
        /// with destination A give one job, A to A.
        /// </summary>
        private List<NGJobCopyParagraphStream> CreateJobsCopyParagraphStream(string parentUIDSource, string parentUIDDest)
        {
            var jobsCopyParagraphStream = new List<NGJobCopyParagraphStream>();
            foreach (var paragraphSource in session.ParagraphStreamController[parentUIDSource].Items)
            {
                foreach (var paragraphDest in session.ParagraphStreamController[parentUIDDest].Items)
                {
                    if (paragraphSource.Name == paragraphDest.Name)
                    {
                        jobsCopyParagraphStream.Add(new NGJobCopyParagraphStream(paragraphSource, paragraphDest));
                    }
                }
            }
            return jobsCopyParagraphStream;
        }

        /// <summary>
        /// Copies the first unfinished job, marks it Finished in the callback, and then rescans
        /// from the start; the list itself holds the loop state. Success fires only when every job
        /// is Finished, and an empty list succeeds immediately. An error ends the chain with the
        /// remaining jobs unfinished.
        /// </summary>
        private void QueueCopyParagraphStreams(List<NGJobCopyParagraphStream> jobsCopyParagraphStream, Action success, NGQueuedTask.ErrorDelegate error)
        {
            foreach (var jobCopyParagraphStream in jobsCopyParagraphStream)
            {
                if (!jobCopyParagraphStream.Finished)
                {
                    session.ParagraphStreamController.QueueCopy(jobCopyParagraphStream.ParagraphSource, jobCopyParagraphStream.ParagraphDest, () =>
                    {
                        jobCopyParagraphStream.Finished = true;

                        QueueCopyParagraphStreams(jobsCopyParagraphStream, success, error);
                    }, x =>
                    {
                        if (error != null) error(x);
                    });
                    return;
                }
            }
            if (success != null) success();
        }

        /// <summary>
        /// Copies one page fully: it loads the source's plugin and paragraph data, saves a clone
        /// under the new parent, and then copies stream contents into the destination's same-named
        /// streams. Each stage forwards its own error.
        /// </summary>
        public void QueueCopyPage(NGPluginPage pageSource, string parentUIDDest, Action<NGPluginPage> success, NGQueuedTask.ErrorDelegate error)
        {
            QueueLoadAll(pageSource, (rla) =>
            {             
                QueueCopyPageHelper(pageSource, parentUIDDest, pageDest =>
                {
                    QueueCopyParagraphStreams(CreateJobsCopyParagraphStream(pageSource.ObjectUID, pageDest.ObjectUID), () =>
                    {
                        if (success != null) success(pageDest);
                    }, xcps =>
                    {
                        if (error != null) error(xcps);
                    });
                }, xcp =>
                {
                    if (error != null) error(xcp);
                });
            }, xla =>
            {
                if (error != null) error(xla);
            });
        }

        /// <summary>
        /// Items that are not NGPluginPage are skipped; a job is built for each remaining page,
        /// with newParent's ObjectUID as the destination.
        /// </summary>
        public void QueueCopyPages(List<NGObjectNamed> itemsToCopy, NGObjectNamed newParent, Action success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            var jobsCopyPage = new List<NGJobCopyPage>();

            foreach (var item in itemsToCopy)
            {
                var pluginPage = item as NGPluginPage;
                if (pluginPage!=null)
                {
                    jobsCopyPage.Add(new NGJobCopyPage(pluginPage));
                }
            }
            QueueCopyPages(jobsCopyPage, newParent.ObjectUID, success, error, cancelled, progress);
        }

        /// <summary>
        /// Copies one page per pass. Before each copy, progress gets the number of finished jobs
        /// and the page about to be copied, and may set stopTask to cancel, which calls cancelled
        /// and neither success nor error. With three jobs, the second pass reports 1. Cancelling is
        /// only possible when progress is non-null. success is called without a null check, so it
        /// must be supplied.
        /// </summary>
        private void QueueCopyPages(List<NGJobCopyPage> jobsCopyPage, string parentUIDDest, Action success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            foreach (var jobCopyPage in jobsCopyPage)
            {
                if (!jobCopyPage.Finished)
                {
                    var finished = jobsCopyPage.Count(p => p.Finished);
                    bool stopTask = false;
                    if (progress!=null)
                    {
                        progress(finished, jobCopyPage.PageSource, ref stopTask);
                        if (stopTask)
                        {
                            if (cancelled!=null)cancelled();
                            return;
                        }
                    }
                    QueueCopyPage(jobCopyPage.PageSource, parentUIDDest, (r) =>
                    {
                        jobCopyPage.PageDest = r;
                        QueueCopyPages(jobsCopyPage, parentUIDDest, success, error, cancelled, progress);
                    }, error);
                    return;
                }
            }
            success();
        }


        /// <summary>
        /// Job record for one stream pair. Finished is set only in QueueCopyParagraphStreams'
        /// success callback.
        /// </summary>
        private class NGJobCopyParagraphStream
        {
            public NGParagraphStream ParagraphSource { get; private set; }
            public NGParagraphStream ParagraphDest { get; private set; }
            public bool Finished { get; set; }

            public NGJobCopyParagraphStream(NGParagraphStream paragraphSource, NGParagraphStream paragraphDest)
            {
                ParagraphSource = paragraphSource;
                ParagraphDest = paragraphDest;
                Finished = false;
            }
        }

        private class NGJobCopyPage
        {
            public NGPluginPage PageSource { get; private set; }
            public NGPluginPage PageDest { get; set; }
            /// <summary>
            /// Derived rather than stored: the job counts as done once PageDest has been assigned
            /// from a successful copy.
            /// </summary>
            public bool Finished { get { return PageDest != null; } }

            public NGJobCopyPage(NGPluginPage pageSource)
            {
                PageSource = pageSource;
            }
        }
    }

}
