/*
 * Collects page URLs by recursively scanning folder trees on the server, then requests each
 * collected URL over HTTP one by one and returns how many were requested. Optimize scans page
 * roots, product roots or both into the shared urls list before the download phase starts.
 * Progress goes through a delegate that takes the cancelled field by reference, so the caller can
 * stop either phase. The scan state lives in fields that are reset at the start of each Optimize
 * call.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace ZalvaRo
{
    public class NGOptimizer
    {
        /// <summary>
        /// Public and kept between calls; cleared at the start of each Optimize and kept free of
        /// duplicates while folders are scanned.
        /// </summary>
        public List<string> urls = new List<string>();

        NGSession session;
        NGRestScanObjects restScanObjects;
        /// <summary>
        /// Set through the ref parameter of the progress delegate, and checked after each scan step
        /// and each download to stop early.
        /// </summary>
        bool cancelled;
        int foldersFound;


        public NGOptimizer(NGSession session)
        {
            this.session = session;
        }


        public void QueueOptimize(bool optimizePages, bool optimizeProducts, NGQueuedTask.SuccessDelegate<int> success, NGQueuedTaskWithProgress.ProgressDelegate progress, NGQueuedTask.ErrorDelegate error, NGQueuedTaskWithProgress.CancelledDelegate cancelled)
        {
            session.PrimaryQueue.Add(new NGQueuedTaskWithProgress<bool, bool, int>(Optimize, optimizePages, optimizeProducts, success, error, cancelled, progress));
        }


        public int Optimize(bool optimizePages, bool optimizeProducts, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            this.foldersFound = 0;
            this.urls.Clear();
            this.cancelled = false;
            if (optimizePages)
            {
                this.GetUrls("w0000000000000000000000000000013", "NGTopic", "NGPluginPage", progress);
                this.GetUrls("w0000000000000000000000000000015", "NGTopic", "NGPluginPage", progress);
            }
            // Cancelling during the scan returns 0, even if URLs were already collected.
            if (this.cancelled) { return 0; }
            if (optimizeProducts)
            {
                this.GetUrls("w0000000000000000000000000000024", "NGFolder", "NGProduct", progress);
            }
            if (this.cancelled) { return 0; }
            // One client serves all downloads, and its headers are set again before each request.
            WebClient client = new WebClient();
            int itemsOptimized = 0;
            foreach (string url in this.urls)
            {
                Thread.Sleep(500);
                client.Headers[HttpRequestHeader.UserAgent] = "RALTAVIK Pro Web";
                client.Headers[HttpRequestHeader.Accept] = "*/*";
                try
                {
                    // The downloaded bytes are not kept, and any exception is caught, so a failing
                    // URL still counts toward itemsOptimized.
                    client.DownloadData(url);
                }
                catch (Exception)
                {
                }
                itemsOptimized++;
                if (progress != null)
                {
                    progress(itemsOptimized, new NGOPtimizerProgress(NGOPtimizerProgress.NGOPtimizerProgressPhases.ScanItems, foldersFound, this.urls.Count, itemsOptimized), ref this.cancelled);
                }
                // On cancel, the number of URLs requested so far is returned; for example, 7 when
                // cancelled after the seventh download.
                if (this.cancelled) { return (itemsOptimized); }
            }

            return (itemsOptimized);
        }

        private void GetUrls(string parentUID, string classFolder, string classItem, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            // Counted before the scan, so FoldersFound includes each root and every folder reached
            // by recursion.
            this.foldersFound++;

            Thread.Sleep(100);

            if (progress != null)
            {
                // Progress is reported once before and once after each server scan, so a cancel
                // can stop the walk before a request or before recursing.
                progress(this.urls.Count, new NGOPtimizerProgress(NGOPtimizerProgress.NGOPtimizerProgressPhases.ScanFolders, foldersFound, this.urls.Count, 0), ref this.cancelled);
            }
            if (this.cancelled) { return; }

            if (restScanObjects == null)
            {
                restScanObjects = new NGRestScanObjects();
                restScanObjects.Session = session;
            }
            NGRestScanObjectsResult result = restScanObjects.ScanObjects(parentUID, classFolder, classItem);

            foreach (string url in result.PageURLs)
            {
                // List.Contains keeps URLs unique across folders and roots, at a linear cost for
                // each URL.
                if (!urls.Contains(url))
                {
                    urls.Add(url);
                }
            }
            if (progress != null)
            {
                progress(this.urls.Count, new NGOPtimizerProgress(NGOPtimizerProgress.NGOPtimizerProgressPhases.ScanFolders, foldersFound, this.urls.Count, 0), ref this.cancelled);
            }
            if (this.cancelled) { return; }
            
            // Depth-first recursion. After a cancel, each remaining sibling call still counts a
            // folder and reports progress once before returning without scanning.
            foreach (string folderUID in result.FolderUIDs)
            {
                GetUrls(folderUID, classFolder, classItem, progress);
            }
        }

        /// <summary>
        /// Progress payload; ItemsScanned stays 0 in the ScanFolders phase and counts downloads in
        /// the ScanItems phase.
        /// </summary>
        public struct NGOPtimizerProgress
        {
            public NGOPtimizerProgressPhases Phase;
            public int FoldersFound;
            public int ItemsFound;
            public int ItemsScanned;

            public NGOPtimizerProgress(NGOPtimizerProgressPhases phase, int foldersFound, int itemsFound, int itemsScanned)
            {
                this.Phase = phase;
                this.FoldersFound = foldersFound;
                this.ItemsFound = itemsFound;
                this.ItemsScanned = itemsScanned;
            }

            public enum NGOPtimizerProgressPhases
            {
                ScanFolders,
                ScanItems
            }
        }
    }
}
