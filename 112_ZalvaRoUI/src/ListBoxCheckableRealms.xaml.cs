/*
 * Shows the realms loaded from a session as a checkable list and exposes the checked set as a
 * comma-separated string of realm UIDs. Setting Session starts an asynchronous load through the
 * session's realm controller. The success callback stores the result in Realms and re-applies the
 * stored UID string, so RealmsData can be assigned before or after loading. A wait overlay follows
 * LoadState: it stays visible while loading or after an error, and its retry reloads. Routed
 * commands add, edit, delete, check and uncheck realms through the inner list's selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public partial class ListBoxCheckableRealms : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// Holds the loaded realms and stays null until the first successful load; RealmsData and
        /// UpdateSelectedRealms treat null here as "not loaded yet".
        /// </summary>
        public static readonly DependencyProperty RealmsProperty = DependencyProperty.Register
        (
            "Realms",
            typeof(ObservableCollection<NGRealm>),
            typeof(ListBoxCheckableRealms),
            new UIPropertyMetadata(null)
        );

        /// <summary>
        /// The change callback reloads the realms each time a new Session value is set, so
        /// assigning a session is what starts the load.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register
        (
            "Session",
            typeof(NGSession),
            typeof(ListBoxCheckableRealms),
            new UIPropertyMetadata(null, (s, e) => { ((ListBoxCheckableRealms)s).LoadRealms(); })
        );

        #endregion

        #region Private instance variables

        /// <summary>
        /// The UID string last assigned through RealmsData, kept so that a selection set before the
        /// realms arrive can be applied once they load.
        /// </summary>
        private string realmsData;

        #endregion

        #region Properties exposed to the user

        /// <summary>
        /// Forwards to the wait overlay and shows it for any state other than Normal, so both
        /// Loading and Error cover the list.
        /// </summary>
        public NGObject.LoadStates LoadState
        {
            get
            {
                return this.waitChrome.LoadState;
            }
            set
            {
                this.waitChrome.LoadState = value;
                this.waitChrome.Visibility = NGUI.BoolToVisibilty(this.waitChrome.LoadState != NGObject.LoadStates.Normal);
            }
        }

        public ObservableCollection<NGRealm> Realms
        {
            get
            {
                return (ObservableCollection<NGRealm>)this.GetValue(ListBoxCheckableRealms.RealmsProperty);
            }
            set
            {
                this.SetValue(ListBoxCheckableRealms.RealmsProperty, value);
            }
        }

        [Category("Common Properties")]
        public NGSession Session
        {
            get
            {
                return (NGSession)this.GetValue(ListBoxCheckableRealms.SessionProperty);
            }
            set
            {
                this.SetValue(ListBoxCheckableRealms.SessionProperty, value);
            }
        }

        /// <summary>
        /// Before loading, the getter returns the last assigned string unchanged. After loading, it
        /// rebuilds the string from the checked realms in CheckedItems order; for example, checked
        /// realms with UIDs a and c give "a,c". The setter stores the string and applies it at once
        /// if realms are already present.
        /// </summary>
        public string RealmsData
        {
            get
            {
                if (this.Realms == null)
                {
                    return this.realmsData;
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (NGRealm realm in this.innerListBox.CheckedItems)
                    {
                        // The separator goes before every entry except the first, so there is no
                        // leading or trailing comma, and no checked items gives an empty string.
                        if (sb.Length > 0)
                        {
                            sb.Append(",");
                        }
                        sb.Append(realm.ObjectUID);
                    }
                    return sb.ToString();
                }
            }
            set
            {
                this.realmsData = value;
                this.UpdateSelectedRealms();
            }
        }

        #endregion

        #region Constructors

        public ListBoxCheckableRealms()
        {
            this.InitializeComponent();
            // Starts in Loading so the overlay covers the empty list until a Session is set and
            // its load completes.
            this.LoadState = NGObject.LoadStates.Loading;
        }

        #endregion

        #region Misc. private methods

        /// <summary>
        /// Replaces the checked set with the loaded realms whose UID appears in the stored string,
        /// and does nothing until both the string and Realms are non-null. UIDs are compared
        /// exactly after splitting on commas, so spaces around a comma become part of the entry.
        /// With "a,b" and loaded realms a and c, only a ends up checked; UIDs with no loaded realm
        /// are ignored.
        /// </summary>
        private void UpdateSelectedRealms()
        {
            if ((this.realmsData != null) && (this.Realms != null))
            {
                string[] realmUIDs = this.realmsData.Split(new char[] { ',' });
                // Clearing first means realms checked earlier but absent from the string end up
                // unchecked.
                this.innerListBox.CheckedItems.Clear();
                foreach (NGRealm realm in this.Realms)
                {
                    if (realmUIDs.Contains(realm.ObjectUID))
                    {
                        this.innerListBox.CheckedItems.Add(realm);
                    }
                }
            }
        }

        /// <summary>
        /// With no session, nothing is queued and the current load state is left as it is.
        /// </summary>
        private void LoadRealms()
        {
            if (this.Session != null)
            {
                this.LoadState = NGObject.LoadStates.Loading;
                this.Session.RealmController.QueueLoadAll(HandleLoadSuccess, HandleError, false);
            }
        }

        private void HandleLoadSuccess(ObservableCollection<NGRealm> result)
        {
            this.LoadState = NGObject.LoadStates.Normal;
            // Realms must be set before the selection is re-applied, because UpdateSelectedRealms
            // skips its work while Realms is null.
            this.Realms = result;
            this.UpdateSelectedRealms();
        }

        private void HandleError(Exception ex)
        {
            this.LoadState = NGObject.LoadStates.Error;
            // Keeps the exception on the overlay alongside the Error state; the retry handler
            // below calls LoadRealms again.
            this.waitChrome.LoadExpection = ex;
        }

        /// <summary>
        /// Opens the edit dialog on a new realm. Only on confirmation is the realm added to the
        /// session's realm controller items, then selected, checked and scrolled to, so it is part
        /// of RealmsData right away.
        /// </summary>
        private void AddItem()
        {
            NGRealm newRealm = new NGRealm();
            bool result = WindowEditRealm.EditRealm(newRealm, this.Session, this);
            if (result)
            {
                this.Session.RealmController.Items.Add(newRealm);
                this.innerListBox.SelectedItem = newRealm;
                this.innerListBox.CheckedItems.Add(newRealm);
                this.innerListBox.ScrollIntoView(newRealm);
            }
        }

        /// <summary>
        /// Edits the selected realm only when it has finished loading and grants both View and
        /// Modify. Missing permission shows the access-denied message; no selection, or a realm
        /// still loading, just beeps.
        /// </summary>
        private void EditItem()
        {
            NGRealm realm = this.innerListBox.SelectedItem as NGRealm;
            if (realm != null)
            {
                if (realm.LoadState == NGObject.LoadStates.Normal)
                {
                    if (realm.Permissions[NGObject.GrantAction.View] && realm.Permissions[NGObject.GrantAction.Modify])
                    {
                        WindowEditRealm.EditRealm(realm, this.Session, this);
                    }
                    else
                    {
                        NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
                    }
                }
                else
                {
                    System.Media.SystemSounds.Beep.Play();
                }
            }
            else
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }

        private void DeleteSelectedItems()
        {
            // The selection is copied into a separate list of NGObjectNamed before it goes to the
            // trash window, together with the localized "realm" resource text.
            List<NGObjectNamed> realms = new List<NGObjectNamed>();
            foreach (NGObjectNamed realm in this.innerListBox.SelectedItems)
            {
                realms.Add(realm);
            }
            WindowTrash.Delete(this.Session, realms, WindowTrash.DeleteModes.Delete, false, (string)this.Resources["realm"], this);
        }

        /// <summary>
        /// Adds each selected realm to the checked set, skipping realms already checked so none
        /// appears twice.
        /// </summary>
        private void CheckSelected()
        {
            foreach (NGRealm realm in this.innerListBox.SelectedItems)
            {
                if (!this.innerListBox.CheckedItems.Contains(realm))
                {
                    this.innerListBox.CheckedItems.Add(realm);
                }
            }
        }

        /// <summary>
        /// Takes each selected realm out of the checked set; selected realms that were not checked
        /// are left alone.
        /// </summary>
        private void UncheckSelected()
        {
            foreach (NGRealm realm in this.innerListBox.SelectedItems)
            {
                if (this.innerListBox.CheckedItems.Contains(realm))
                {
                    this.innerListBox.CheckedItems.Remove(realm);
                }
            }
        }

        private void waitChrome_RetryClicked()
        {
            this.LoadRealms();
        }

        #endregion

        #region Command bindings methods

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.DeleteSelectedItems();
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Delete, check and uncheck all need a non-empty selection; marking the event handled
            // stops the query from routing further.
            e.CanExecute = this.innerListBox.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.AddItem();
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.innerListBox.SelectedItem != null;
            e.Handled = true;
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.EditItem();
        }

        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Editing starts only when the double click landed inside a list item, so
            // double-clicking empty space in the list does nothing.
            ListBoxItem targetItem = NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (targetItem != null)
            {
                this.EditItem();
            }
        }

        private void CommandBindingCheckSelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CheckSelected();
        }

        private void CommandBindingCheckSelected_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.innerListBox.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void CommandBindingUncheckSelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.UncheckSelected();
        }

        private void CommandBindingUncheckSelected_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.innerListBox.SelectedItems.Count > 0;
            e.Handled = true;
        }

        private void CommandBindingSelectAll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.innerListBox.SelectAll();
        }

        #endregion
    }
}
