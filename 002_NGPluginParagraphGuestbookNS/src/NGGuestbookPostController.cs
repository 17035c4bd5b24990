/*
 * Wraps guestbook post loading and saving in tasks on the session's primary queue. Single-post
 * load and save are delegated to the base controller, while the post list comes from a property
 * query in LoadPosts. LoadPosts can be called directly, or QueueLoadPosts runs it as the work of a
 * queued task with the paragraph UID as its argument.
 */
using System.Collections.Generic;
using ZalvaRo;

namespace NGPluginParagraphGuestbookNS
{
    public class NGGuestbookPostController : NGObjectController<NGGuestbookPost>
    {
        public NGGuestbookPostController(
            NGSession session) : base(session)
        {
        }

        public void QueueLoadPosts(
            string paragraphUid, 
            NGQueuedTask.SuccessDelegate<List<NGGuestbookPost>> success,
            NGQueuedTask.ErrorDelegate error)
        {
            // The paragraph UID is handed to LoadPosts when the task runs, and the lambda calls
            // success through ?. so a null success delegate is tolerated.
            var task = new NGQueuedTask<string, List<NGGuestbookPost>>(LoadPosts, paragraphUid, r => success?.Invoke(r), error);

            Session.PrimaryQueue.Add(task);
        }

        public void QueueLoadPost(
            string uid, 
            NGQueuedTask.SuccessDelegate<NGGuestbookPost> success,
            NGQueuedTask.ErrorDelegate error)
        {
            // Passes an empty string and three true flags to the base QueueLoad; the lambda again
            // tolerates a null success delegate.
            QueueLoad(Session.PrimaryQueue, uid, "", true, true, true, r => success?.Invoke(r), error);
        }

        public void QueueSavePost(
            NGGuestbookPost post, 
            NGQueuedTask.SuccessDelegate<NGObjectChange> success, 
            NGQueuedTask.ErrorDelegate error)
        {
            // Unlike the two load methods, success is passed straight through rather than wrapped
            // in a lambda.
            QueueSave(Session.PrimaryQueue, post, true, false, false, false ,success, error);
        }

        public List<NGGuestbookPost> LoadPosts(string paragraphUid)
        {
            // The first criterion only filters on the paragraph UID and is not output; caption,
            // name and visible are marked for output, each with the Lang value given here.
            List<NGPropertyCriteria> criteria = [new NGPropertyCriteria
                {
                    Domain = NGGuestbookPost.DomainGuestbookPost,
                    Lang = "--",
                    Name = "uidparagraph",
                    Type = NGProperty.PropertyTypes.TypeText,
                    Value = paragraphUid,
                    Compare = NGPropertyCriteria.CompareOperators.Is,
                    Output = false
                },
                new NGPropertyCriteria
                {
                    Domain = NGGuestbookPost.DomainGuestbookPost,
                    Lang = "++",
                    Name = "caption",
                    Type = NGProperty.PropertyTypes.TypeString,
                    Output = true
                },
                new NGPropertyCriteria
                {
                    Domain = NGGuestbookPost.DomainGuestbookPost,
                    Lang = "++",
                    Name = "name",
                    Type = NGProperty.PropertyTypes.TypeString,
                    Output = true
                },
                new NGPropertyCriteria
                {
                    Domain = NGGuestbookPost.DomainGuestbookPost,
                    Lang = "--",
                    Name = "visible",
                    Type = NGProperty.PropertyTypes.TypeBool,
                    Output = true
                }];

            // Results are sorted descending and restricted to the guestbook data folder that every
            // new post is parented to in its constructor.
            return QueryObjects(criteria, NGPropertyCriteria.SortModes.Desc, NGGuestbookPost.UidDataFolder);
        }
    }
}
