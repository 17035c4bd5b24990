/*
 * Keeps a controller's Items of security principals in step with the trash. Construction
 * subscribes to the trash controller's events. An untrashed object of the handled class is then
 * reloaded on the primary queue and added to Items, and a removed one is taken out by ObjectUID.
 * The finalizer unsubscribes.
 */
using System;
using System.Collections.Generic;

namespace ZalvaRo
{
    public class NGSecurityPrincipalController<T> : NGObjectNamedController<T> where T : NGSecurityPrincipal, new()
    {
        public NGSecurityPrincipalController(NGSession session, String rootUID)
            : base(session, rootUID, true)
        {
            AttachEvents();
        }
        
        ~NGSecurityPrincipalController()
        {
            DetachEvents();
        }

        private void AttachEvents()
        {
            // Both handlers filter on HandeldObjectClass, since the trash reports objects of every
            // class.
            Session.TrashController.ObjectAdded += new NGTrashController.ObjectChangeEvent(HandleObjectUntrashed);
            Session.TrashController.ObjectRemoved += new NGTrashController.ObjectChangeEvent(HandleObjectRemoved);
        }

        private void DetachEvents()
        {
            // Removing with new delegate instances works because delegates compare equal when
            // their target and method match.
            Session.TrashController.ObjectAdded -= new NGTrashController.ObjectChangeEvent(HandleObjectUntrashed);
            Session.TrashController.ObjectRemoved -= new NGTrashController.ObjectChangeEvent(HandleObjectRemoved);
        }

        private void HandleObjectUntrashed(NGObjectNamed untrashedObject)
        {
            // We are only interested in user objects here
            if (untrashedObject.ObjectClass == this.HandeldObjectClass)
            {
                objectsController.QueueLoad(Session.PrimaryQueue, untrashedObject.ObjectUID, "",
                    true /* Set full load flag */, true /* Previous Changes */, true /* allow Trashed */,
                    r =>
                {
                    // The freshly loaded object goes into Items, not the instance the event
                    // carried.
                    this.Items.Add(r);
                }
                , null);
            }
        }

        private void HandleObjectRemoved(NGObjectNamed removedObject)
        {
            // We are only interested in user objects here
            if (removedObject.ObjectClass == this.HandeldObjectClass)
            {
                foreach (T user
                    in this.Items)
                {
                    // Only the first match is removed, and break stops the enumeration right after
                    // the collection changed.
                    if (user.ObjectUID == removedObject.ObjectUID)
                    {
                        this.Items.Remove(user);
                        break;
                    }
                }
            }
            
        }


    }
}
