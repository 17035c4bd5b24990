/*
 * Holds one row of the membership list: a realm, whether it is checked, and its expiry. IsMember
 * and Expires raise PropertyChanged only when their value changes. Each also raises it for
 * DoesExpire, which is derived from both and has no setter.
 */
using System;
using System.ComponentModel;

namespace ZalvaRo.UI
{
    public class RealmMembershipItem : INotifyPropertyChanged
    {
        #region Public Methods

        public event PropertyChangedEventHandler PropertyChanged;

        public NGRealm Realm { get; set; }

        bool isMember = false;
        public bool IsMember 
        {
            get { return isMember; }
            set 
            {
                if (isMember != value)
                {
                    isMember = value;

                    OnPropertyChanged("IsMember");
                    OnPropertyChanged("DoesExpire");
                }
            }
        }
        
        DateTime expires;
        public DateTime Expires
        {
            get { return expires; }
            set
            {
                if (expires != value)
                {
                    expires = value;

                    OnPropertyChanged("Expires");
                    OnPropertyChanged("DoesExpire");
                }
            }
        }

        /// <summary>
        /// True only for a checked row whose expiry is not DateTime.MinValue. An unchecked row, or
        /// a member left at the default expiry, reports false.
        /// </summary>
        public bool DoesExpire { get { return expires != DateTime.MinValue && IsMember; } }

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
