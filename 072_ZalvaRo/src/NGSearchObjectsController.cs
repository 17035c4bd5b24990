/*
 * Runs object searches against the server for a session. A search can be made directly or added as
 * a task on the session's primary queue.
 */
#region Using directives

using System.Collections.Generic;

#endregion

namespace ZalvaRo
{
    public class NGSearchObjectsController
    {
        private NGSession session;

        public NGSearchObjectsController(NGSession session)
        {
            this.session = session;
        }

        #region Rest API access

        /// <summary>
        /// Builds a new REST command per call and binds it to this controller's session.
        /// </summary>
        public List<NGSearchObjectsItem> SearchObjects(NGSearchObjectsSettings searchSettings)
        {
            var restCommand = new NGRestSearchObjects { Session = session };
            return restCommand.SearchObjects(searchSettings);
        }

        public void QueueSearchObjects(NGSearchObjectsSettings searchSettings, NGQueuedTask.SuccessDelegate<List<NGSearchObjectsItem>> success, NGQueuedTask.ErrorDelegate error)
        {
            // Passes SearchObjects as the work to run with searchSettings, so the queued task
            // makes the same call. Its results and failures go to success and error.
            session.PrimaryQueue.Add(new NGQueuedTask<NGSearchObjectsSettings, List<NGSearchObjectsItem>>(SearchObjects, searchSettings, success, error));
        }

        #endregion

    }
}
