/*
 * Provides a search panel that queues an object search on the session's controller with the typed
 * criteria, limit and checked object classes, then turns each returned result into display text
 * and an icon for the list. Results of a topic, page or paragraph raise the bubbling ResultClicked
 * event for a parent to handle. Any result can be edited: the item is loaded through the matching
 * controller, checked for Modify permission and opened in its editor window, and edited fields are
 * copied back onto the selected result. Every queued call sets Busy before it starts, and each
 * success or error callback clears it again. A sort mode, set from a context menu command,
 * reorders the shown results.
 */
using ZalvaRo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for ListBoxSearchObjects.xaml
    /// </summary>
    public partial class ListBoxSearchObjects : UserControl
    {
        /// <summary>
        /// Handler signature for ResultClicked; the event args carry the result item that was
        /// opened.
        /// </summary>
        public delegate void ResultClickedRoutedEventHandler(object sender, NGSearchObjectsItemEventArgs e);
        /// <summary>
        /// Registered with a bubble strategy, so any ancestor element can handle a result being
        /// opened without holding a reference to this control.
        /// </summary>
        public static readonly RoutedEvent ResultClickedRoutedEvent = EventManager.RegisterRoutedEvent("ResultClicked", RoutingStrategy.Bubble, typeof(ResultClickedRoutedEventHandler), typeof(ListBoxSearchObjects));
        /// <summary>
        /// The add and remove accessors route subscriptions through the element's routed-event
        /// store instead of a delegate field.
        /// </summary>
        public event ResultClickedRoutedEventHandler ResultClicked
        {
            add
            {
                AddHandler(ResultClickedRoutedEvent, value);
            }
            remove
            {
                RemoveHandler(ResultClickedRoutedEvent, value);
            }
        }

        /// <summary>
        /// The session gives access to the search, folder, item and paragraph controllers that
        /// every search, load and edit here goes through.
        /// </summary>
        public NGSession Session
        {
            get
            {
                return (NGSession)GetValue(SessionProperty);
            }
            set
            {
                SetValue(SessionProperty, value);
            }
        }

        /// <summary>
        /// Defaults to null, so a Session must be set before a search or edit is started.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxSearchObjects), new PropertyMetadata(null));

        /// <summary>
        /// Plain field rather than a dependency property; only the Busy setter changes it.
        /// </summary>
        private bool busy;
        /// <summary>
        /// Setting this also switches the wait cursor and the spinner, so the visible state always
        /// matches the flag.
        /// </summary>
        public bool Busy
        {
            get
            {
                return busy;
            }
            set
            {
                busy = value;
                Cursor = busy ? Cursors.Wait : null;
                waitSpinner.Visibility = busy ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public string Criteria
        {
            get
            {
                return (string)GetValue(CriteriaProperty);
            }
            set
            {
                SetValue(CriteriaProperty, value);
            }
        }

        /// <summary>
        /// Default is an empty string; the search itself reads the criteria text box directly.
        /// </summary>
        public static readonly DependencyProperty CriteriaProperty = DependencyProperty.Register("Criteria", typeof(string), typeof(ListBoxSearchObjects), new PropertyMetadata(""));

        public int LimitCount
        {
            get
            {
                return (int)GetValue(LimitCountProperty);
            }
            set
            {
                SetValue(LimitCountProperty, value);
            }
        }

        /// <summary>
        /// Default of 100 is one of the entries offered by the limit combo box set up in the
        /// constructor.
        /// </summary>
        public static readonly DependencyProperty LimitCountProperty = DependencyProperty.Register("LimitCount", typeof(int), typeof(ListBoxSearchObjects), new PropertyMetadata(100));

        /// <summary>
        /// Holds the processed results shown in the list; null until the first search, which
        /// UpdateState treats the same as an empty list.
        /// </summary>
        public List<NGSearchObjectsItem> Items
        {
            get
            {
                return (List<NGSearchObjectsItem>)GetValue(ItemsProperty);
            }
            set
            {
                SetValue(ItemsProperty, value);
            }
        }

        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(List<NGSearchObjectsItem>), typeof(ListBoxSearchObjects), new PropertyMetadata(null));

        public bool SearchPages
        {
            get
            {
                return (bool)GetValue(SearchPagesProperty);
            }
            set
            {
                SetValue(SearchPagesProperty, value);
            }
        }

        /// <summary>
        /// The SearchX flags all default to true, so a new panel searches every object class.
        /// </summary>
        public static readonly DependencyProperty SearchPagesProperty = DependencyProperty.Register("SearchPages", typeof(bool), typeof(ListBoxSearchObjects), new PropertyMetadata(true));

        public bool SearchTopics
        {
            get
            {
                return (bool)GetValue(SearchTopicsProperty);
            }
            set
            {
                SetValue(SearchTopicsProperty, value);
            }
        }

        public static readonly DependencyProperty SearchTopicsProperty = DependencyProperty.Register("SearchTopics", typeof(bool), typeof(ListBoxSearchObjects), new PropertyMetadata(true));

        public bool SearchPictures
        {
            get
            {
                return (bool)GetValue(SearchPicturesProperty);
            }
            set
            {
                SetValue(SearchPicturesProperty, value);
            }
        }

        public static readonly DependencyProperty SearchPicturesProperty = DependencyProperty.Register("SearchPictures", typeof(bool), typeof(ListBoxSearchObjects), new PropertyMetadata(true));

        public bool SearchDownloads
        {
            get
            {
                return (bool)GetValue(SearchDownloadsProperty);
            }
            set
            {
                SetValue(SearchDownloadsProperty, value);
            }
        }

        public static readonly DependencyProperty SearchDownloadsProperty = DependencyProperty.Register("SearchDownloads", typeof(bool), typeof(ListBoxSearchObjects), new PropertyMetadata(true));

        public bool SearchProducts
        {
            get
            {
                return (bool)GetValue(SearchProductsProperty);
            }
            set
            {
                SetValue(SearchProductsProperty, value);
            }
        }

        /// <summary>
        /// Product search is also gated by Session.IsShop when the request is built.
        /// </summary>
        public static readonly DependencyProperty SearchProductsProperty = DependencyProperty.Register("SearchProducts", typeof(bool), typeof(ListBoxSearchObjects), new PropertyMetadata(true));

        public bool SearchParagraphs
        {
            get
            {
                return (bool)GetValue(SearchParagraphsProperty);
            }
            set
            {
                SetValue(SearchParagraphsProperty, value);
            }
        }

        public static readonly DependencyProperty SearchParagraphsProperty = DependencyProperty.Register("SearchParagraphs", typeof(bool), typeof(ListBoxSearchObjects), new PropertyMetadata(true));


        /// <summary>
        /// Per-class icon cache, filled lazily by GetPreviewIcon so each icon image is created at
        /// most once.
        /// </summary>
        Dictionary<NGSearchObjectsItem.ObjectClasses, BitmapSource> previewIcons = new Dictionary<NGSearchObjectsItem.ObjectClasses, BitmapSource>();
        /// <summary>
        /// Setting the selection also scrolls the item into view so it is visible.
        /// </summary>
        public NGSearchObjectsItem SelectedItem
        {
            get { return listBoxResult.SelectedItem as NGSearchObjectsItem; }
            set
            {
                listBoxResult.SelectedItem = value;
                listBoxResult.ScrollIntoView(value);
            }
        }

        /// <summary>
        /// The named controls exist only after InitializeComponent, so the check box array and the
        /// combo items must be set up after it.
        /// </summary>
        public ListBoxSearchObjects()
        {
            InitializeComponent();
            // The check boxes that the "all" box toggles and summarises; the order here has no
            // effect on the counts.
            allObjectClassCheckBoxes = new CheckBox[] { checkBoxDownloads, checkBoxTopics, checkBoxPages, checkBoxParagaphs, checkBoxPictures, checkBoxProducts };
            FocusManager.SetFocusedElement(this, textBoxCriteria);
            comboBoxLimitCount.ItemsSource = new int[] { 25, 50, 100, 250, 500 };
        }

        /// <summary>
        /// Looks the class up in the cache and, on a miss, picks one of six image names; a class
        /// that matches none of them is cached as null, so later calls return null without checking
        /// again.
        /// </summary>
        BitmapSource GetPreviewIcon(NGSearchObjectsItem.ObjectClasses objectClass)
        {
            BitmapSource result = null;
            if (!previewIcons.ContainsKey(objectClass))
            {
                if (objectClass == NGSearchObjectsItem.ObjectClasses.NGDownload) { result = GetSource("File"); }
                if (objectClass == NGSearchObjectsItem.ObjectClasses.NGPicture) { result = GetSource("Picture"); }
                if (objectClass == NGSearchObjectsItem.ObjectClasses.NGPluginPage) { result = GetSource("Page"); }
                if (objectClass == NGSearchObjectsItem.ObjectClasses.NGPluginParagraph) { result = GetSource("Paragraph"); }
                if (objectClass == NGSearchObjectsItem.ObjectClasses.NGProduct) { result = GetSource("Product"); }
                if (objectClass == NGSearchObjectsItem.ObjectClasses.NGTopic) { result = GetSource("FolderOpen"); }
                // The result is stored even when it is null, which ends the lookup for that class
                // on every later call.
                previewIcons[objectClass] = result;
            }
            return previewIcons[objectClass];
        }

        private BitmapSource GetSource(string id)
        {
            // For example, "Page" loads src/Images/32x32/Page.png from this assembly's resources.
            return new BitmapImage(new Uri("pack://application:,,,/ZalvaRoConnectorUI;component/src/Images/32x32/" + id + ".png", UriKind.Absolute));
        }

        private void TextBoxCriteria_Click(object sender, RoutedEventArgs e)
        {
            PerformSearch();
        }

        /// <summary>
        /// Does nothing while the criteria text is empty. Otherwise it hides the state message,
        /// shows an empty list, sets Busy and queues the search; HandleSuccess or HandleError runs
        /// when the queued task ends.
        /// </summary>
        private void PerformSearch()
        {
            if (textBoxCriteria.Text == "") { return; }
            textBlockState.Visibility = Visibility.Collapsed;
            // Replaces the old results at once so stale hits are not shown while the new search
            // runs.
            Items = new List<NGSearchObjectsItem>();
            Busy = true;
            // Products are requested only when the flag is set and the session is a shop, so for
            // example SearchProducts true on a non-shop session sends false.
            Session.SearchObjectsController.QueueSearchObjects(
                new NGSearchObjectsSettings()
                {
                    Criteria = textBoxCriteria.Text,
                    LimitCount = LimitCount,
                    SearchDownloads = SearchDownloads,
                    SearchPages = SearchPages,
                    SearchParagraphs = SearchParagraphs,
                    SearchPictures = SearchPictures,
                    SearchProducts = SearchProducts && Session.IsShop,
                    SearchTopics = SearchTopics
                },
                new NGQueuedTask.SuccessDelegate<List<NGSearchObjectsItem>>(HandleSuccess), new NGQueuedTask.ErrorDelegate(HandleError));
        }

        /// <summary>
        /// Clears Busy before reporting, so the panel is usable again after a failed search or
        /// load.
        /// </summary>
        void HandleError(Exception exception)
        {
            Busy = false;
            NGUI.HandleException(exception);
        }

        /// <summary>
        /// Fills the hit count text, then decorates every result with plain-text summary, icon,
        /// class label, name line and "found in" line before showing the list.
        /// </summary>
        void HandleSuccess(List<NGSearchObjectsItem> items)
        {
            Busy = false;
            // Zero hits gives an empty count text, one uses the singular resource, and for example
            // 7 hits formats the "hitmore" resource with 7.
            switch (items.Count)
            {
                case 0: textBlockHits.Text = ""; break;
                case 1: textBlockHits.Text = (string)Resources["hitone"]; break;
                default: textBlockHits.Text = string.Format((string)Resources["hitmore"], items.Count); break;
            }
            foreach (var item in items)
            {
                // Summaries of pictures, pages and topics are turned from HTML into plain text for
                // display; other classes keep their summary unchanged.
                if (item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGPicture ||
                    item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGPluginPage ||
                    item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGTopic)
                {
                    item.Summary = HTMLSerializer.HTMLToPlainText(item.Summary);
                }
                // The class icon is set first and replaced below only for paragraphs whose plugin
                // is loaded.
                item.Icon = GetPreviewIcon(item.ObjectClass);
                // For a paragraph whose plugin is loaded, the class label gets the plugin caption
                // appended, as "<class label>, <plugin caption>", and the plugin image is used as
                // the icon.
                if (item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGPluginParagraph && Session.ParagraphController.LoadedPlugins.ContainsKey(item.Pluginname))
                {
                    item.ObjectClassDisplay = (string)Resources[NG.EnumToString(item.ObjectClass)] + ", " + Session.ParagraphController.LoadedPlugins[item.Pluginname].Caption;
                    item.Icon = Session.ParagraphController.LoadedPlugins[item.Pluginname].Image;
                }
                else
                {
                    // Class labels are looked up in the resources by the enum converted to a
                    // string.
                    item.ObjectClassDisplay = (string)Resources[NG.EnumToString(item.ObjectClass)];
                }
                // Products with a non-empty Id show "<id label>: <Id>" as their name line.
                if (item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGProduct && item.Id != "")
                {
                    item.NameDisplay = string.Format("{0}: {1}", (string)Resources["id"], item.Id);
                }
                // Downloads and pictures with a non-empty name show it in typographic quotes, as
                // "<name label>: „<Name>“".
                if (item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGDownload || item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGPicture)
                {
                    if (item.Name != "")
                    {
                        item.NameDisplay = string.Format("{0}: „{1}“", (string)Resources["name"], item.Name);
                    }
                }
                // Builds "<foundin label>: " followed by each matched field in a fixed order,
                // comma-separated; for example caption and summary matches give "<foundin>:
                // <caption>, <summary>". isFirst keeps a comma from coming before the first field.
                var sb = new StringBuilder();
                bool isFirst = true;
                sb.Append((string)Resources["foundin"] + ": ");
                if (item.FoundInCaption)
                {
                    if (!isFirst) { sb.Append(", "); }
                    sb.Append((string)Resources["caption"]);
                    isFirst = false;
                }
                if (item.FoundInId)
                {
                    if (!isFirst) { sb.Append(", "); }
                    sb.Append((string)Resources["id"]);
                    isFirst = false;
                }
                if (item.FoundInName)
                {
                    if (!isFirst) { sb.Append(", "); }
                    sb.Append((string)Resources["name"]);
                    isFirst = false;
                }
                if (item.FoundInSummary)
                {
                    if (!isFirst) { sb.Append(", "); }
                    sb.Append((string)Resources["summary"]);
                    isFirst = false;
                }
                if (item.FoundInFulltext)
                {
                    if (!isFirst) { sb.Append(", "); }
                    sb.Append((string)Resources["fulltext"]);
                    isFirst = false;
                }
                item.FoundInDisplay = sb.ToString();
            }
            // Assigned only after the loop, so the list swaps the empty placeholder for results
            // whose display fields are already filled.
            Items = items;
            UpdateState();
            if (items.Count > 0)
            {
                // Scrolls back to the first result so a new search does not open at an old scroll
                // position.
                listBoxResult.ScrollIntoView(items[0]);
            }
        }

        /// <summary>
        /// Topics, paragraphs and pages are opened through View; every other class goes to the
        /// properties editor.
        /// </summary>
        private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var item = ((ListBoxItem)sender).DataContext as NGSearchObjectsItem;
            switch (item.ObjectClass)
            {
                case NGSearchObjectsItem.ObjectClasses.NGTopic:
                case NGSearchObjectsItem.ObjectClasses.NGPluginParagraph:
                case NGSearchObjectsItem.ObjectClasses.NGPluginPage: View(item); break;
                default: EditProperties(item); break;
            }
        }

        /// <summary>
        /// Sets Busy and queues the load for the item's class; the overload of HandleEditProperties
        /// that matches the delegate's result type runs on success, and HandleError runs on
        /// failure.
        /// </summary>
        void EditProperties(NGSearchObjectsItem item)
        {
            Busy = true;
            if (item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGDownload)
            {
                Session.DownloadController.QueueLoadAncestorsAndItem(item.ObjectUID, new NGQueuedTask.SuccessDelegate<NGItemListController<NGDownload>.LoadAncestorsAndItemResult>(HandleEditProperties), new NGQueuedTask.ErrorDelegate(HandleError));
            }
            if (item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGProduct)
            {
                Session.ProductController.QueueLoadAncestorsAndItem(item.ObjectUID, new NGQueuedTask.SuccessDelegate<NGItemListController<NGProduct>.LoadAncestorsAndItemResult>(HandleEditProperties), new NGQueuedTask.ErrorDelegate(HandleError));
            }
            if (item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGPicture)
            {
                Session.PictureController.QueueLoadAncestorsAndItem(item.ObjectUID, new NGQueuedTask.SuccessDelegate<NGItemListController<NGPicture>.LoadAncestorsAndItemResult>(HandleEditProperties), new NGQueuedTask.ErrorDelegate(HandleError));
            }
            if (item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGTopic)
            {
                // Topics are loaded as a list of ancestors through the folder controller, not as
                // an item result like the other classes.
                Session.FolderController.QueueLoadAncestors(item.ObjectUID, new NGQueuedTask.SuccessDelegate<List<NGObject>>(HandleEditProperties), new NGQueuedTask.ErrorDelegate(HandleError));
            }
            if (item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGPluginParagraph)
            {
                Session.ParagraphController.QueueLoadAncestorsAndItem(item.ObjectUID, new NGQueuedTask.SuccessDelegate<NGItemListController<NGPluginParagraph>.LoadAncestorsAndItemResult>(HandleEditProperties), new NGQueuedTask.ErrorDelegate(HandleError));
            }
            if (item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGPluginPage)
            {
                Session.PageController.QueueLoadAncestorsAndItem(item.ObjectUID, new NGQueuedTask.SuccessDelegate<NGItemListController<NGPluginPage>.LoadAncestorsAndItemResult>(HandleEditProperties), new NGQueuedTask.ErrorDelegate(HandleError));
            }
        }

        /// <summary>
        /// Raises ResultClicked only for topics, pages and paragraphs; any other class raises
        /// nothing.
        /// </summary>
        void View(NGSearchObjectsItem item)
        {
            if (item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGTopic)
            {
                RaiseEvent(new NGSearchObjectsItemEventArgs(ResultClickedRoutedEvent, item));
            }
            if (item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGPluginPage)
            {
                RaiseEvent(new NGSearchObjectsItemEventArgs(ResultClickedRoutedEvent, item));
            }
            if (item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGPluginParagraph)
            {
                RaiseEvent(new NGSearchObjectsItemEventArgs(ResultClickedRoutedEvent, item));
            }
        }

        /// <summary>
        /// Treats the last entry of the loaded list as the topic and fetches it from the folder
        /// controller; without Modify permission it reports the denial and stops.
        /// </summary>
        void HandleEditProperties(List<NGObject> result)
        {
            Busy = false;
            var topic = (NGTopic)Session.FolderController.GetFolder(result.Last().ObjectUID);
            if (!topic.Permissions[NGObject.GrantAction.Modify])
            {
                NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
                return;
            }
            // When the editor reports a change, the selected result gets the new caption and a
            // plain-text summary.
            if (WindowEditTopic.EditFolder(topic, Session))
            {
                var item = listBoxResult.SelectedItem as NGSearchObjectsItem;
                if (item != null)
                {
                    item.Caption = topic.Caption;
                    item.Summary = HTMLSerializer.HTMLToPlainText(topic.Summary);
                }
            }
        }

        /// <summary>
        /// Each item overload below follows the same steps: clear Busy, stop with an access-denied
        /// message if Modify is not granted, open the class's editor, and on success copy the
        /// edited fields onto the selected result.
        /// </summary>
        void HandleEditProperties(NGItemListController<NGProduct>.LoadAncestorsAndItemResult result)
        {
            Busy = false;
            if (!result.Item.Permissions[NGObject.GrantAction.Modify])
            {
                NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
                return;
            }
            // The product editor returns an object, and any non-null value counts as an edit; the
            // summary is then copied unchanged, and the name line is rebuilt from the new Id.
            var editResult = WindowEditProduct.EditProduct(result.Item, Session);
            if (editResult != null)
            {
                var item = listBoxResult.SelectedItem as NGSearchObjectsItem;
                if (item != null)
                {
                    item.Caption = result.Item.Caption;
                    item.Summary = result.Item.Summary;
                    item.Id = result.Item.Id;
                    item.NameDisplay = string.Format("{0}: {1}", (string)Resources["id"], item.Id);
                }
            }
        }

        void HandleEditProperties(NGItemListController<NGPluginPage>.LoadAncestorsAndItemResult result)
        {
            Busy = false;
            if (!result.Item.Permissions[NGObject.GrantAction.Modify])
            {
                NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
                return;
            }
            // A page's summary is turned into plain text to match how HandleSuccess shows pages.
            if (WindowEditPage.EditPage(result.Item, Session))
            {
                var item = listBoxResult.SelectedItem as NGSearchObjectsItem;
                if (item != null)
                {
                    item.Caption = result.Item.Caption;
                    item.Summary = HTMLSerializer.HTMLToPlainText(result.Item.Summary);
                }
            }
        }

        void HandleEditProperties(NGItemListController<NGPluginParagraph>.LoadAncestorsAndItemResult result)
        {
            Busy = false;
            if (!result.Item.Permissions[NGObject.GrantAction.Modify])
            {
                NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
                return;
            }
            // Only the caption of a paragraph is written back to the result.
            if (WindowEditParagraph.EditParagraph(result.Item, Session))
            {
                var item = listBoxResult.SelectedItem as NGSearchObjectsItem;
                if (item != null)
                {
                    item.Caption = result.Item.Caption;
                }
            }
        }

        void HandleEditProperties(NGItemListController<NGDownload>.LoadAncestorsAndItemResult result)
        {
            Busy = false;
            if (!result.Item.Permissions[NGObject.GrantAction.Modify])
            {
                NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
                return;
            }
            // A download's summary is copied as is; its name line is rebuilt in the same quoted
            // form HandleSuccess uses.
            if (WindowEditDownload.EditDownload(result.Item, Session))
            {
                var item = listBoxResult.SelectedItem as NGSearchObjectsItem;
                if (item != null)
                {
                    item.Caption = result.Item.Caption;
                    item.Summary = result.Item.Summary;
                    item.Name = result.Item.Name;
                    item.NameDisplay = string.Format("{0}: „{1}“", (string)Resources["name"], result.Item.Name);
                }
            }
        }

        void HandleEditProperties(NGItemListController<NGPicture>.LoadAncestorsAndItemResult result)
        {
            Busy = false;
            if (!result.Item.Permissions[NGObject.GrantAction.Modify])
            {
                NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
                return;
            }
            // A picture's summary is converted to plain text, and its name and name line are
            // rebuilt as in HandleSuccess.
            if (WindowEditPicture.EditPicture(result.Item, Session))
            {
                var item = listBoxResult.SelectedItem as NGSearchObjectsItem;
                if (item != null)
                {
                    item.Caption = result.Item.Caption;
                    item.Summary = HTMLSerializer.HTMLToPlainText(result.Item.Summary);
                    item.Name = result.Item.Name;
                    item.NameDisplay = string.Format("{0}: „{1}“", (string)Resources["name"], result.Item.Name);
                }
            }
        }

        /// <summary>
        /// Clears the busy state and passes focus on to the criteria text box.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            Busy = false;
            textBoxCriteria.Focus();
        }

        /// <summary>
        /// Selects any existing criteria so typing replaces it, then syncs the state message and
        /// the "all" check box with the current values.
        /// </summary>
        private void ListBoxResult_Loaded(object sender, RoutedEventArgs e)
        {
            textBoxCriteria.SelectAll();
            UpdateState();
            UpdateAllButton();
        }

        /// <summary>
        /// With no results it shows "nocriteria" while the criteria text is empty and "noresults"
        /// otherwise; with results the message is hidden.
        /// </summary>
        void UpdateState()
        {
            if (Items == null || Items.Count == 0)
            {
                textBlockState.Text = (string)Resources[(textBoxCriteria.Text == "" ? "nocriteria" : "noresults")];
                textBlockState.Visibility = Visibility.Visible;
            }
            else
            {
                textBlockState.Visibility = Visibility.Collapsed;
            }
        }

        CheckBox[] allObjectClassCheckBoxes;

        /// <summary>
        /// An indeterminate "all" box has no value and changes nothing; a checked or unchecked one
        /// copies its state to every class check box, hidden ones included.
        /// </summary>
        private void CheckBoxAll_Click(object sender, RoutedEventArgs e)
        {
            if (checkBoxAll.IsChecked.HasValue)
            {
                foreach (var cb in allObjectClassCheckBoxes)
                {
                    cb.IsChecked = checkBoxAll.IsChecked.Value;
                }
            }
        }

        private void CheckBoxObjectClass_Click(object sender, RoutedEventArgs e)
        {
            UpdateAllButton();
        }

        /// <summary>
        /// Counts only visible class check boxes: none checked unchecks "all", all checked checks
        /// it, and anything in between sets it indeterminate, for example 2 of 4 visible checked
        /// gives null.
        /// </summary>
        void UpdateAllButton()
        {
            int maxcount = 0, checkedcount = 0;
            foreach (var cb in allObjectClassCheckBoxes)
            {
                if (cb.Visibility == Visibility.Visible)
                {
                    maxcount++;
                    if (cb.IsChecked.Value) { checkedcount++; }
                }
            }
            if (checkedcount == 0)
            {
                checkBoxAll.IsChecked = false;
                return;
            }
            if (checkedcount == maxcount)
            {
                checkBoxAll.IsChecked = true;
                return;
            }
            checkBoxAll.IsChecked = null;
        }

        /// <summary>
        /// Marks the query handled and allows View only for a selected page, paragraph or topic,
        /// the same classes View raises the event for.
        /// </summary>
        private void CommandBindingView_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            var item = listBoxResult.SelectedItem as NGSearchObjectsItem;
            if (item != null)
            {
                if (item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGPluginPage) { e.CanExecute = true; }
                if (item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGPluginParagraph) { e.CanExecute = true; }
                if (item.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGTopic) { e.CanExecute = true; }
            }
        }

        private void CommandBindingView_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var item = listBoxResult.SelectedItem as NGSearchObjectsItem;
            if (item != null)
            {
                View(item);
            }
        }

        /// <summary>
        /// Editing is allowed whenever any result is selected.
        /// </summary>
        private void CommandBindingEditProperties_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            var item = listBoxResult.SelectedItem as NGSearchObjectsItem;
            if (item != null)
            {
                e.CanExecute = true;
            }
        }

        private void CommandBindingEditProperties_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var item = listBoxResult.SelectedItem as NGSearchObjectsItem;
            if (item != null)
            {
                EditProperties(item);
            }
        }

        /// <summary>
        /// Relevance keeps the order returned by the search; the other modes sort the list view.
        /// </summary>
        public enum SortModes { Relevance, Alpha, ObjectClass }
        private SortModes sortMode = SortModes.Relevance;
        private void CommandBindingSetSortMode_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter names the mode as a string, with Relevance passed as the
            // fallback.
            SortMode = NG.StringToEnum<SortModes>((string)e.Parameter, SortModes.Relevance);
        }

        /// <summary>
        /// Setting the mode clears all existing sort descriptions first, so modes never stack;
        /// Relevance then leaves the view unsorted.
        /// </summary>
        public SortModes SortMode
        {
            get { return sortMode; }
            set
            {
                sortMode = value;
                listBoxResult.Items.SortDescriptions.Clear();
                switch (sortMode)
                {
                    case SortModes.Relevance:
                        break;
                    case SortModes.Alpha:
                        listBoxResult.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("DisplayCaption", System.ComponentModel.ListSortDirection.Ascending));
                        break;
                    // Sorts by class, then plugin name inside a class, then caption, so paragraphs
                    // of the same plugin stay together.
                    case SortModes.ObjectClass:
                        listBoxResult.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("ObjectClass", System.ComponentModel.ListSortDirection.Ascending));
                        listBoxResult.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("Pluginname", System.ComponentModel.ListSortDirection.Ascending));
                        listBoxResult.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("DisplayCaption", System.ComponentModel.ListSortDirection.Ascending));
                        break;
                }
            }
        }

        /// <summary>
        /// Updates the menu check marks to match SortMode each time the context menu opens, so
        /// exactly one mode shows as checked.
        /// </summary>
        private void ListBoxResult_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            menuItemSortModeRelevance.IsChecked = SortMode == SortModes.Relevance;
            menuItemSortModeAlpha.IsChecked = SortMode == SortModes.Alpha;
            menuItemSortModeObjectClass.IsChecked = SortMode == SortModes.ObjectClass;
        }
    }
}
