/*
 * Lets the user pick a paragraph plugin and add a new paragraph to a paragraph stream.
 * AddParagraph opens the dialog modally, and on Loaded WriteToControls builds a filtered, sorted
 * view of the session's loaded plugins and fills the category list. OK runs Validate, then
 * ReadFromControls (which creates the paragraph from the selected factory), then hands it to
 * QueueSave with success and error callbacks. The success callback adds the paragraph to the
 * stream and closes with a true result, which is the only case in which AddParagraph returns it
 * rather than null. The static fields showGroups, filter and MRU are shared by every instance, so
 * the grouping mode, category and recent-plugin list carry over between openings. The search box
 * moves the selection through matching captions and wraps around.
 */
using ZalvaRo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace ZalvaRo.UI {
    /// <summary>
    /// Interaction logic for WindowAddParagraph.xaml
    /// </summary>
    public partial class WindowAddParagraph : Window {
        /// <summary>
        /// Assigned by ReadFromControls; AddParagraph reads it only after a true dialog result, so
        /// a half-built paragraph from a failed save is never returned.
        /// </summary>
        private NGPluginParagraph newParagraph;
        private NGParagraphStream paragraphStream;
        /// <summary>
        /// Static, so the group-or-alphabetical choice made in one dialog is restored the next time
        /// one opens.
        /// </summary>
        private static bool showGroups = true;
        /// <summary>
        /// Static category filter; an empty string means every category is shown.
        /// </summary>
        private static string filter = "";
        private NGObject.LoadStates loadState;
        /// <summary>
        /// Created in WriteToControls; the category combo's SelectionChanged handler calls Refresh
        /// on it, so it must exist before the combo's selection is first set.
        /// </summary>
        private CollectionViewSource pluginsView;

        /// <summary>
        /// Static and shared: newest first, at most 8 entries of plugin Name and Caption, with no
        /// duplicate names, and never the text or picture plugins.
        /// </summary>
        public static ObservableCollection<KeyValuePair<string, string>> MRU = new ObservableCollection<KeyValuePair<string, string>>();

        /// <summary>
        /// Set to pluginsView.View at the end of WriteToControls.
        /// </summary>
        public static readonly DependencyProperty ItemsViewProperty =
          DependencyProperty.Register("ItemsView", typeof(ICollectionView), typeof(WindowAddParagraph), new UIPropertyMetadata(null));

        public ICollectionView ItemsView {
            get { return (ICollectionView)GetValue(ItemsViewProperty); }
            set { SetValue(ItemsViewProperty, value); }
        }

        public static readonly DependencyProperty SessionProperty =
          DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowAddParagraph), new UIPropertyMetadata(null));

        public NGSession Session {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        /// <summary>
        /// Saving shows the spinner and disables OK and Cancel, so the user cannot submit twice or
        /// cancel while a save is pending. Every other state, including Error, restores the
        /// buttons.
        /// </summary>
        private NGObject.LoadStates LoadState {
            set {
                loadState = value;
                switch (loadState) {
                    case NGObject.LoadStates.Saving:
                        waitSpinnerSave.Visibility = Visibility.Visible;
                        buttonOK.IsEnabled = false;
                        buttonCancel.IsEnabled = false;
                        Cursor = Cursors.Wait;
                        break;
                    default:
                        waitSpinnerSave.Visibility = Visibility.Hidden;
                        buttonOK.IsEnabled = true;
                        buttonCancel.IsEnabled = true;
                        Cursor = null;
                        break;
                }
            }
        }
        /// <summary>
        /// Session is assigned before InitializeComponent, so it is already set when the markup is
        /// loaded.
        /// </summary>
        public WindowAddParagraph(NGSession session, NGParagraphStream paragraphStream) {
            Session = session;
            this.paragraphStream = paragraphStream;

            InitializeComponent();
        }

        /// <summary>
        /// Returns null when the dialog is cancelled or closed without a successful save.
        /// </summary>
        public static NGPluginParagraph AddParagraph(
          NGSession session,
          NGParagraphStream paragraphStream) {
            NGPluginParagraph createdParagraph = null;

            WindowAddParagraph wndAddParagraph = new WindowAddParagraph(session, paragraphStream);
            wndAddParagraph.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            if (wndAddParagraph.ShowDialog() == true) createdParagraph = wndAddParagraph.newParagraph;

            return createdParagraph;
        }

        public static NGPluginParagraph AddParagraph(
          NGSession session,
          NGParagraphStream paragraphStream,
          System.Windows.Window owner) {
            NGPluginParagraph createdParagraph = null;

            WindowAddParagraph wndAddParagraph = new WindowAddParagraph(session, paragraphStream);
            wndAddParagraph.Owner = owner;
            // Width is the owner's width less 100, kept between MinWidth and 1500. With MinWidth
            // 600: an owner 1200 wide gives 1100, an owner 2000 wide gives 1500, and an owner 500
            // wide gives 600.
            wndAddParagraph.Width = Math.Min(Math.Max(owner.ActualWidth - 100, wndAddParagraph.MinWidth), 1500);
            // Height has the same floor but no upper cap.
            wndAddParagraph.Height = Math.Max(owner.ActualHeight - 100, wndAddParagraph.MinHeight);
            wndAddParagraph.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            
            if (wndAddParagraph.ShowDialog() == true) createdParagraph = wndAddParagraph.newParagraph;

            return createdParagraph;
        }

        public static NGPluginParagraph AddParagraph(
          NGSession session,
          NGParagraphStream paragraphStream,
          System.Windows.Controls.Control owner) {
            return AddParagraph(session, paragraphStream, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Groups the view by category and sorts by category, then caption. The count checks make
        /// repeated calls harmless; any sort list that does not have exactly two entries is
        /// replaced.
        /// </summary>
        private void SetViewGroups() {

            if (pluginsView.View.GroupDescriptions.Count == 0) {
                pluginsView.View.GroupDescriptions.Add(new PropertyGroupDescription("CategoryCaption"));
            }

            if (pluginsView.View.SortDescriptions.Count != 2) {
                pluginsView.View.SortDescriptions.Clear();
                pluginsView.View.SortDescriptions.Add(
                  new SortDescription("CategoryCaption", ListSortDirection.Ascending));
                pluginsView.View.SortDescriptions.Add(
                  new SortDescription("Caption", ListSortDirection.Ascending));
            }
        }

        /// <summary>
        /// Removes grouping and sorts by caption alone. A view left with two sort entries by
        /// SetViewGroups fails the count test and is rebuilt.
        /// </summary>
        private void SetViewAlpha() {

            if (pluginsView.View.GroupDescriptions.Count != 0) {
                pluginsView.View.GroupDescriptions.Clear();
            }

            if (pluginsView.View.SortDescriptions.Count != 1) {
                pluginsView.View.SortDescriptions.Clear();
                pluginsView.View.SortDescriptions.Add(
                  new SortDescription("Caption", ListSortDirection.Ascending));
            }
        }

        /// <summary>
        /// A failure at any step returns early and leaves the dialog open with its contents
        /// unchanged.
        /// </summary>
        private void Accept() {
            //Validate
            if (!Validate()) return;
            //Apply values
            if (!ReadFromControls()) return;
            //Save object
            this.SaveParagraph();
        }

        private void SaveParagraph() {
            this.LoadState = NGObject.LoadStates.Saving;
            // The Saving state is set before the save is queued, so the buttons are already
            // disabled when either callback runs.
            this.Session.ParagraphController.QueueSave(newParagraph, true, false, false, OnSaveParagraphSuccess, OnSaveError);
        }

        /// <summary>
        /// The paragraph joins the stream's items only after the save succeeds, and setting
        /// DialogResult then closes the dialog.
        /// </summary>
        private void OnSaveParagraphSuccess(NGObjectChange oc) {
            this.paragraphStream.AllParagraphs.Items.Add(newParagraph);
            DialogResult = true;
        }

        /// <summary>
        /// The Error state turns the buttons back on, so the user can retry OK or cancel.
        /// </summary>
        private void OnSaveError(Exception ex) {
            this.LoadState = NGObject.LoadStates.Error;
            NGUI.HandleException(ex, this);
        }

        private void WriteToControls() {
            // Focuses the caption and selects its text, so typing replaces the default caption at
            // once.
            textBoxCaption.Focus();
            textBoxCaption.SelectAll();

            pluginsView = new CollectionViewSource();
            pluginsView.Source = Session.ParagraphController.LoadedPlugins.Values;
            // The filter is attached before sorting or grouping is set, so the first view the list
            // shows is already filtered.
            pluginsView.Filter += FilterByCategory;

            if (showGroups) {
                SetViewGroups();
                radioButtonGroups.IsChecked = true;
            } else {
                SetViewAlpha();
                radioButtonAlpha.IsChecked = true;
            }

            // Builds the distinct category captions, sorts them, and puts the all-categories entry
            // at index 0. For example, plugins in B, A and B give [all, A, B].
            var categories = new List<string>();
            foreach(IPluginParagraphFactory plugin in Session.ParagraphController.LoadedPlugins.Values) {
                if (!categories.Contains(plugin.CategoryCaption)) {
                    categories.Add(plugin.CategoryCaption);
                }
            }
            categories.Sort();
            categories.Insert(0, (string)Resources["allCatetogies"]);

            comboBoxCategoryFilter.ItemsSource = categories;
            // Restoring the remembered category raises SelectionChanged, which updates the filter
            // and refreshes the view.
            if (filter == "")
                comboBoxCategoryFilter.SelectedIndex = 0;
            else
                comboBoxCategoryFilter.SelectedItem = filter;

            ItemsView = pluginsView.View;

            // Select the plugin of the first type of paragraph
            listBoxPlugins.SelectedItem = Session.ParagraphController.LoadedPlugins["NGPluginParagraphText"];
            // Scrolling is deferred to ContextIdle so it runs after pending layout, when the list
            // can find the selected item's container. The default text plugin selected just above
            // replaces any selection the category change made.
            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => {
                listBoxPlugins.ScrollIntoView(listBoxPlugins.SelectedItem);
            }));

            // Validate compares this checkbox with the stored preference to decide whether to ask
            // the user.
            checkBoxHide.IsChecked = NGUserPreferences.Instance.HideNewParagraphs;
        }

        /// <summary>
        /// Items that are not IPluginParagraphFactory keep their default acceptance. An empty
        /// filter accepts every plugin.
        /// </summary>
        private void FilterByCategory(object sender, FilterEventArgs e) {
            IPluginParagraphFactory pp = e.Item as IPluginParagraphFactory;
            if (pp != null) {
                e.Accepted = pp.CategoryCaption == filter || filter == "";
            }
        }

        /// <summary>
        /// Returns false, with a message, when no plugin is selected, and returns false silently
        /// when the factory's CreateNew returns null. On success the paragraph gets the trimmed
        /// caption, the stream's object and revision UIDs, and the hide flag, and the plugin is
        /// recorded in MRU before the save is queued.
        /// </summary>
        private bool ReadFromControls() {
            IPluginParagraphFactory paragraphPlugin = listBoxPlugins.SelectedItem as IPluginParagraphFactory;
            if (paragraphPlugin == null) {
                MessageBox.Show((string)Resources["noType"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            } else {
                newParagraph = paragraphPlugin.CreateNew(true);

                if (newParagraph != null) {
                    newParagraph.Caption = textBoxCaption.Text;
                    newParagraph.ParentUID = this.paragraphStream.ObjectUID;
                    newParagraph.RevisionUID = this.paragraphStream.RevisionUID;
                    newParagraph.Hide = checkBoxHide.IsChecked == true;
                    AddToMRU(paragraphPlugin.Name, paragraphPlugin.Caption);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Moves an existing entry to the front instead of duplicating it. For example, [A, B, C]
        /// with B added becomes [B, A, C], and adding a ninth distinct name drops the last entry.
        /// </summary>
        private void AddToMRU(string name, string caption) {
            if (name == "NGPluginParagraphText" || name == "NGPluginParagraphPicture") return;
            for (int i = 0; i < MRU.Count; i++) {
                if (MRU[i].Key == name) {
                    MRU.RemoveAt(i);
                    break;
                }
            }
            MRU.Insert(0, new KeyValuePair<string, string>(name, caption));

            while (MRU.Count > 8) MRU.RemoveAt(MRU.Count - 1);
        }

        /// <summary>
        /// Trims the caption; an empty caption still passes. If the hide checkbox differs from the
        /// preference, the user is asked: Cancel stops the save, Yes also stores the new value as
        /// the default, and No keeps the default but still uses the checkbox for this paragraph.
        /// </summary>
        private bool Validate() {
            //Cleanup strings
            textBoxCaption.Text = textBoxCaption.Text.Trim();

            // Ask the new state if different from the default in preferences
            if (checkBoxHide.IsChecked != NGUserPreferences.Instance.HideNewParagraphs) {
                MessageBoxResult result = MessageBox.Show(
                  (string)FindResource(checkBoxHide.IsChecked == true ? "hideParagraphs" : "showParagraphs"),
                  this.Title,
                  MessageBoxButton.YesNoCancel,
                  MessageBoxImage.Question);
                if (result == MessageBoxResult.Cancel) {
                    return false;
                }
                if (result == MessageBoxResult.Yes) {
                    NGUserPreferences.Instance.HideNewParagraphs = checkBoxHide.IsChecked == true;
                }
            }

            return true;
        }

        /// <summary>
        /// Switches the view and remembers the mode for later dialogs.
        /// </summary>
        private void radioButtonGroups_Click(object sender, RoutedEventArgs e) {
            SetViewGroups();
            showGroups = true;
        }

        private void radioButtonAlpha_Click(object sender, RoutedEventArgs e) {
            SetViewAlpha();
            showGroups = false;
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(this);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            Accept();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            WriteToControls();
        }

        /// <summary>
        /// Search only moves the selection and never filters the list; clearing the box leaves the
        /// current selection in place.
        /// </summary>
        private void textBoxFilter_TextChanged(object sender, TextChangedEventArgs e) {
            if (textBoxFilter.Text.Length > 0) {
                SelectFirstMatch(textBoxFilter.Text);
            }
        }

        /// <summary>
        /// Searches for a case-insensitive substring of Caption across listBoxPlugins.Items, which
        /// follows the view's current filter and sort order.
        /// </summary>
        private bool SelectFirstMatch(string criteria) {
            for (int i = 0; i < listBoxPlugins.Items.Count; i++) {
                IPluginParagraphFactory p = listBoxPlugins.Items[i] as IPluginParagraphFactory;
                if (p.Caption.ToLower().Contains(criteria.ToLower())) {
                    listBoxPlugins.SelectedItem = p;
                    listBoxPlugins.ScrollIntoView(p);
                    return true;
                }
            }
            return false;
        }

        private bool SelectLastMatch(string criteria) {
            for (int i = listBoxPlugins.Items.Count - 1; i >= 0; i--) {
                IPluginParagraphFactory p = listBoxPlugins.Items[i] as IPluginParagraphFactory;
                if (p.Caption.ToLower().Contains(criteria.ToLower())) {
                    listBoxPlugins.SelectedItem = p;
                    listBoxPlugins.ScrollIntoView(p);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// With nothing selected, SelectedIndex is -1, so the search starts at the first item.
        /// </summary>
        private bool SelectNextMatch(string criteria) {
            for (int i = listBoxPlugins.SelectedIndex + 1; i < listBoxPlugins.Items.Count; i++) {
                IPluginParagraphFactory p = listBoxPlugins.Items[i] as IPluginParagraphFactory;
                if (p.Caption.ToLower().Contains(criteria.ToLower())) {
                    listBoxPlugins.SelectedItem = p;
                    listBoxPlugins.ScrollIntoView(p);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// With nothing selected, the loop starts at -2 and does not run, so the method returns
        /// false and the caller falls back to SelectLastMatch.
        /// </summary>
        private bool SelectPreviousMatch(string criteria) {
            for (int i = listBoxPlugins.SelectedIndex - 1; i >= 0; i--) {
                IPluginParagraphFactory p = listBoxPlugins.Items[i] as IPluginParagraphFactory;
                if (p.Caption.ToLower().Contains(criteria.ToLower())) {
                    listBoxPlugins.SelectedItem = p;
                    listBoxPlugins.ScrollIntoView(p);
                    return true;
                }
            }
            return false;
        }

        private void CommandBindingSearch_Executed(object sender, ExecutedRoutedEventArgs e) {
            textBoxFilter.Focus();
        }

        /// <summary>
        /// Wraps around. With matches at indices 2 and 5 and index 5 selected, no later match
        /// exists, so selection goes back to index 2.
        /// </summary>
        private void TextBoxFilter_MoveDown(object sender, RoutedEventArgs e) {
            if (textBoxFilter.Text.Length > 0) {
                if (!SelectNextMatch(textBoxFilter.Text)) {
                    SelectFirstMatch(textBoxFilter.Text);
                }
            }
        }

        /// <summary>
        /// Wraps the other way: when no match lies above the selection, the last match in the list
        /// is selected.
        /// </summary>
        private void TextBoxFilter_MoveUp(object sender, RoutedEventArgs e) {
            if (textBoxFilter.Text.Length > 0) {
                if (!SelectPreviousMatch(textBoxFilter.Text)) {
                    SelectLastMatch(textBoxFilter.Text);
                }
            }
        }

        /// <summary>
        /// A null selection or the all-categories entry clears the filter. Otherwise the plugin in
        /// that category with the lowest Caption by string CompareTo is found. The view is
        /// refreshed before that plugin is selected, so it is among the list's items, and the list
        /// then opens at its alphabetical top.
        /// </summary>
        private void ComboBoxCategoryFilter_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (comboBoxCategoryFilter.SelectedItem == null || (string)comboBoxCategoryFilter.SelectedItem == (string)Resources["allCatetogies"]) {
                filter = "";
                pluginsView.View.Refresh();
            } else {
                filter = (string)comboBoxCategoryFilter.SelectedItem;
                IPluginParagraphFactory lower = null;
                foreach (IPluginParagraphFactory plugin in Session.ParagraphController.LoadedPlugins.Values) {
                    if (plugin.CategoryCaption == filter) {
                        if (lower == null) lower = plugin;
                        else if (plugin.Caption.CompareTo(lower.Caption) < 0) lower = plugin;
                    }
                }
                pluginsView.View.Refresh();
                listBoxPlugins.SelectedItem = lower;
                Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => {
                    listBoxPlugins.ScrollIntoView(listBoxPlugins.SelectedItem);
                }));
            }
        }
    }
}
