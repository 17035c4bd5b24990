/*
 * A WPF user control lists language resources from one or more dictionaries for editing, with a
 * word search, optional grouping by dictionary and import or export to an XML file. Each resource
 * is wrapped in a LanguageResourceHelper whose LocalValue is an edit buffer, separate from the
 * resource's stored Value. Load queues a fetch through the session's controller and appends the
 * results to Items. Save first commits the edited values through GetDirtyDictionaries, then queues
 * a save of the affected dictionaries, and keeps them in unsavedDictionaries if it fails. Session
 * must be set before Load or Save, since both go through its LanguageRessourceController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Linq;
using Microsoft.Win32;
using ZalvaRo.UI;
using System.IO;


namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaktionslogik für ListBoxEditableLanguageResources.xaml
    /// </summary>
    public partial class ListBoxEditableLanguageResources : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Names used in the import/export XML: a root object element with class and version
        /// attributes, and one languageresource element per entry, carrying uid and groupuid
        /// attributes and the local value as text.
        /// </summary>
        private const string NodeObject = "object";
        private const string NodeClass = "class";
        private const string NodeVersion = "version";
        private const string NodeUID = "uid";
        private const string NodeGroupUID = "groupuid";
        private const string NodeLanguageResource = "languageresource";

        /// <summary>
        /// On open, both root attributes must equal these values exactly, otherwise the file is
        /// rejected.
        /// </summary>
        private const string ValueVersion = "1.0";
        private const string ValueLanguageResources = "NGSettingsLanguageRessources";

        /// <summary>
        /// Supplies the controller used by Load and Save, and is passed to the editor window for
        /// resources with standard pages. It has no change callback.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SessionProperty =
        System.Windows.DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxEditableLanguageResources),
        new System.Windows.UIPropertyMetadata(null));

        /// <summary>
        /// Defaults to true. The callback runs only when the value changes, so the constructor
        /// applies the default grouping itself.
        /// </summary>
        public static readonly System.Windows.DependencyProperty GroupCategoriesProperty =
        System.Windows.DependencyProperty.Register("GroupCategories", typeof(bool), typeof(ListBoxEditableLanguageResources),
        new System.Windows.UIPropertyMetadata(true, delegate (DependencyObject s, DependencyPropertyChangedEventArgs e) {
            ((ListBoxEditableLanguageResources)s).UpdateGroupCategories();
        }));

        /// <summary>
        /// Defaults to null. The constructor replaces it with an empty collection that the list and
        /// its view are built on.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ItemsProperty =
        System.Windows.DependencyProperty.Register("Items", typeof(ObservableCollection<LanguageResourceHelper>), typeof(ListBoxEditableLanguageResources),
        new System.Windows.UIPropertyMetadata(null));


        /// <summary>
        /// Defaults to true. Its callback shows or hides every grouping control together.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ShowGroupCategoriesSwitchProperty =
        System.Windows.DependencyProperty.Register("ShowGroupCategoriesSwitch", typeof(bool), typeof(ListBoxEditableLanguageResources),
        new System.Windows.UIPropertyMetadata(true, delegate (DependencyObject s, DependencyPropertyChangedEventArgs e) {
            ((ListBoxEditableLanguageResources)s).UpdateShowGroupSwitch();
        }));

        [Category("Common Properties")]
        public NGSession Session
        {
            set { this.SetValue(SessionProperty, value); }
            get { return (NGSession)this.GetValue(SessionProperty); }
        }


        [Category("Common Properties")]
        public bool GroupCategories
        {
            set { this.SetValue(GroupCategoriesProperty, value); }
            get { return (bool)this.GetValue(GroupCategoriesProperty); }

        }

        public ObservableCollection<LanguageResourceHelper> Items
        {
            set { this.SetValue(ItemsProperty, value); }
            get { return (ObservableCollection<LanguageResourceHelper>)this.GetValue(ItemsProperty); }
        }

        [Category("Common Properties")]
        public bool ShowGroupCategoriesSwitch
        {
            set { this.SetValue(ShowGroupCategoriesSwitchProperty, value); }
            get { return (bool)this.GetValue(ShowGroupCategoriesSwitchProperty); }
        }


        /// <summary>
        /// The default view of Items. The list box shows Items through this same view, so the sort,
        /// filter and grouping set here are what the user sees.
        /// </summary>
        ICollectionView defaultView;

        /// <summary>
        /// Dictionaries whose last save failed. Their changes were already committed, so they no
        /// longer count as dirty and Save sends them again from here.
        /// </summary>
        List<NGLanguageResourceDictionary> unsavedDictionaries = new List<NGLanguageResourceDictionary>();

        public ListBoxEditableLanguageResources()
        {
            InitializeComponent();
            // Items must exist before its default view is fetched, or GetDefaultView would have no
            // collection to wrap.
            this.Items = new ObservableCollection<LanguageResourceHelper>();
            defaultView = CollectionViewSource.GetDefaultView(this.Items);
            // Entries are sorted by resource caption, both in the flat list and inside each
            // dictionary group.
            defaultView.SortDescriptions.Add(new SortDescription("LanguageResource.Caption", ListSortDirection.Ascending));
            defaultView.Filter += new Predicate<object>(FilterItems);
            // Binding the same collection makes the list box use defaultView, so
            // innerListBox.Items from here on follows the filtered, sorted view.
            innerListBox.ItemsSource = this.Items;
            // The GroupCategories default of true raises no change callback, so grouping and the
            // check marks are applied here.
            UpdateGroupCategories();
        }

        public NGObject.LoadStates LoadState
        {
            set
            {
                loadStateChrome.LoadState = value;
                // The buttons are disabled only while loading or saving. Normal and Error enable
                // them again.
                panelButtons.IsEnabled = ((value != NGObject.LoadStates.Saving) && (value != NGObject.LoadStates.Loading));

                OnPropertyChanged("LoadState");
            }

            get
            {
                return loadStateChrome.LoadState;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Only LoadState raises this event in this class. The dependency properties notify through
        /// WPF.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void UpdateShowGroupSwitch()
        {
            // Both radio buttons, both menu items and the separator share one visibility, so the
            // grouping switch appears or disappears as a whole.
            Visibility visibility = (ShowGroupCategoriesSwitch ? Visibility.Visible : Visibility.Collapsed);
            radioButtonAlpha.Visibility = visibility;
            radioButtonGroups.Visibility = visibility;
            menuGroup.Visibility = visibility;
            menuUnGroup.Visibility = visibility;
            separatorTop.Visibility = visibility;
        }
        private void UpdateGroupCategories()
        {
            if (GroupCategories)
            {
                // The count check keeps a repeated call with GroupCategories true from adding a
                // second, nested grouping level.
                if (defaultView.GroupDescriptions.Count == 0)
                {
                    defaultView.GroupDescriptions.Add(new PropertyGroupDescription("LanguageResourceDictionary.Caption"));
                }
                // Radio buttons and menu check marks are set here so that they follow the
                // property, whether it was changed by a command or in code.
                radioButtonGroups.IsChecked = true;
                menuGroup.IsChecked = true;
                menuUnGroup.IsChecked = false;
                return;
            }

            defaultView.GroupDescriptions.Clear();
            radioButtonAlpha.IsChecked = true;
            menuGroup.IsChecked = false;
            menuUnGroup.IsChecked = true;
        }


        /// <summary>
        /// An empty search shows every entry. Otherwise an entry passes when its local value, its
        /// caption or its dictionary caption contains every search word. For example, "file save"
        /// matches the caption "Save File As", because the words may come in any order.
        /// </summary>
        private bool FilterItems(object item)
        {
            if (searchBox.Text == string.Empty)
            {
                return true;
            }

            LanguageResourceHelper helper = item as LanguageResourceHelper;
            if (ContainsWord(this.searchBox.Text, helper.LocalValue))
            {
                return true;
            }
            if (ContainsWord(this.searchBox.Text, helper.LanguageResource.Caption))
            {
                return true;
            }
            if (ContainsWord(this.searchBox.Text, helper.LanguageResourceDictionary.Caption))
            {
                return true;
            }

            return false;
        }

        private static bool ContainsWord(string needle, string haystack)
        {
            // Lowercasing both strings makes the match case-insensitive. Splitting on single
            // spaces turns a double space into an empty word, and Contains("") is true, so it does
            // not block a match.
            var lowerHaystack = haystack.ToLower();
            foreach (string word in needle.ToLower().Split(' '))
            {
                if (!lowerHaystack.Contains(word))
                {
                    return false;
                }
            }

            return true;
        }


        private void searchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Refresh runs FilterItems again over every entry on each keystroke.
            defaultView.Refresh();
        }

        private void EditLanguageResource()
        {
            // Only SelectedItem is edited, which is the first selected entry in a multi-selection.
            // With nothing selected, nothing happens.
            LanguageResourceHelper item = innerListBox.SelectedItem as LanguageResourceHelper;
            if (item != null)
            {
                // Resources with standard pages get the editor that also needs the Session.
                if (item.LanguageResource.StandardPages.Count > 0)
                {
                    WindowEditLanguageResourceWithStdPages.Show(item, Session, this);
                }
                else
                {
                    WindowEditLanguageResource.Show(item, this);
                }
            }
        }

        private void ResetSelected()
        {
            // Reset only sets LocalValue back to DefaultValue. The resource's stored Value changes
            // only when Save commits it.
            foreach (var item in innerListBox.SelectedItems)
            {
                LanguageResourceHelper t = (LanguageResourceHelper)item;
                t.Reset();
            }
        }

        private void SaveLanguageResources(IList itemsToSave)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = (string)this.FindResource("extensionLanguageResources");
            dlg.Filter = (string)this.FindResource("filterLanguageResources");
            // The last folder is kept under "nglang" and shared with the open dialog.
            dlg.InitialDirectory = NGUserPaths.Instance["nglang"];
            dlg.Title = (string)this.FindResource("saveLanguageResources");
            dlg.FileName = (string)this.FindResource("filenameLanguageResources");
            dlg.ValidateNames = true;
            var result = dlg.ShowDialog(NGUI.GetParentWindow(this));
            if ((result.HasValue) && (result.Value == true))
            {
                // The folder is stored before writing, so it is remembered even when the write
                // fails.
                NGUserPaths.Instance["nglang"] = System.IO.Path.GetDirectoryName(dlg.FileName);
                try
                {
                    SaveLanguageResources(itemsToSave, dlg.FileName);
                }
                catch (Exception)
                {
                    // Any exception during writing, including an I/O error, ends in this warning
                    // instead of leaving the method.
                    MessageBox.Show((string)this.FindResource("errorSaveLanguageResources"), (string)this.FindResource("saveLanguageResources"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void OpenLanguageResources()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = (string)this.FindResource("extensionLanguageResources");
            dlg.Filter = (string)this.FindResource("filterLanguageResources");
            dlg.InitialDirectory = NGUserPaths.Instance["nglang"];
            dlg.Title = (string)this.FindResource("openLanguageResources");
            dlg.CheckFileExists = true;
            var result = dlg.ShowDialog(NGUI.GetParentWindow(this));
            if ((result.HasValue) && (result.Value == true))
            {
                NGUserPaths.Instance["nglang"] = System.IO.Path.GetDirectoryName(dlg.FileName);
                try
                {
                    OpenLanguageResources(dlg.FileName);
                }
                catch (Exception)
                {
                    // The error text receives the file name without its extension as its format
                    // argument.
                    MessageBox.Show(string.Format((string)this.FindResource("errorOpenLanguageResources"), Path.GetFileNameWithoutExtension(dlg.FileName)), (string)this.FindResource("openLanguageResources"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void OpenLanguageResources(string fileName)
        {
            XDocument xDocument = XDocument.Load(fileName);
            // A missing class or version attribute makes Attribute return null, so Value throws.
            // The caller's catch turns that into the same warning as a wrong value.
            if (xDocument.Root.Attribute(NodeClass).Value != ValueLanguageResources)
            {
                throw new NGIllegalFileFormatException();
            }
            if (xDocument.Root.Attribute(NodeVersion).Value != ValueVersion)
            {
                throw new NGIllegalFileFormatException();
            }

            // Descendants finds languageresource elements at any depth below the root, not only
            // direct children.
            var openedItems = (from openedItem in xDocument.Descendants(NodeLanguageResource) select openedItem).ToList();
            foreach (var o in openedItems)
            {
                // Only entries currently in innerListBox.Items are matched, which is the filtered
                // view. File entries with no match in the list are ignored.
                foreach (LanguageResourceHelper helper in innerListBox.Items)
                {
                    // An entry matches only when both the resource UID and the dictionary UID are
                    // equal, because the same resource UID can occur in several dictionaries.
                    if ((helper.LanguageResource.UID == o.Attribute(NodeUID).Value) &&
                        (helper.LanguageResourceDictionary.UID == o.Attribute(NodeGroupUID).Value))
                    {
                        // Only the edit buffer changes. As with manual edits, the value reaches
                        // the resource when Save commits it.
                        helper.LocalValue = o.Value;
                    }
                }
            }
        }

        private static void SaveLanguageResources(IList itemsToSave, string filename)
        {
            // The entries are written in the order of the given list. The local value becomes the
            // element text, so opening the file restores it through XElement.Value.
            XDocument document = new XDocument(
                new XElement(NodeObject,
                    new XAttribute(NodeClass, ValueLanguageResources),
                    new XAttribute(NodeVersion, ValueVersion),
                    from LanguageResourceHelper itemToSave in itemsToSave.Cast<LanguageResourceHelper>()
                    select new XElement(NodeLanguageResource,
                    new XAttribute(NodeUID, itemToSave.LanguageResource.UID),
                    new XAttribute(NodeGroupUID, itemToSave.LanguageResourceDictionary.UID),
                    itemToSave.LocalValue))
                );
                document.Save(filename);
        }

        #region commands

        private void CommandBindingGroupCategories_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GroupCategories = true;
        }

        private void CommandBindingUnGroupCategories_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GroupCategories = false;
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditLanguageResource();
        }

        private void innerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            EditLanguageResource();
        }

        private void CommandBindingReset_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ResetSelected();
        }

        private void CommandBindingSaveAll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // innerListBox.Items follows the filtered, sorted view, so only the entries matching
            // the current search are written, in their displayed order.
            SaveLanguageResources(innerListBox.Items);
        }

        private void CommandBindingSaveSelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // SelectedItems holds the entries in the order they were selected.
            SaveLanguageResources(innerListBox.SelectedItems);
        }

        private void CommandBindingOpen_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            OpenLanguageResources();
        }
        private void CommandBindingSelectAll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.innerListBox.SelectAll();
        }

        #endregion

        /// <summary>
        /// Loads all language resources.
        /// </summary>
        /// <param name="success">Success delegate is started when all resources are loaded.</param>
        /// <param name="error">Error delegate is called when one language of several has been not loaded.</param>
        public void Load(NGQueuedTask.SuccessDelegate<List<NGLanguageResourceDictionary>> success, NGQueuedTask.ErrorDelegate error)
        {
            // Setting Loading disables the buttons until one of the callbacks sets a new state.
            LoadState = NGObject.LoadStates.Loading;
            Session.LanguageRessourceController.QueueLoad((List<NGLanguageResourceDictionary> r) =>
            {
                LoadState = NGObject.LoadStates.Normal;
                // Entries are appended. Nothing here clears Items, so a second Load without Clear
                // adds the same resources again.
                foreach (NGLanguageResourceDictionary dic in r)
                {
                    foreach (NGLanguageResource item in dic.Items)
                    {
                        Items.Add(new LanguageResourceHelper(item, dic));
                    }
                }

                if (success != null)
                {
                    success(r);
                }
            }, (Exception x) => {
                // The exception is handed to the chrome, and the caller's error delegate runs,
                // before the state switches to Error.
                loadStateChrome.LoadExpection = x;
                if (error != null)
                {
                    error(x);
                }
                LoadState = NGObject.LoadStates.Error;
            });

        }

        /// <summary>
        /// Loads only one language.
        /// </summary>
        /// <param name="urlToLoad">The url to load is relative to the GUI server path defined in <see cref="P:ZalvaRoConnector.NGGUIConnector.ServerBaseUri"/></param>
        /// <param name="success">Success delegate is started when all resources are loaded.</param>
        /// <param name="error">Error delegate is called when one language of several has been not loaded.</param>
        public void Load(string urlToLoad, NGQueuedTask.SuccessDelegate<NGLanguageResourceDictionary> success, NGQueuedTask.ErrorDelegate error)
        {
            LoadState = NGObject.LoadStates.Loading;
            // urlToLoad is passed through unchanged to the controller, which fills a single
            // dictionary.
            Session.LanguageRessourceController.QueueLoad(urlToLoad, (NGLanguageResourceDictionary r) =>
            {
                LoadState = NGObject.LoadStates.Normal;
                foreach (NGLanguageResource item in r.Items)
                {
                    Items.Add(new LanguageResourceHelper(item, r));
                }

                if (success != null)
                {
                    success(r);
                }
            }, (Exception x) => {
                loadStateChrome.LoadExpection = x;
                if (error != null)
                {
                    error(x);
                }
                LoadState = NGObject.LoadStates.Error;
            });
        }

        public void Clear()
        {
            Items.Clear();
        }

        public void Save(NGQueuedTask.SuccessDelegate<List<NGLanguageResourceDictionary>> success, NGQueuedTask.ErrorDelegate error)
        {
            // The dirty dictionaries are collected, and their changes committed into the
            // resources, before the save is queued. If the save then fails, the entries no longer
            // count as changed, so the failed dictionaries are kept and sent again on the next try.
            var savedLanguageResources = GetDirtyDictionaries();
            // Except keeps a dictionary out of the list twice when it failed last time and has
            // been edited again. For example, after a failed save of A and B, a new edit in A
            // sends [A, B].
            savedLanguageResources.AddRange(unsavedDictionaries.Except(savedLanguageResources));
            LoadState = NGObject.LoadStates.Saving;
            Session.LanguageRessourceController.QueueSave(savedLanguageResources, (List<NGLanguageResourceDictionary> r) =>
            {
                // The retry list is cleared only after the save succeeds.
                unsavedDictionaries.Clear();
                LoadState = NGObject.LoadStates.Normal;
                if (success != null)
                {
                    success(r);
                }
            }, (Exception x) => {
                // The whole sent list is kept for the next Save. This includes dictionaries that
                // came only from the earlier failure. The state returns to Normal, not Error, so
                // the buttons can be used again.
                unsavedDictionaries = savedLanguageResources;
                LoadState = NGObject.LoadStates.Normal;
                if (error != null)
                {
                    error(x);
                }
            });
        }

        /// <summary>
        /// Returns each dictionary that holds at least one entry whose LocalValue differs from the
        /// stored Value, listed once each in the order first found. It also commits those entries,
        /// so a second call straight away returns an empty list. For example, two edited entries in
        /// X and one in Y give [X, Y].
        /// </summary>
        public List<NGLanguageResourceDictionary> GetDirtyDictionaries()
        {
            List<NGLanguageResourceDictionary> savedLanguageResources = new List<NGLanguageResourceDictionary>();
            foreach (LanguageResourceHelper item in this.Items)
            {
                if (item.LocalValue != item.LanguageResource.Value)
                {
                    if (!savedLanguageResources.Contains(item.LanguageResourceDictionary))
                    {
                        savedLanguageResources.Add(item.LanguageResourceDictionary);
                    }
                    item.CommitChange();
                }
            }

            return savedLanguageResources;
        }




        /// <summary>
        /// Pairs one resource with the dictionary it was loaded from. The dictionary is needed for
        /// grouping, for the groupuid in files and for choosing which dictionaries to save.
        /// </summary>
        public class LanguageResourceHelper : INotifyPropertyChanged
        {
            NGLanguageResourceDictionary languageResourceDictionary;
            NGLanguageResource languageResource;
            /// <summary>
            /// The pending edit. It starts as the resource's Value and differs from it until
            /// CommitChange runs.
            /// </summary>
            string localValue;

            public string LocalValue
            {
                get
                {
                    return this.localValue;
                }
                set
                {
                    this.localValue = value;
                    OnPropertyChanged("LocalValue");
                    // IsDefault is computed from LocalValue, so bound views need this notification
                    // too.
                    OnPropertyChanged("IsDefault");
                }
            }

            public NGLanguageResource LanguageResource
            {
                get
                {
                    return this.languageResource;
                }
            }

            public NGLanguageResourceDictionary LanguageResourceDictionary
            {
                get
                {
                    return this.languageResourceDictionary;
                }
            }

            public LanguageResourceHelper(NGLanguageResource languageResource, NGLanguageResourceDictionary languageResourceDictionary)
            {
                this.languageResource = languageResource;
                this.languageResourceDictionary = languageResourceDictionary;
                this.localValue = languageResource.Value;
            }

            public bool IsDefault
            {
                get
                {
                    // Compares against DefaultValue, not the stored Value, so an entry can be
                    // default and dirty at once after Reset.
                    return localValue == languageResource.DefaultValue;
                }
            }

            public void Reset()
            {
                LocalValue = languageResource.DefaultValue;
            }

            public event PropertyChangedEventHandler PropertyChanged;
            public void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            internal void CommitChange()
            {
                // After this, LocalValue equals Value, and GetDirtyDictionaries stops counting the
                // entry.
                languageResource.Value = this.LocalValue;
            }
        }
    }


    /// <summary>
    /// Static routed commands carried out by the handlers in the control's commands region. Each
    /// command has a display text and a name, both given here, and an owner type.
    /// </summary>
    public static class LanguageResourceCommands
    {
        public static readonly RoutedUICommand GroupCategories = new RoutedUICommand("Group Categories", "GroupCategories", typeof(ColorAdjustmentCommands));
        public static readonly RoutedUICommand UnGroupCategories = new RoutedUICommand("Ungroup Categories", "UnGroupCategories", typeof(ColorAdjustmentCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(ColorAdjustmentCommands));
        public static readonly RoutedUICommand Reset = new RoutedUICommand("Reset", "Reset", typeof(ColorAdjustmentCommands));
        public static readonly RoutedUICommand SaveAll = new RoutedUICommand("Save All", "SaveAll", typeof(ColorAdjustmentCommands));
        public static readonly RoutedUICommand SaveSelected = new RoutedUICommand("Save Selected", "SaveSelected", typeof(ColorAdjustmentCommands));
        public static readonly RoutedUICommand Open = new RoutedUICommand("Open", "Open", typeof(ColorAdjustmentCommands));

    }

}
