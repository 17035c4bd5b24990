/*
 * Keeps an observable list of named objects that belong to a parent revision, with load state,
 * load error and lookup helpers. It also keeps the index marker on NGPluginPage items in step:
 * every change to Items and every change of IndexUID re-runs UpdateIndexUID, which sets IsIndex on
 * each page. ManualSort exposes the current order as a UID string. ParentUID and ParentRevisionUID
 * are read from the NGRevision given at construction.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace ZalvaRo
    {
    public class NGItemList<T> : INotifyPropertyChanged where T: NGObjectNamed, new()
        {
        NGRevision parentRevision;
        NGObject.LoadStates loadState;
        Exception loadException;
        string indexUID;

        public NGObject.LoadStates LoadState
            {
            get { return loadState; }
            set
                {
                loadState = value;
                OnPropertyChanged("LoadState");
                }
            }

        public Exception LoadException
            {
            get { return loadException; }
            set
                {
                loadException = value;
                OnPropertyChanged("LoadException");
                }
            }

        public ObservableCollection<T> Items
            {
            get;
            set;
            }

        public string ParentUID
            {
            get { return parentRevision.ObjectUID; }
            }

        public string ParentRevisionUID
            {
            get { return parentRevision.RevisionUID; }
            }


        public string IndexUID
            {
            get {
                return indexUID;
                }
            set
                {
                if (indexUID != value)
                    {
                    indexUID = value;
                    OnPropertyChanged("IndexUID");
                    UpdateIndexUID();
                    }
                }
            }

        /// <summary>
        /// An empty IndexUID marks the first NGPluginPage in Items as index and clears the rest;
        /// items of other types are skipped and do not use up the first slot. Otherwise only the
        /// page whose ObjectUID equals IndexUID is marked, so a UID that matches no page clears
        /// every marker. For pages A then B, an empty IndexUID marks A, and B's UID marks only B.
        /// </summary>
        private void UpdateIndexUID()
            {
            if (indexUID == "")
                {
                bool setFirstChild = true;
                foreach (T item in Items)
                    {
                    NGPluginPage page = item as NGPluginPage;
                    if (page != null)
                        {
                        page.IsIndex = setFirstChild;
                        setFirstChild = false;
                        }
                    }
                }
            else
                {
                foreach (T item in Items)
                    {
                    NGPluginPage page = item as NGPluginPage;
                    if (page != null)
                        {
                        page.IsIndex = page.ObjectUID == indexUID;
                        }
                    }
                }
            }
        /// <summary>
        /// Items is created and hooked before anything is added, and indexUID is written through
        /// its field so no IndexUID notification or index pass runs here.
        /// </summary>
        public NGItemList(NGRevision parentRevision)
            {
            this.parentRevision = parentRevision;
            this.Items = new ObservableCollection<T>();
            LoadState = NGObject.LoadStates.NotInitialized;
            Items.CollectionChanged += Items_CollectionChanged;
            indexUID = "";
            }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
            UpdateIndexUID();
            }

        /// <summary>
        /// Wraps the bare parent UID in a new NGRevision and runs the other constructor.
        /// </summary>
        public NGItemList(string parentUID)
            : this(new NGRevision(parentUID))
            {
            }

        /// <summary>
        /// Returns the first item whose Name matches exactly, or null when none does.
        /// </summary>
        public T FindItemByName(string name)
            {
            foreach (T item in Items)
                {
                if (item.Name == name)
                    return item;
                }

            return null;
            }
        public T FindItemByUID(string uid)
            {
            foreach (T item in Items)
                {
                if (item.ObjectUID == uid)
                    return item;
                }

            return null;
            }

        /// <summary>
        /// Both the object UID and the revision UID must match.
        /// </summary>
        public T FindItemByUID(string uid, string revisionUID)
            {
            foreach (T item in Items)
                {
                if (item.ObjectUID == uid && item.RevisionUID == revisionUID)
                    return item;
                }

            return null;
            }

        /// <summary>
        /// Joins item UIDs in list order with single spaces, so items with UIDs a, b and c give "a
        /// b c" and an empty list gives an empty string.
        /// </summary>
        public string ManualSort
            {
            get
                {
                StringBuilder sb = new StringBuilder ();
                foreach (T item in Items)
                    {
                    if (sb.Length > 0)
                        sb.Append (" ");

                    sb.Append (item.ObjectUID);
                    }

                return sb.ToString ();
                }
            }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
            {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

        #endregion
        }
    }
