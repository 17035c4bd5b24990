/*
 * Looks up object URLs through a REST client that is created once and bound to the session, either
 * synchronously or through the session's primary queue. GetURL wraps one object type and UID in a
 * one-item request list and unpacks the single answer. The Queue methods hand GetURL or GetURLs to
 * a queued task, so the lookup runs later and reports through success and error callbacks.
 */
using System.Collections.Generic;

namespace ZalvaRo
{
    public class NGGetURLController
    {
        NGSession session;


        private NGRestGetURL rest;
        /// <summary>
        /// Created on first use and then reused for every call, carrying the session given to the
        /// constructor.
        /// </summary>
        private NGRestGetURL Rest
        {
            get
            {
                if (rest == null)
                {
                    rest = new NGRestGetURL() { Session = session };
                }
                return rest;
            }
        }


        public NGGetURLController(NGSession session)
        {
            this.session = session;
        }

        public List<NGRestGetURL.ResponseItem> GetURLs(List<NGRestGetURL.RequestItem> items)
        {
            return this.Rest.GetURLs(items);
        }

        public string GetURL(NGRestGetURL.RequestItem.ObjectTypes objectType, string objectUID)
        {
            List<NGRestGetURL.RequestItem> list = new List<NGRestGetURL.RequestItem>() { new NGRestGetURL.RequestItem() { ObjectType = objectType, ObjectUID = objectUID } };
            List<NGRestGetURL.ResponseItem> result = this.GetURLs(list);
            // Any count other than exactly one, including an empty list, yields an empty string
            // instead of an exception.
            if (result.Count == 1)
            {
                return result[0].Url;
            }
            return "";
        }


        public void QueueGetURL(NGRestGetURL.RequestItem.ObjectTypes objectType, string objectUID, NGQueuedTask.SuccessDelegate<string> success, NGQueuedTask.ErrorDelegate error)
        {
            session.PrimaryQueue.Add(new NGQueuedTask<NGRestGetURL.RequestItem.ObjectTypes, string, string>(this.GetURL, objectType, objectUID, success, error));
        }

        public void QueueGetURLs(List<NGRestGetURL.RequestItem> items, NGQueuedTask.SuccessDelegate<List<NGRestGetURL.ResponseItem>> success, NGQueuedTask.ErrorDelegate error)
        {
            session.PrimaryQueue.Add(new NGQueuedTask<List<NGRestGetURL.RequestItem>, List<NGRestGetURL.ResponseItem>>(this.GetURLs, items, success, error));
        }
    }
}
