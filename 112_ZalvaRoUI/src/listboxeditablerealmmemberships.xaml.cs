/*
 * Lets the user choose which realms an entry belongs to and when each membership expires. The
 * caller passes a dictionary of realm UID to expiry through RealmMemberships. Once a Session is
 * set, the session's realm controller is asked to load all realms. HandleLoadSuccess then builds
 * one RealmMembershipItem per realm and checks those found in the dictionary. Reading
 * RealmMemberships afterwards rebuilds the dictionary from the checked rows, so edits made with
 * the check, uncheck and edit commands are returned. When the controller's realm collection
 * changes, the rows are rebuilt and keep their current checks and expiries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public partial class ListBoxEditableRealmMemberships : UserControl
    {
        #region Public Methods

        /// <summary>
        /// Changing Session moves the realm-collection subscription from the old session to the new
        /// one and, when the new one is not null, starts a load.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session",
            typeof(NGSession), typeof(ListBoxEditableRealmMemberships), new UIPropertyMetadata(null, (s, e) => { (s as ListBoxEditableRealmMemberships).SessionUpdated(e.NewValue as NGSession, e.OldValue as NGSession); }));

        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items",
            typeof(ObservableCollection<RealmMembershipItem>), typeof(ListBoxEditableRealmMemberships), new UIPropertyMetadata(null));

        public Dictionary<string, DateTime> RealmMemberships
        {
            get 
            {
                if (Items == null)
                {
                    // the user control has not had an initial load yet, just pass back the same thing that was passed in
                    return realmMemberships;
                }

                // Only checked rows are included, and Dictionary.Add throws if two realms share an
                // ObjectUID.
                Dictionary<string, DateTime> currentMemberships = new Dictionary<string, DateTime>();

                foreach (RealmMembershipItem item in Items)
                {
                    if (item.IsMember)
                    {
                        currentMemberships.Add(item.Realm.ObjectUID, item.Expires);
                    }
                }

                return currentMemberships;
            }
            set 
            {
                // The stored dictionary is read only when rows are built in HandleLoadSuccess, so
                // each assignment queues a load to apply it.
                realmMemberships = value;

                QueueLoadRealms();
            }
        }

        public NGObject.LoadStates LoadState
        {
            get { return loadStateChrome.LoadState; }
            set
            {
                loadStateChrome.LoadState = value;

                // The chrome is hidden only in the Normal state, and NotInitialized, Loading and
                // Error keep it visible.
                loadStateChrome.Visibility = NGUI.BoolToVisibilty(loadStateChrome.LoadState != NGObject.LoadStates.Normal); 
            }
        }

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        private void SessionUpdated(NGSession newSession, NGSession oldSession)
        {
            if (oldSession != null)
            {
                // Unsubscribing keeps realm changes in the old session from rebuilding this
                // control's rows.
                oldSession.RealmController.Items.CollectionChanged -= new NotifyCollectionChangedEventHandler(Items_CollectionChanged);
            }

            if (newSession != null)
            {
                newSession.RealmController.Items.CollectionChanged += new NotifyCollectionChangedEventHandler(Items_CollectionChanged);

                // On creation, the main window loads all the data and then sets session - load here in case this gets created after that.
                QueueLoadRealms();
            }

        }

        [Category("Common Properties")]
        public ObservableCollection<RealmMembershipItem> Items
        {
            get { return (ObservableCollection<RealmMembershipItem>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }


        #endregion

        #region Private Methods

        
        private Dictionary<string, DateTime> realmMemberships = new Dictionary<string,DateTime>();  // this is used by the designer only, because it wont allow the setting of a dictionary like this, a starter is needed

        private void QueueLoadRealms()
        {
            // The state becomes Loading even when no load can be queued yet, and it stays that way
            // until a Session arrives and a load finishes or fails.
            LoadState = NGObject.LoadStates.Loading;

            // If a null dictionary was passed to RealmMemberships before the first load, the
            // getter returns null here and no load is queued.
            if (Session != null && RealmMemberships != null)
            {
                Session.RealmController.QueueLoadAll(HandleLoadSuccess, HandleLoadError, false);
            }
        }

        private void HandleLoadSuccess(ObservableCollection<NGRealm> realms)
        {
            // A fresh collection replaces any earlier one, and its rows take their state from the
            // stored dictionary, not from earlier rows.
            Items = new ObservableCollection<RealmMembershipItem>();

            foreach (NGRealm realm in Session.RealmController.Items)
            {
                RealmMembershipItem newItem = new RealmMembershipItem { Realm = realm };

                // For a dictionary holding only realm X with expiry d, realm X's row gets IsMember
                // true and Expires d. Every other row keeps IsMember false and the default
                // DateTime, so DoesExpire is false.
                if (realmMemberships.ContainsKey(realm.ObjectUID))
                {
                    newItem.IsMember = true;
                    newItem.Expires = realmMemberships[realm.ObjectUID];
                }

                Items.Add(newItem);
            }

            LoadState = NGObject.LoadStates.Normal;
        }

        void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Items != null)
            {
                // The memberships are captured before Clear. Read afterwards, the getter would see
                // an empty Items and return an empty dictionary.
                var curMemberships = RealmMemberships;

                Items.Clear();

                // Rows follow the controller's current collection, so an added realm appears
                // unchecked and a removed realm drops out of the result.
                foreach (NGRealm realm in Session.RealmController.Items)
                {
                    RealmMembershipItem newItem = new RealmMembershipItem { Realm = realm };

                    if (curMemberships.ContainsKey(realm.ObjectUID))
                    {
                        newItem.IsMember = true;
                        newItem.Expires = curMemberships[realm.ObjectUID];
                    }

                    Items.Add(newItem);
                }
            }
        }

        private void HandleLoadError(Exception ex)
        {
            LoadState = NGObject.LoadStates.Error;

            // The exception goes to the chrome, whose retry handler below queues the load again.
            loadStateChrome.LoadExpection = ex;
        }

        public ListBoxEditableRealmMemberships()
        {
            InitializeComponent();

            // Bindings inside mainGrid resolve against this control, for example its Items
            // property.
            mainGrid.DataContext = this;

            // Keeps the chrome visible until a load starts.
            LoadState = NGObject.LoadStates.NotInitialized;
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Edit();
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItem != null;
            // Marking the query handled stops it from routing further up the tree.
            e.Handled = true;
        }

        private void CommandBindingCheckSelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Setting IsMember raises PropertyChanged, so the check box of each selected row
            // updates.
            foreach (RealmMembershipItem item in innerListBox.SelectedItems)
            {
                item.IsMember = true;
            }
        }

        private void CommandBindingCheckSelected_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void CommandBindingUncheckSelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (RealmMembershipItem item in innerListBox.SelectedItems)
            {
                item.IsMember = false;
            }
        }

        private void CommandBindingUncheckSelected_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = innerListBox.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void CommandBindingSelectAll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            innerListBox.SelectAll();
        }

        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click outside a list item, such as on empty space, does not open the
            // editor.
            if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null)
            {
                Edit();
            }
        }
        
        private void loadStateChrome_RetryClicked()
        {
            QueueLoadRealms();
        }

        #region Commands
        private void Edit()
        {
            RealmMembershipItem item = innerListBox.SelectedItem as RealmMembershipItem;

            // Nothing happens when no row is selected.
            if (item != null)
            {
                WindowEditRealmMembership.Show(item, this);
            }
        }

        #endregion

        #endregion
    }
}
