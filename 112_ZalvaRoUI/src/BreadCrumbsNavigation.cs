/*
 * Builds a horizontal navigation bar from a loading label, a folder breadcrumb and a page split
 * button, with both navigation children bound to this control's Session. Clicks and product-page
 * requests from the children are raised again as bubbling routed events on this control, so
 * ancestors handle them without knowing the children. NavigateToFolder loads the folder's
 * ancestors through the session's folder controller and then calls NavigateToPage. NavigateToPage
 * hides both children and shows the loading label until the split button signals that the page has
 * loaded.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;

namespace ZalvaRo.UI
{
    public class BreadCrumbsNavigation : StackPanel 
    {

        /// <summary>
        /// Shown in place of the breadcrumb and split button while a navigation is pending.
        /// </summary>
        WaitLabel textBlockWait;
        BreadCrumbsFolder breadCrumbsFolder;
        SplitButtonPage splitButtonPage;

        public delegate void FolderClickedRoutedEventHandler(object sender, NGUIDEventArgs e);
        public event FolderClickedRoutedEventHandler FolderClicked
        {
            add { AddHandler(FolderClickedRoutedEvent, value); }
            remove { RemoveHandler(FolderClickedRoutedEvent, value); }
        }
        public static readonly RoutedEvent FolderClickedRoutedEvent = EventManager.RegisterRoutedEvent("FolderClicked", RoutingStrategy.Bubble, typeof(FolderClickedRoutedEventHandler), typeof(BreadCrumbsNavigation));

        public delegate void PageClickedRoutedEventHandler(object sender, NGUIDEventArgs e);
        public event PageClickedRoutedEventHandler PageClicked
        {
            add { AddHandler(PageClickedRoutedEvent, value); }
            remove { RemoveHandler(PageClickedRoutedEvent, value); }
        }
        public static readonly RoutedEvent PageClickedRoutedEvent = EventManager.RegisterRoutedEvent("PageClicked", RoutingStrategy.Bubble, typeof(PageClickedRoutedEventHandler), typeof(BreadCrumbsNavigation));

        public delegate void ProductPageCreatingEventHandler(object sender, NGUIDEventArgs e);
        public event ProductPageCreatingEventHandler ProductPageCreating
        {
            add { AddHandler(ProductPageCreatingEvent, value); }
            remove { RemoveHandler(ProductPageCreatingEvent, value); }
        }
        public static readonly RoutedEvent ProductPageCreatingEvent = EventManager.RegisterRoutedEvent("ProductPageCreating", RoutingStrategy.Bubble, typeof(ProductPageCreatingEventHandler), typeof(BreadCrumbsNavigation));

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(BreadCrumbsNavigation), new UIPropertyMetadata(null));

        public BreadCrumbsNavigation()
        {

            breadCrumbsFolder = new BreadCrumbsFolder();
            // A binding rather than a copied value lets a Session set after construction still
            // reach the child.
            breadCrumbsFolder.SetBinding(BreadCrumbsFolder.SessionProperty, new Binding("Session") { Source = this });
            breadCrumbsFolder.FolderClicked += new BreadCrumbsFolder.FolderClickedRoutedEventHandler(breadCrumbsFolder_FolderClicked);
            // Both navigation children start collapsed and first become visible in the completion
            // callback of NavigateToPage, so until then only the loading label shows.
            breadCrumbsFolder.Visibility = Visibility.Collapsed;

            splitButtonPage = new SplitButtonPage();
            splitButtonPage.SetBinding(SplitButtonPage.SessionProperty, new Binding("Session") { Source = this });
            splitButtonPage.Margin = new Thickness(12, 0, 0, 0);
            splitButtonPage.ProductPageCreating += new SplitButtonPage.ProductPageCreatingEventHandler(SplitButtonPage_ProductPageCreating);
            splitButtonPage.PageClicked += new SplitButtonPage.PageClickedRoutedEventHandler(splitButtonPage_PageClicked);
            splitButtonPage.Visibility = Visibility.Collapsed;

            Orientation = Orientation.Horizontal;

            textBlockWait = new WaitLabel();
            textBlockWait.Content = FindResource("langLoadingNavigation");
            textBlockWait.Margin = new Thickness(6, 0, 6, 0);
            textBlockWait.VerticalAlignment = VerticalAlignment.Center;

            Children.Add(textBlockWait);
            Children.Add(breadCrumbsFolder);
            Children.Add(splitButtonPage);
        }

        void SplitButtonPage_ProductPageCreating(object sender, NGUIDEventArgs e)
        {
            // RaiseEvent runs the handlers before it returns, so any ObjectUID a handler sets on r
            // is available on the next line and is copied back into e for the split button to use.
            var r = new NGUIDEventArgs(ProductPageCreatingEvent, "w0000000000000000000000000000013");
            RaiseEvent(r);
            e.ObjectUID = r.ObjectUID;
        }

        void breadCrumbsFolder_FolderClicked(object sender, NGUIDEventArgs e)
        {
            // Raised again with this control's own routed event, so the event's source seen by
            // ancestors is the navigation bar rather than the inner breadcrumb.
            RaiseEvent(new NGUIDEventArgs(FolderClickedRoutedEvent, e.ObjectUID));
        }

        void splitButtonPage_PageClicked(object sender, NGUIDEventArgs e)
        {
            RaiseEvent(new NGUIDEventArgs(PageClickedRoutedEvent, e.ObjectUID));
        }

        public void NavigateToFolder(string folderUID)
        {
            
            // The callback reads the last entry of the returned list r, so it depends on that list
            // being non-empty.
            Session.FolderController.QueueLoadAncestors(folderUID, r => {

                // A plain folder that is not an NGTopic has no index page, so its first page is
                // selected ("").
                var topic = Session.FolderController.GetFolder(r[r.Count - 1].ObjectUID) as NGTopic;
                NavigateToPage(folderUID, topic != null ? topic.IndexUID : "");

            }, null);
        }

        public void NavigateToPage(string folderUID, string pageUID)
        {
            // Hiding the children before loading keeps the previous folder and page out of view
            // until the new page is ready.
            breadCrumbsFolder.Visibility = Visibility.Collapsed;
            splitButtonPage.Visibility = Visibility.Collapsed;
            textBlockWait.Visibility = Visibility.Visible;

            // The breadcrumb selection is set at once, while the split button loads its page
            // asynchronously.
            breadCrumbsFolder.SelectedUID = folderUID;

            // The first lambda runs once the page has loaded and switches the display from the
            // loading label back to the two children.
            splitButtonPage.NavigateToPage(folderUID, pageUID, 
                () =>
                {
                    breadCrumbsFolder.Visibility = Visibility.Visible;
                    splitButtonPage.Visibility = Visibility.Visible;
                    textBlockWait.Visibility = Visibility.Collapsed;
                }, null);
        }

        public void AddFolder()
        {
            // Delegates to the breadcrumb, which uses its own selected folder and session.
            breadCrumbsFolder.AddFolder();
        }

        public void AddPage()
        {
            // Page creation is delegated to the split button; AddProductPage below goes through
            // the same child.
            splitButtonPage.AddPage();
        }

        public void AddProductPage()
        {
            splitButtonPage.AddProductPage();
        }
    }
}
