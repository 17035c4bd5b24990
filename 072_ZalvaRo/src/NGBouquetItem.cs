/*
 * Bouquet entry that either stands alone with a stored UID, display name and class, or is bound to
 * a live NGObjectNamed through Item. While an item is bound, ObjectUID, ObjectClass and
 * DisplayName read from that item instead of the stored fields. The entry subscribes to the bound
 * item's PropertyChanged, re-raises DisplayName changes and raises AttachedPictureChanged when the
 * item reports "Picture". Caption, summary, picture UID and link each have an override flag;
 * within this class, only OverrideCaption affects a computed value. ComparerAlpha orders entries
 * by DisplayName.
 */
using System;
using System.Collections.Generic;

namespace ZalvaRo
{
    public class NGBouquetItem : System.ComponentModel.INotifyPropertyChanged
    {
        private string objectUID = "";
        public string ObjectUID
        {
            get
            {
                // The stored UID is used only while no item is bound.
                if (item == null)
                    return objectUID;
                else return item.ObjectUID;
            }
            // Assigning a UID detaches any bound item by nulling the field directly, so the stored
            // UID takes effect and no "Item" notification is raised.
            set
            {
                objectUID = value;
                item = null;
                OnPropertyChanged("ObjectUID");
            }
        }

        private string displayName = "";
        public string DisplayName
        {
            // Precedence is the override caption first, then the bound item's name, then the
            // stored name. For example, with OverrideCaption true, Caption "X" and an item bound,
            // the result is "X".
            get
            {
                if (overrideCaption == true) return caption;
                if (item == null)
                    return displayName;
                else return item.DisplayName;
            }
            // The stored name is returned only when OverrideCaption is false and no item is bound,
            // yet DisplayName is notified in every case.
            set
            {
                displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        private NGPicture displayPicture = null;
        public NGPicture DisplayPicture
        {
            get
            {
                return displayPicture;
            }
            set
            {
                displayPicture = value;
                OnPropertyChanged("DisplayPicture");
                // "DisplayImage" is raised as well, so bindings on that name refresh when the
                // picture changes.
                OnPropertyChanged("DisplayImage");
            }
        }

        private string objectClass = "";
        public string ObjectClass
        {
            get
            {
                if (item == null)
                    return objectClass;
                else return item.ObjectClass;
            }
            set
            {
                objectClass = value;
                OnPropertyChanged("ObjectClass");
            }
        }

        private bool overrideCaption;
        public bool OverrideCaption
        {
            get
            {
                return overrideCaption;
            }
            set
            {
                overrideCaption = value;
                OnPropertyChanged("OverrideCaption");
                // DisplayName switches between Caption and the item or stored name, so it is
                // re-announced along with the flag.
                OnPropertyChanged("DisplayName");
            }
        }

        private string caption = "";
        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                caption = value;
                OnPropertyChanged("Caption");
                // DisplayName is re-announced because it returns this caption while
                // OverrideCaption is set.
                OnPropertyChanged("DisplayName");
            }
        }

        private bool overrideSummary;
        public bool OverrideSummary
        {
            get
            {
                return overrideSummary;
            }
            set
            {
                overrideSummary = value;
                OnPropertyChanged("OverrideSummary");
            }
        }

        private string summary = "";
        public string Summary
        {
            get
            {
                return summary;
            }
            set
            {
                summary = value;
                OnPropertyChanged("Summary");
            }
        }

        private bool overridePictureUID;
        public bool OverridePictureUID
        {
            get
            {
                return overridePictureUID;
            }
            set
            {
                overridePictureUID = value;
                OnPropertyChanged("OverridePictureUID");
            }
        }


        private string pictureUID = "";
        public string PictureUID
        {
            get
            {
                return pictureUID;
            }
            set
            {
                pictureUID = value;
                OnPropertyChanged("PictureUID");
            }
        }

        private bool overrideLink;
        public bool OverrideLink
        {
            get
            {
                return overrideLink;
            }
            set
            {
                overrideLink = value;
                OnPropertyChanged("OverrideLink");
            }
        }

        /// <summary>
        /// Starts as a fresh NGLink, so Link is non-null unless null is assigned.
        /// </summary>
        private NGLink link = new NGLink();
        public NGLink Link
        {
            get
            {
                return link;
            }
            set
            {
                link = value;
                OnPropertyChanged("Link");
            }
        }

        private NGObject.LoadStates loadstate;
        public NGObject.LoadStates LoadState
        {
            get
            {
                return loadstate;
            }
            set
            {
                loadstate = value;
                OnPropertyChanged("LoadState");
            }
        }

        private NGObjectNamed item = null;
        public NGObjectNamed Item
        {
            get
            {
                return item;
            }
            set
            {
                // Unsubscribing from the previous item first stops it from triggering this entry's
                // events after it has been replaced.
                if (item != null)
                {
                    item.PropertyChanged -= HandlePropertyChanged;
                }
                item = value;
                if (item != null)
                {
                    item.PropertyChanged += HandlePropertyChanged;
                }

                OnPropertyChanged("Item");
            }
        }


        /// <summary>
        /// Only "DisplayName" and "Picture" from the bound item are acted on; every other property
        /// name is ignored.
        /// </summary>
        private void HandlePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DisplayName")
                OnPropertyChanged("DisplayName");
            if (e.PropertyName == "Picture")
                OnAttachedPictureChanged();
        }

        private void OnAttachedPictureChanged()
        {
            if (AttachedPictureChanged != null)
            {
                AttachedPictureChanged(this);
            }
        }

        public NGBouquetItem()
        {

        }

        /// <summary>
        /// These constructors write fields directly and leave loadstate at the enum's default
        /// value, whereas the item constructor sets it to Normal.
        /// </summary>
        public NGBouquetItem(string objectUID, string displayName, string objectClass)
        {
            this.objectUID = objectUID;
            this.displayName = displayName;
            this.objectClass = objectClass;
        }

        /// <summary>
        /// Restores an entry from a clipboard snapshot as a stand-alone entry with no bound item.
        /// </summary>
        public NGBouquetItem(NGBouquetItemClipboard item)
        {
            this.objectUID = item.ObjectUID;
            this.displayName = item.DisplayName;
            this.objectClass = item.ObjectClass;
        }

        public NGBouquetItem(NGObjectNamed item)
        {
            // Goes through the Item setter so the subscription to the item's PropertyChanged is
            // made.
            this.Item = item;
            loadstate = NGObject.LoadStates.Normal;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public delegate void AttachedPictureChangedDelegate(NGBouquetItem sender);
        public event AttachedPictureChangedDelegate AttachedPictureChanged;

        public class ComparerAlpha : IComparer<NGBouquetItem>
        {
            private bool descending;

            /// <summary>
            /// Descending order swaps the arguments. For example, with names "A" and "B", ascending
            /// returns a negative value and descending a positive one, using culture-sensitive
            /// string comparison.
            /// </summary>
            public int Compare(NGBouquetItem x, NGBouquetItem y)
            {
                if (descending)
                    return y.DisplayName.CompareTo(x.DisplayName);
                else return x.DisplayName.CompareTo(y.DisplayName);
            }

            public ComparerAlpha(bool descending)
            {
                this.descending = descending;
            }
        }
    }
}
