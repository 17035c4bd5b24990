/*
 * Keeps an in-memory cache of language resource dictionaries keyed by URL, and loads or saves them
 * through the session's primary queue. AddURL only records a URL. The parameterless QueueLoad
 * later picks the recorded URLs not yet cached and loads them one after another, queuing each load
 * from the previous one's success callback. Loaded dictionaries are appended to the shared items
 * list, and that list is what the batch callbacks receive. Saves chain the same way, one queued
 * task at a time. An error ends either chain, because the next step is reached only from a success
 * callback.
 */
using System.Collections.Generic;

namespace ZalvaRo
{
    public class NGLanguageResourceController
    {
        NGSession session;

        List<NGLanguageResourceDictionary> items;
        List<string> urls;

        public NGLanguageResourceController(NGSession session)
        {
            this.session = session;
            items = new List<NGLanguageResourceDictionary>();
            urls = new List<string>();
        }

        public NGLanguageResourceDictionary this[string url]
        {
            get
            {
                // Linear search by URL that returns null when nothing is cached for it; the load
                // methods use that null to tell cached from missing.
                return items.Find(e => e.URL == url);
            }
        }

        public List<NGLanguageResourceDictionary> Items
        {
            get
            {
                return items;
            }
        }

        public void AddURL(string url)
        {
            urls.Add(url);
        }

        public NGLanguageResourceDictionary Load(string url)
        {
            return new NGRestLoadLanguage() { Session = session }.LoadLanguage(url);
        }

        public NGObjectChange Save(NGLanguageResourceDictionary languageDictionary)
        {
            return new NGRestSaveLanguage() { Session = session }.SaveLanguage(languageDictionary);
        }


        public void QueueLoad(NGQueuedTask.SuccessDelegate<List<NGLanguageResourceDictionary>> success, NGQueuedTask.ErrorDelegate error)
        {
            // Only URLs without a cached dictionary are collected. For example, with three
            // recorded URLs of which one is cached, two loads run in sequence.
            Queue<string> itemsToLoad = new Queue<string>();
            foreach (string url in urls)
            {
                if (this[url] == null)
                {
                    itemsToLoad.Enqueue(url);
                }
            }
            this.QueueLoad(itemsToLoad, success, error);
        }

        private void QueueLoad(Queue<string> itemsToLoad, NGQueuedTask.SuccessDelegate<List<NGLanguageResourceDictionary>> success, NGQueuedTask.ErrorDelegate error)
        {
            // End of the recursive chain: once the queue is drained, or if it was empty from the
            // start, success gets the whole cache, not just the newly loaded dictionaries.
            if (itemsToLoad.Count == 0)
            {
                if (success != null)
                {
                    success(items);
                }
            }
            else
            {
                // The next URL is dequeued only after the previous load succeeds, so loads never
                // overlap. The loaded dictionary l is ignored here because the single-URL overload
                // has already cached it.
                QueueLoad(itemsToLoad.Dequeue(), l => this.QueueLoad(itemsToLoad, success, error), error);
            }
        }

        public void QueueLoad(string url, NGQueuedTask.SuccessDelegate<NGLanguageResourceDictionary> success, NGQueuedTask.ErrorDelegate error)
        {
            // A cached URL is answered at once without queuing anything, and success receives the
            // cached instance.
            if (this[url] != null)
            {
                if (success != null)
                {
                    success(this[url]);
                }
            }
            else
            {
                session.PrimaryQueue.Add(
                    new NGQueuedTask<string, NGLanguageResourceDictionary>(
                        this.Load,
                        url,
                        r =>
                        {
                            // Checked again inside the callback because another queued load of the
                            // same URL may have finished between queuing and completion; the
                            // caller still receives the freshly loaded r.
                            if (this[url] == null)
                            {
                                items.Add(r);
                            }
                            if (success != null)
                            {
                                success(r);
                            }
                        },
                        error
                    ));
            }
        }


        public void QueueSave(List<NGLanguageResourceDictionary> itemsToSave, NGQueuedTask.SuccessDelegate<List<NGLanguageResourceDictionary>> success, NGQueuedTask.ErrorDelegate error)
        {
            QueueSave(new Queue<NGLanguageResourceDictionary>(itemsToSave), success, error);
        }

        public void QueueSave(Queue<NGLanguageResourceDictionary> itemsToSave, NGQueuedTask.SuccessDelegate<List<NGLanguageResourceDictionary>> success, NGQueuedTask.ErrorDelegate error)
        {
            // As with loading, the empty case reports the whole cache list, not the saved items or
            // their change results.
            if (itemsToSave.Count == 0)
            {
                if (success != null)
                {
                    success(items);
                }
            }
            else
            {
                // The change result r is dropped, and the next dictionary is saved only after this
                // save succeeds.
                QueueSave(itemsToSave.Dequeue(), r => this.QueueSave(itemsToSave, success, error), error);
            }
        }

        public void QueueSave(NGLanguageResourceDictionary languageDictionary, NGQueuedTask.SuccessDelegate<NGObjectChange> success, NGQueuedTask.ErrorDelegate error)
        {
            session.PrimaryQueue.Add(
                new NGQueuedTask<NGLanguageResourceDictionary, NGObjectChange>(
                    this.Save,
                    languageDictionary,
                    r =>
                    {   
                        if (success != null)
                        {
                            success(r);
                        }
                    },
                    error
                ));
        }
    }
}
