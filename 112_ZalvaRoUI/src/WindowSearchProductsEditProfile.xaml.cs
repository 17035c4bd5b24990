/*
 * Runs a modal WPF dialog that edits which product-search criteria a profile uses, in what order,
 * and whether each shows in results and/or search. The constructor builds one editable entry per
 * known criteria, keyed by name. On load, the current profile's entries overwrite those entries'
 * flags and fill CriteriasUsed, and CriteriasAvailable is rebuilt from the rest. Commands,
 * double-click and drag-drop between the two list views change CriteriasUsed and then rebuild
 * CriteriasAvailable. Saving or deleting changes the caller's profile collection, copies every
 * non-stock profile into the settings and queues an asynchronous save whose callbacks close the
 * dialog with a result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowSearchProductsEditProfile.xaml
    /// </summary>
    public partial class WindowSearchProductsEditProfile : Window
    {
        /// <summary>
        /// The caller's own collection: SaveAs and DeleteProfile change it in place before the
        /// settings save is queued, so the caller sees those changes directly.
        /// </summary>
        ObservableCollection<WindowSearchProductsProfile> allProfiles;
        /// <summary>
        /// Keyed by criteria Name. Its values are the same objects placed in CriteriasUsed and
        /// CriteriasAvailable, so a flag edited in either list changes the entry here.
        /// </summary>
        Dictionary<string, WindowSearchProductsProfileCriteria> allCriterias { get; set; }
        /// <summary>
        /// Caption of the profile being edited. SaveAs replaces it with the saved caption and
        /// DeleteProfile empties it; Show returns it when the dialog result is true.
        /// </summary>
        string profileCaption;
        WindowSearchProductsProfile currentProfile;
        NGSettingsController<WindowSearchProductsSettings> settingsController;
        bool busy = false;
        /// <summary>
        /// True while a queued settings save has not reported back. The setter only touches the
        /// controls when the value changes: it disables the four buttons and shows the wait cursor,
        /// and Window_Closing refuses to close while it is set.
        /// </summary>
        private bool Busy
        {
            get { return busy; }
            set
            {
                if (busy != value)
                {
                    busy = value;
                    buttonCancel.IsEnabled = !busy;
                    buttonOK.IsEnabled = !busy;
                    buttonDeleteProfile.IsEnabled = !busy;
                    buttonSaveAs.IsEnabled = !busy;
                    Cursor = busy ? Cursors.Wait : null;
                }
            }
        }

        /// <summary>
        /// Ordered criteria the profile will use; SaveAs copies them into the profile in this
        /// order.
        /// </summary>
        public ObservableCollection<WindowSearchProductsProfileCriteria> CriteriasUsed { get; set; }
        /// <summary>
        /// Every entry of allCriterias whose Name is not in CriteriasUsed, rebuilt from scratch by
        /// UpdateCriteriasAvailable after each change.
        /// </summary>
        public ObservableCollection<WindowSearchProductsProfileCriteria> CriteriasAvailable { get; set; }

        private WindowSearchProductsProfile CurrentProfile
        {
            get
            {
                // Looked up by caption on first access and cached; if no profile has that caption,
                // the field stays null and the lookup runs again on the next access.
                if (currentProfile == null)
                {
                    currentProfile = allProfiles.FirstOrDefault(p => p.Caption == profileCaption);
                }
                return currentProfile;
            }
        }

        /// <summary>
        /// Builds a fresh editable entry per criteria, so the caller's criteria objects are never
        /// modified. The Show flags start equal to the Allow flags: a criteria with
        /// AllowShowInResults true and AllowShowInSearch false starts with ShowInResults true and
        /// ShowInSearch false until the profile overrides it.
        /// </summary>
        public WindowSearchProductsEditProfile(ObservableCollection<WindowSearchProductsProfile> allProfiles, Dictionary<string, WindowSearchProductsCriteria> allCriterias, string profileCaption, NGSettingsController<WindowSearchProductsSettings> settingsController)
        {
            this.allProfiles = allProfiles;
            this.allCriterias = new Dictionary<string, WindowSearchProductsProfileCriteria>();
            this.settingsController = settingsController;
            foreach (WindowSearchProductsCriteria criteria in allCriterias.Values)
            {
                // Assigning through the indexer means a later criteria with a duplicate Name
                // replaces the earlier entry instead of throwing.
                this.allCriterias[criteria.Name] = new WindowSearchProductsProfileCriteria()
                {
                    Name = criteria.Name,
                    Caption = criteria.Caption,
                    AllowShowInResults = criteria.AllowShowInResults,
                    AllowShowInSearch = criteria.AllowShowInSearch,
                    ShowInResults = criteria.AllowShowInResults,
                    ShowInSearch = criteria.AllowShowInSearch
                };
            }
            this.profileCaption = profileCaption;
            CriteriasUsed = new ObservableCollection<WindowSearchProductsProfileCriteria>();
            CriteriasAvailable = new ObservableCollection<WindowSearchProductsProfileCriteria>();
            // The two collections exist before InitializeComponent but stay empty until
            // Window_Loaded calls WriteToControls.
            InitializeComponent();
        }

        /// <summary>
        /// Centers the dialog on screen. Returns the edited or saved caption only when DialogResult
        /// is true, which HandleSaveSuccess sets; it returns null when the dialog is cancelled,
        /// closed or the save fails.
        /// </summary>
        public static string Show(ObservableCollection<WindowSearchProductsProfile> allProfiles, Dictionary<string, WindowSearchProductsCriteria> allCriterias, string profileCaption, NGSettingsController<WindowSearchProductsSettings> settingsController)
        {
            WindowSearchProductsEditProfile w = new WindowSearchProductsEditProfile(allProfiles, allCriterias, profileCaption, settingsController);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (w.ShowDialog() != true)
            {
                return null;
            }
            else
            {
                return w.profileCaption;
            }
        }

        /// <summary>
        /// Same as the screen-centered overload, but owned by and centered on the given window.
        /// </summary>
        public static string Show(ObservableCollection<WindowSearchProductsProfile> allProfiles, Dictionary<string, WindowSearchProductsCriteria> allCriterias, string profileCaption, NGSettingsController<WindowSearchProductsSettings> settingsController, Window owner)
        {
            WindowSearchProductsEditProfile w = new WindowSearchProductsEditProfile(allProfiles, allCriterias, profileCaption, settingsController);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (w.ShowDialog() != true)
            {
                return null;
            }
            else
            {
                return w.profileCaption;
            }
        }

        /// <summary>
        /// Finds the window that contains the control and delegates to the owner-window overload.
        /// </summary>
        public static string Show(ObservableCollection<WindowSearchProductsProfile> allProfiles, Dictionary<string, WindowSearchProductsCriteria> allCriterias, string profileCaption, NGSettingsController<WindowSearchProductsSettings> settingsController, Control owner)
        {
            return Show(allProfiles, allCriterias, profileCaption, settingsController, NGUI.GetParentWindow(owner));
        }

        private bool Accept()
        {
            // When validation fails, nothing is read and the caller gets false.
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            return false;
        }

        private void WriteToControls()
        {
            // The "title" resource is a format string that receives the profile caption as its
            // first argument.
            Title = String.Format((string)Resources["title"], profileCaption);
            textBlockCaption.Text = Title;
            // Copies the profile's flags onto the shared entries and puts those entries, not the
            // profile's own objects, into CriteriasUsed. Edits therefore leave the stored profile
            // untouched until SaveAs copies them back.
            foreach (WindowSearchProductsProfileCriteria profileCriteria in CurrentProfile.Criterias)
            {
                // A profile criteria whose Name is no longer among the known criteria is skipped,
                // so it is not carried into the next save.
                if (allCriterias.ContainsKey(profileCriteria.Name))
                {
                    allCriterias[profileCriteria.Name].ShowInResults = profileCriteria.ShowInResults;
                    allCriterias[profileCriteria.Name].ShowInSearch = profileCriteria.ShowInSearch;
                    CriteriasUsed.Add(allCriterias[profileCriteria.Name]);
                }
            }
            UpdateCriteriasAvailable();
        }

        private void UpdateCriteriasAvailable()
        {
            // Cleared and refilled in the dictionary's enumeration order, so the available list
            // does not keep its previous order or selection.
            CriteriasAvailable.Clear();
            foreach (WindowSearchProductsProfileCriteria criteria in allCriterias.Values)
            {
                if (CriteriasUsed.FirstOrDefault(p => p.Name == criteria.Name) == null)
                {
                    CriteriasAvailable.Add(criteria);
                }
            }
        }

        private void ReadFromControls()
        {
        }

        /// <summary>
        /// Checks two rules in order. The first rule that fails focuses the used list, shows its
        /// resource message and returns false.
        /// </summary>
        private bool Validate()
        {
            // At least one criteria has to be enabled for results.
            int enabled = 0;
            foreach (WindowSearchProductsProfileCriteria profileCriteria in CriteriasUsed)
            {
                if (profileCriteria.ShowInResults)
                {
                    enabled++;
                }
            }
            // An empty CriteriasUsed also gives zero here. For example, three used criteria that
            // all have ShowInResults false give enabled = 0, and the "empty" message appears.
            if (enabled == 0)
            {
                listViewCriteriasUsed.Focus();
                MessageBox.Show((string)Resources["empty"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            // Every criteria for results and/or search has to be enabled. 
            List<WindowSearchProductsProfileCriteria> disabled = new List<WindowSearchProductsProfileCriteria>();
            foreach (WindowSearchProductsProfileCriteria profileCriteria in CriteriasUsed)
            {
                if (!profileCriteria.ShowInResults && !profileCriteria.ShowInSearch)
                {
                    disabled.Add(profileCriteria);
                }
            }
            // Selects every offending row so the user can see which criteria have both flags off.
            if (disabled.Count > 0)
            {
                listViewCriteriasUsed.Focus();
                listViewCriteriasUsed.SelectedItems.Clear();
                foreach (WindowSearchProductsProfileCriteria profileCriteria in disabled)
                {
                    listViewCriteriasUsed.SelectedItems.Add(profileCriteria);
                }
                MessageBox.Show((string)Resources["disabled"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The lists are filled only once the window has loaded, after InitializeComponent has
            // created the named controls.
            WriteToControls();
        }

        private void CommandBindingAdd_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // When the list view field is still null, the event is left unhandled and CanExecute
            // keeps its default.
            if (listViewCriteriasAvailable != null)
            {
                e.Handled = true;
                e.CanExecute = listViewCriteriasAvailable.SelectedItems.Count > 0;
            }
        }

        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddItems();
        }

        /// <summary>
        /// Inserts the selected available criteria directly after the selected row of the used
        /// list. SelectedIndex is -1 when nothing is selected, giving 0, which is turned into an
        /// append: with five used items and no selection, index becomes 5. With row 2 selected, the
        /// items go in at 3.
        /// </summary>
        private void AddItems()
        {
            List<WindowSearchProductsProfileCriteria> list = NGUI.GetSelectedItems<WindowSearchProductsProfileCriteria>(listViewCriteriasAvailable);
            if (list.Count == 0)
            {
                return;
            }
            int index = listViewCriteriasUsed.SelectedIndex + 1;
            if (index == 0)
            {
                index = CriteriasUsed.Count;
            }
            InsertItems(list, index);
        }

        /// <summary>
        /// Inserts at consecutive positions so the items keep their order, then selects all of
        /// them, scrolls to the last and rebuilds the available list. Callers pass a non-empty
        /// list.
        /// </summary>
        private void InsertItems(List<WindowSearchProductsProfileCriteria> criterias, int index)
        {
            foreach (WindowSearchProductsProfileCriteria criteria in criterias)
            {
                CriteriasUsed.Insert(index, criteria);
                index++;
            }
            listViewCriteriasUsed.SelectedItems.Clear();
            listViewCriteriasUsed.SelectedItem = criterias.Last();
            listViewCriteriasUsed.ScrollIntoView(criterias.Last());
            foreach (var criteria in criterias)
            {
                listViewCriteriasUsed.SelectedItems.Add(criteria);
            }
            UpdateCriteriasAvailable();
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (listViewCriteriasUsed != null)
            {
                e.Handled = true;
                e.CanExecute = listViewCriteriasUsed.SelectedItems.Count > 0;
            }
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        /// <summary>
        /// Removes the selected used criteria, rebuilds the available list, and then selects the
        /// removed entries there so the user can see where they went.
        /// </summary>
        private void DeleteItems()
        {
            List<WindowSearchProductsProfileCriteria> items = NGUI.GetSelectedItems<WindowSearchProductsProfileCriteria>(listViewCriteriasUsed);
            foreach (WindowSearchProductsProfileCriteria criterias in items)
            {
                CriteriasUsed.Remove(criterias);
            }
            UpdateCriteriasAvailable();
            listViewCriteriasAvailable.SelectedItems.Clear();
            listViewCriteriasAvailable.SelectedItem = items.Last();
            listViewCriteriasAvailable.ScrollIntoView(items.Last());
            foreach (var criterias in items)
            {
                listViewCriteriasAvailable.SelectedItems.Add(criterias);
            }
        }

        private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Enabling and moving are both done by NGUI helpers working on the list view's
            // selection; the move handlers below act on the same list.
            e.CanExecute = NGUI.CanMoveUp(listViewCriteriasUsed);
        }

        private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveUp<WindowSearchProductsProfileCriteria>(listViewCriteriasUsed);
        }

        private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = NGUI.CanMoveDown(listViewCriteriasUsed);
        }

        private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveDown<WindowSearchProductsProfileCriteria>(listViewCriteriasUsed);
        }

        private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToTop<WindowSearchProductsProfileCriteria>(listViewCriteriasUsed);
        }

        private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.MoveToBottom<WindowSearchProductsProfileCriteria>(listViewCriteriasUsed);

        }

        private void ListViewCriteriasAvailable_Drag(object sender, MouseEventArgs e)
        {
            // The selected items travel under the string format "listViewCriteriasAvailable",
            // which DragOver and Drop on the used list look for.
            if (listViewCriteriasAvailable.SelectedItems.Count > 0)
            {
                // DataObject lets us add whatever object we want.
                DataObject data = new DataObject();
                data.SetData("listViewCriteriasAvailable", NGUI.GetSelectedItems<WindowSearchProductsProfileCriteria>(listViewCriteriasAvailable));

                // DoDragDrop does not return until the drag ends, so Dragging is reset only after
                // the drop has been handled.
                DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                // Prevent spurious drag events from firing if the user drags quickly.
                listViewCriteriasAvailable.Dragging = false;
            }
        }

        private void ListViewCriteriasAvailable_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (NGUI.GetParent<ListViewItem>(e.OriginalSource as DependencyObject) != null)
            {
                AddItems();
            }
        }

        /// <summary>
        /// Puts two formats in the payload. DragDataSortManual carries the list, the items and the
        /// start index for reordering inside the used list. The string format lets the available
        /// list accept the same items.
        /// </summary>
        private void ListViewCriteriasUsed_Drag(object sender, MouseEventArgs e)
        {
            List<WindowSearchProductsProfileCriteria> draggedItems = NGUI.GetSelectedItems<WindowSearchProductsProfileCriteria>(listViewCriteriasUsed);

            if (draggedItems.Count > 0)
            {
                // DataObject lets us add whatever object we want.
                DataObject data = new DataObject();
                // Do sorting manual.
                data.SetData(typeof(DragDataSortManual<WindowSearchProductsProfileCriteria>), new DragDataSortManual<WindowSearchProductsProfileCriteria>(listViewCriteriasUsed, draggedItems, listViewCriteriasUsed.DragIndex));
                // To also move between lists.
                data.SetData("listViewCriteriasUsed", draggedItems);

                DragDrop.DoDragDrop(listViewCriteriasAvailable, data, DragDropEffects.Move);
                // Clears any drop marker left on the used list once the drag has finished,
                // wherever it ended.
                NGUI.DrawDropMarker(listViewCriteriasUsed, null, false);
                // Prevent spurious drag events from firing if the user drags quickly.
                listViewCriteriasUsed.Dragging = false;
            }
        }

        /// <summary>
        /// Handles both payload kinds. A drag that started in the used list is reordered only when
        /// dropped on a row. Items from the available list are inserted after the target row, for
        /// example at index 2 when dropped on row 1, or appended when dropped on empty space.
        /// </summary>
        private void ListViewCriteriasUsed_Drop(object sender, DragEventArgs e)
        {
            ListViewItem target = NGUI.GetParent<ListViewItem>(e.OriginalSource as DependencyObject);

            DragDataSortManual<WindowSearchProductsProfileCriteria> dragSortData = e.Data.GetData(typeof(DragDataSortManual<WindowSearchProductsProfileCriteria>)) as DragDataSortManual<WindowSearchProductsProfileCriteria>;
            List<WindowSearchProductsProfileCriteria> sortChangesAvailable = e.Data.GetData("listViewCriteriasAvailable") as List<WindowSearchProductsProfileCriteria>;

            if (dragSortData != null)
            {
                if (target != null)
                {
                    int targetIndex = (sender as ListBox).ItemContainerGenerator.IndexFromContainer(target);
                    // The last argument tells the sort whether the target lies below the original
                    // drag position: dragging from index 1 onto row 4 passes true.
                    NGUI.ApplyManualSort<WindowSearchProductsProfileCriteria>(CriteriasUsed, dragSortData.DraggedItems, targetIndex, targetIndex > dragSortData.DragIndex);
                }
                NGUI.DrawDropMarker(listViewCriteriasUsed, null, false);
            }
            if (sortChangesAvailable != null)
            {
                if (target != null)
                {
                    int targetIndex = (sender as ListBox).ItemContainerGenerator.IndexFromContainer(target);
                    InsertItems(sortChangesAvailable, targetIndex + 1);
                }
                else
                {
                    InsertItems(sortChangesAvailable, CriteriasUsed.Count);
                }
                NGUI.DrawDropMarker(listViewCriteriasUsed, null);
            }
        }

        private void ListViewCriteriasUsed_DragLeave(object sender, DragEventArgs e)
        {
            // Clears the drop marker through both overloads used during DragOver, so no marker is
            // left behind when the drag leaves the list.
            NGUI.DrawDropMarker(listViewCriteriasUsed, null);
            NGUI.DrawDropMarker(listViewCriteriasUsed, null, false);
        }

        // We use the ListView's DragOver event as a child control does not report the Droppable control.
        private void ListViewCriteriasUsed_DragOver(object sender, DragEventArgs e)
        {
            // Effects start as None, so the cursor shows no drop unless one of the two accepted
            // cases below applies.
            e.Handled = true;
            // Cursor indicates we don't support drop by default.
            e.Effects = DragDropEffects.None;

            DragDataSortManual<WindowSearchProductsProfileCriteria> dragSortData = e.Data.GetData(typeof(DragDataSortManual<WindowSearchProductsProfileCriteria>)) as DragDataSortManual<WindowSearchProductsProfileCriteria>;
            // A reorder payload is accepted only if it came from this same list view and the
            // pointer is over a row that is not itself being dragged.
            if ((dragSortData != null) && (dragSortData.InvokingControl == sender as ListView))
            {
                ListViewItem target = NGUI.GetParent<ListViewItem>(e.OriginalSource as DependencyObject);
                if (target != null)
                {
                    if (!target.IsSelected)
                    {
                        int targetIndex = (sender as ListView).ItemContainerGenerator.IndexFromContainer(target);

                        // The marker is drawn below the target when the target index is greater
                        // than the drag index, matching how Drop passes the same comparison to
                        // ApplyManualSort.
                        NGUI.DrawDropMarker(listViewCriteriasUsed, target, targetIndex > dragSortData.DragIndex);
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        NGUI.DrawDropMarker(listViewCriteriasUsed, null, false);
                    }
                }
            }
            else if (e.Data.GetDataPresent("listViewCriteriasAvailable"))
            {
                // Items from the available list may be dropped anywhere over the list; a marker
                // appears only while the pointer is over a row.
                e.Effects = DragDropEffects.Move;

                ListViewItem target = NGUI.GetParent<ListViewItem>(e.OriginalSource as DependencyObject);
                if (target != null)
                {
                    NGUI.DrawDropMarker(listViewCriteriasUsed, target);
                }
            }
        }

        private void ListViewCriteriasAvailable_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;

            // The available list accepts only items dragged from the used list.
            if (e.Data.GetDataPresent("listViewCriteriasUsed"))
            {
                e.Effects = DragDropEffects.Move;
            }
        }

        private void ListViewCriteriasAvailable_Drop(object sender, DragEventArgs e)
        {
            // DeleteItems reads the used list's current selection rather than e.Data, which still
            // matches the dragged items because the drag was built from that selection.
            DeleteItems();
        }

        private void CommandBindingSave_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Overwrites the current profile under its own caption. A stock profile is never
        /// overwritten: the user must confirm a new name, proposed through the "copy" format, and
        /// cancelling that prompt stops the save.
        /// </summary>
        private void Save()
        {
            if (Validate())
            {
                string newCaption = CurrentProfile.Caption;
                if (CurrentProfile.StockProfile)
                {
                    newCaption = String.Format((string)Resources["copy"], CurrentProfile.Caption);
                    newCaption = WindowSearchProductsSaveProfile.Show(allProfiles, newCaption, this);
                    if (newCaption == null)
                    {
                        return;
                    }
                }
                SaveAs(newCaption);
            }
        }

        private void CommandBindingSaveAs_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SaveAs();
        }

        /// <summary>
        /// Always asks for a name, proposing the current caption, or a "copy" caption for a stock
        /// profile; cancelling returns without saving.
        /// </summary>
        private void SaveAs()
        {
            if (Validate())
            {
                string newCaption = CurrentProfile.Caption;
                if (CurrentProfile.StockProfile)
                {
                    newCaption = String.Format((string)Resources["copy"], CurrentProfile.Caption);
                }
                newCaption = WindowSearchProductsSaveProfile.Show(allProfiles, newCaption, this);
                if (newCaption == null)
                {
                    return;
                }
                SaveAs(newCaption);
            }
        }

        private void SaveAs(string caption)
        {
            // A profile with the chosen caption is reused and its criteria replaced; otherwise a
            // new non-stock profile is appended to the shared collection.
            WindowSearchProductsProfile existingProfile = allProfiles.FirstOrDefault(p => p.Caption == caption);
            if (existingProfile == null)
            {
                existingProfile = new WindowSearchProductsProfile()
                {
                    Caption = caption,
                    StockProfile = false
                };
                allProfiles.Add(existingProfile);
            }
            existingProfile.Criterias.Clear();
            foreach (WindowSearchProductsProfileCriteria profileCriteria in CriteriasUsed)
            {
                // Fresh copies are stored, so the saved profile does not share objects with the
                // entries the dialog keeps editing.
                existingProfile.Criterias.Add(new WindowSearchProductsProfileCriteria()
                {
                    Caption = profileCriteria.Caption,
                    Name = profileCriteria.Name,
                    ShowInResults = profileCriteria.ShowInResults,
                    ShowInSearch = profileCriteria.ShowInSearch,
                    AllowShowInResults = profileCriteria.AllowShowInResults,
                    AllowShowInSearch = profileCriteria.AllowShowInSearch
                });
            }
            // Show returns this caption after the save succeeds.
            profileCaption = caption;
            UpdateSettings();
        }

        private void UpdateSettings()
        {
            // Rebuilds the settings' profile list in collection order from non-stock profiles
            // only, so stock profiles are never written to the settings.
            settingsController.Settings.Profiles.Clear();
            foreach (WindowSearchProductsProfile profile in allProfiles)
            {
                if (!profile.StockProfile)
                {
                    settingsController.Settings.Profiles.Add(profile);
                }
            }
            // Busy is set before queueing, so buttons stay disabled and the window cannot close
            // until one of the two callbacks runs.
            Busy = true;
            settingsController.QueueSave(HandleSaveSuccess, HandleSaveError);
        }

        private void HandleSaveError(Exception exception)
        {
            // Busy must be cleared before DialogResult is set, because setting DialogResult closes
            // the window and Window_Closing cancels any close while Busy is true.
            Busy = false;
            NGUI.HandleException(exception);
            DialogResult = false;
        }

        private void HandleSaveSuccess(NGObjectChange result)
        {
            Busy = false;
            // Clears Busy first for the same reason, then a true result closes the dialog so Show
            // returns profileCaption.
            DialogResult = true;
        }

        private void CommandBindingDeleteProfile_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteProfile();
        }

        [SuppressMessage("Minor Code Smell", "S4136:Method overloads should be grouped together", Justification = "<Pending>")]
        private void DeleteProfile()
        {
            // Stock profiles cannot be deleted; the user only gets a message.
            if (CurrentProfile.StockProfile)
            {
                MessageBox.Show(String.Format((string)Resources["cannotDeleteStockProfile"], profileCaption), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            if (MessageBox.Show(String.Format((string)Resources["confirmDeleteStockProfile"], profileCaption), Title, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel)
            {
                return;
            }
            allProfiles.Remove(CurrentProfile);
            // After a successful delete, Show returns this empty string rather than null.
            profileCaption = "";
            UpdateSettings();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Blocks every close while a save is pending, including one triggered by setting
            // DialogResult; this is why both save callbacks reset Busy first.
            if (Busy)
            {
                e.Cancel = true;
            }
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, true);
        }

        private void CommandBindingNewProfile_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NewProfile();
        }

        private void NewProfile()
        {
            // After confirmation, every criteria moves back to the available list. The entries
            // keep whatever Show flags they last had rather than returning to the constructor
            // defaults.
            if (MessageBox.Show((string)Resources["confirmNew"], Title, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                CriteriasUsed.Clear();
                UpdateCriteriasAvailable();
            }
        }
    }
}
