/*
 * Wraps a folder tree and an editable page list into one control and re-raises their clicks and
 * changes as bubbling routed events, so an ancestor element can react with one handler instead of
 * reaching into child controls. The constructor sets a fixed root UID on the tree.
 * NavigateToFolder looks the folder up through the Session's folder controller before marking it,
 * so Session must be set first. Saving is handed to the page list's queue. For new product pages,
 * the control asks its ancestors for a UID through ProductPageCreating and passes their answer
 * back down to the list.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Threading;
using Path = System.IO.Path;

namespace TalnoLin
{
    /// <summary>
    /// Interaction logic for NavigatorBig.xaml
    /// </summary>
    public partial class NavigatorBig : UserControl
    {
        public delegate void PageClickedRoutedEventHandler(object sender, NGObjectEventArgs e);
        /// <summary>
        /// Bubbles from this control up through its ancestors; unlike the folder events, the
        /// argument carries the page object itself rather than its UID.
        /// </summary>
        public static readonly RoutedEvent PageClickedRoutedEvent = EventManager.RegisterRoutedEvent
        (
        "PageClicked", RoutingStrategy.Bubble, typeof(PageClickedRoutedEventHandler), typeof(NavigatorBig)
        );
        public event PageClickedRoutedEventHandler PageClicked
        {
            add { this.AddHandler(PageClickedRoutedEvent, value); }
            remove { this.RemoveHandler(PageClickedRoutedEvent, value); }
        }

        public delegate void FolderClickedRoutedEventHandler(object sender, NGUIDEventArgs e);
        public static readonly RoutedEvent FolderClickedRoutedEvent = EventManager.RegisterRoutedEvent
        (
        "FolderClicked", RoutingStrategy.Bubble, typeof(FolderClickedRoutedEventHandler), typeof(NavigatorBig)
        );
        public event FolderClickedRoutedEventHandler FolderClicked
        {
            add { this.AddHandler(FolderClickedRoutedEvent, value); }
            remove { this.RemoveHandler(FolderClickedRoutedEvent, value); }
        }
        
        /// <summary>
        /// Carries plain RoutedEventArgs with this control as source, so no folder identity travels
        /// with the event.
        /// </summary>
        public static readonly RoutedEvent FolderChangedEvent = EventManager.RegisterRoutedEvent
        (
        "FolderChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NavigatorBig)
        );
        public event RoutedEventHandler FolderChanged
        {
            add { this.AddHandler(FolderChangedEvent, value); }
            remove { this.RemoveHandler(FolderChangedEvent, value); }
        }


        /// <summary>
        /// Handlers may overwrite ObjectUID on the arguments; ListViewPages_ProductPageCreating
        /// shows how that value is handed back.
        /// </summary>
        public delegate void ProductPageCreatingEventHandler(object sender, NGUIDEventArgs e);
        public static readonly RoutedEvent ProductPageCreatingEvent = EventManager.RegisterRoutedEvent
        (
        "ProductPageCreating", RoutingStrategy.Bubble, typeof(ProductPageCreatingEventHandler), typeof(NavigatorBig)
        );
        public event ProductPageCreatingEventHandler ProductPageCreating
        {
            add { this.AddHandler(ProductPageCreatingEvent, value); }
            remove { this.RemoveHandler(ProductPageCreatingEvent, value); }
        }

        #region Public dependency properties

        [CategoryAttribute("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        [CategoryAttribute("Common Properties")]
        public bool ShopMode
        {
            get { return (bool)GetValue(ShopModeProperty); }
            set { SetValue(ShopModeProperty, value); }
        }

        #endregion

        #region Dependency properties

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register
            (
                "Session",
                typeof(NGSession),
                typeof(NavigatorBig),
                new UIPropertyMetadata(null)
            );

        public static readonly DependencyProperty ShopModeProperty = DependencyProperty.Register
        (
        "ShopMode", typeof(bool), typeof(NavigatorBig), new UIPropertyMetadata(false)
        );

        #endregion
        
        #region Constructor and cleanup

        public NavigatorBig()
        {
            this.InitializeComponent();

            // Set after InitializeComponent because treeViewFolder exists only once the XAML has
            // been loaded.
            this.treeViewFolder.RootUID = "w0000000000000000000000000000004";
        }

        #endregion

        public void NavigateToFolder(string folderUID)
        {
            // Requires Session to be assigned, since the folder object is fetched from its
            // FolderController before the tree marks it.
            this.treeViewFolder.MarkItem(this.Session.FolderController.GetFolder(folderUID));
        }

        public void QueueSave(Action success, NGQueuedTask.ErrorDelegate error)
        {
            // Pure delegation: both callbacks go to the page list unchanged.
            this.listViewPages.QueueSave(success, error);
        }
        
        private void listViewPages_EditPage(NGPluginPage pageToEdit)
        {
            this.RaiseEvent(new NGObjectEventArgs(PageClickedRoutedEvent, pageToEdit));

        }

        private void treeViewFolder_FolderClicked(NGFolder folderToEdit)
        {
            // Only the folder's UID leaves this control, not the folder object the tree passed in.
            this.RaiseEvent(new NGUIDEventArgs(FolderClickedRoutedEvent, folderToEdit.ObjectUID));
        }

        private void treeViewFolder_FolderChanged(object sender, RoutedEventArgs e)
        {
            // Re-raises the tree's change under this control's own event so outside listeners need
            // not know about treeViewFolder.
            this.RaiseEvent( new RoutedEventArgs(FolderChangedEvent, this));
        }

        #region Handling of new page creation in Editable List View

        private void ListViewPages_ProductPageCreating(object sender, NGUIDEventArgs e)
        {
            // Starts from a fixed default UID; RaiseEvent runs every handler synchronously, so any
            // handler's change to ObjectUID is already in place on the next line and gets copied
            // into the list's arguments, letting an ancestor choose the UID for the page being
            // created.
            NGUIDEventArgs ne = new NGUIDEventArgs(ProductPageCreatingEvent, "w0000000000000000000000000000024");            
            this.RaiseEvent(ne);
            e.ObjectUID = ne.ObjectUID;            
        }

        #endregion
    }
    
}
