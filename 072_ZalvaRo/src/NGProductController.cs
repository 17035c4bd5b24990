/*
 * Copies products into a new parent by saving clones one at a time through the inherited queued
 * save. The public QueueCopyProducts wraps each product in a job and skips items that are not
 * NGProduct. The private overload walks the job list, starts the first unfinished job, and
 * re-enters itself from that job's success callback. A job counts as finished once its destination
 * product is set, so the job list itself carries the progress. When a save fails on a single name
 * collision, the copy is retried once with the server's alternative name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaRo
{
    public class NGProductController : NGItemListController<NGProduct>
    {
        public NGProductController(NGSession session) : base(session)
        {
        }


        public void QueueCopyProducts(List<NGObjectNamed> itemsToCopy, NGObjectNamed newParent, Action success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            List<NGJobCopyProduct> jobsCopyProduct = new List<NGJobCopyProduct>();
            foreach (NGObjectNamed itemToCopy in itemsToCopy)
            {
                NGProduct itemToCopyAsProduct = itemToCopy as NGProduct;
                if (itemToCopyAsProduct != null)
                {
                    jobsCopyProduct.Add(new NGJobCopyProduct(itemToCopyAsProduct));
                }
            }

            QueueCopyProducts(jobsCopyProduct, newParent.ObjectUID, success, error, cancelled, progress);
        }

        private void QueueCopyProducts(List<NGJobCopyProduct> jobsCopyProduct, string parentUIDDest, Action success, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            foreach (NGJobCopyProduct jobCopyProduct in jobsCopyProduct)
            {
                // Each re-entry scans from the start and picks the first unfinished job. With 3
                // jobs of which 2 are finished, finishedJobs is 2 and the third job starts.
                if (jobCopyProduct.Finished == false)
                {
                    int finishedJobs = jobsCopyProduct.Count(p => p.Finished);
                    // Cancellation can only come through the progress delegate; without one,
                    // nothing here can cancel the copy.
                    bool cancelledProgress = false;
                    if (progress != null)
                    {
                        progress(finishedJobs, jobCopyProduct.ProductSource, ref cancelledProgress);
                        if (cancelledProgress == true)
                        {
                            if (cancelled != null)
                            {
                                cancelled();
                            }
                            return;
                        }
                    }
                    QueueCopyProduct(jobCopyProduct.ProductSource, parentUIDDest, (r) => { jobCopyProduct.ProductDest = r; this.QueueCopyProducts(jobsCopyProduct, parentUIDDest, success, error, cancelled, progress); }, error);
                    // Returns right after queuing one copy. The chain continues only from that
                    // copy's success callback, so an error ends the batch without reaching
                    // success.
                    return;
                }
            }
            // Reached when every job is finished, or at once for an empty list.
            success();
        }

        private void QueueCopyProduct(NGProduct productSource, string parentUidDest, Action<NGProduct> success, NGQueuedTask.ErrorDelegate error)
        {
            // The clone is moved under the destination parent and its ObjectUID is blanked before
            // it is saved.
            NGProduct productDest = (NGProduct)productSource.Clone();
            productDest.ParentUID = parentUidDest;
            productDest.ObjectUID = "";

            this.QueueSave(productDest, true, true, true, new NGQueuedTask.SuccessDelegate<NGObjectChange>((r) =>
            {
                // The local list is updated only when the destination parent is already cached;
                // otherwise only the server holds the new product.
                if (IsUIDCached(parentUidDest))
                {
                    this[parentUidDest].Items.Add(productDest);
                }
                if (success != null)
                {
                    success(productDest);
                }
            }), new NGQueuedTask.ErrorDelegate((x) =>
            {
                NGRestDuplicateValueException duplicateValueException = x as NGRestDuplicateValueException;
                // The copy is retried only when the server reports exactly one collision and that
                // collision is on the name property; any other failure goes straight to error.
                if (duplicateValueException != null && duplicateValueException.Collisions.Count == 1 && duplicateValueException.Collisions[0].PropertyName == "name")
                {
                    // Only one retry: if the alternative name also fails, that second error is
                    // passed on.
                    productDest.Name = duplicateValueException.Collisions[0].PropertyValueAlternative;
                    this.QueueSave(productDest, true, true, true, new NGQueuedTask.SuccessDelegate<NGObjectChange>((r) =>
                    {
                        if (IsUIDCached(parentUidDest))
                        {
                            this[parentUidDest].Items.Add(productDest);
                        }
                        if (success != null)
                        {
                            success(productDest);
                        }
                    }), new NGQueuedTask.ErrorDelegate((ex) =>
                    {
                        if (error != null)
                        {
                            error(ex);
                        }
                    }));
                }
                else
                {
                    if (error != null)
                    {
                        error(x);
                    }
                }
            }));
        }

        protected override void HandleAddedObject(NGProduct addObject)
        {

        }


        /// <summary>
        /// Pairs a source product with its saved copy; ProductDest stays null until the copy
        /// succeeds.
        /// </summary>
        private class NGJobCopyProduct
        {
            public NGProduct ProductSource { get; private set; }
            public NGProduct ProductDest { get; set; }
            public bool Finished
            {
                get
                {
                    return (this.ProductDest != null);
                }
            }

            public NGJobCopyProduct(NGProduct productSource)
            {
                this.ProductSource = productSource;
            }
        }
    }
}
