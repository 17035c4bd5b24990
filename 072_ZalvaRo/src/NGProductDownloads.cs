/*
 * Observable list of product downloads that converts to and from a list of per-item XML strings,
 * one string per NGProductDownload, and deep-copies itself into another list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZalvaRo
{
    // ---------------------------------------------------------------------
    //  Product downloads
    // ---------------------------------------------------------------------

    public class NGProductDownloads : ObservableCollection<NGProductDownload>
    {
        // Constructors
        public NGProductDownloads() : base()
        {
        }

        /// <summary>
        /// Replaces the contents; an empty string becomes an item with all default values, and each
        /// Add raises a collection change.
        /// </summary>
        public void ParseStringList(List<string> stringItems)
        {
            Clear();

            foreach (string stringItem in stringItems)
            {
                NGProductDownload item = new NGProductDownload(stringItem);
                Add(item);
            }
        }

        public List<string> ToStringList()
        {
            List<string> result = new List<string>();

            foreach (NGProductDownload item in this)
            {
                result.Add(item.ToString());
            }

            return result;
        }

        /// <summary>
        /// Each item is cloned, so the target holds independent objects.
        /// </summary>
        public void CloneTo(NGProductDownloads other)
        {
            other.Clear();

            foreach (NGProductDownload item in this)
            {
                other.Add(item.Clone());
            }
        }
    }
}
