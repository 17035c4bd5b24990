/*
 * A compact navigation bar that pairs a breadcrumb trail with a view-mode selector, a folder
 * toggle and a layout split button, turning their actions into bubbling routed events for the
 * element hosting it. Page and folder clicks are re-raised with only the UID. For product-page
 * creation, ancestors may replace a default UID before it is returned to the breadcrumbs.
 * Dependency-property callbacks keep the UI in step: Session drives the SSL icon, ShowFolders the
 * toggle's check state, and ViewModeMain whether the toggle is enabled. The layout button
 * remembers the last action picked from its popup and shows that action's image and tooltip, so a
 * plain click repeats it, while a separate design popup closes itself after ten seconds through a
 * shared DispatcherTimer.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo.UI;
using ZalvaRo;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;


namespace TalnoLin
{
    /// <summary>
    /// Interaction logic for NavigatorSmall.xaml
    /// </summary>
    public partial class NavigatorSmall : UserControl
    {
        public enum ViewModes
        {
            Closed,
            Folders,
            Navigation
        }

        /// <summary>
        /// Carries only a UID, whereas NavigatorBig's event of the same name carries the page
        /// object.
        /// </summary>
        public delegate void PageClickedRoutedEventHandler(object sender, NGUIDEventArgs e);
        public static readonly RoutedEvent PageClickedRoutedEvent = EventManager.RegisterRoutedEvent
        (
        "PageClicked", RoutingStrategy.Bubble, typeof(PageClickedRoutedEventHandler), typeof(NavigatorSmall)
        );
        public event PageClickedRoutedEventHandler PageClicked
        {
            add { this.AddHandler(PageClickedRoutedEvent, value); }
            remove { this.RemoveHandler(PageClickedRoutedEvent, value); }
        }

        public delegate void FolderClickedRoutedEventHandler(object sender, NGUIDEventArgs e);
        public static readonly RoutedEvent FolderClickedRoutedEvent = EventManager.RegisterRoutedEvent
        (
        "FolderClicked", RoutingStrategy.Bubble, typeof(FolderClickedRoutedEventHandler), typeof(NavigatorSmall)
        );
        public event FolderClickedRoutedEventHandler FolderClicked
        {
            add { this.AddHandler(FolderClickedRoutedEvent, value); }
            remove { this.RemoveHandler(FolderClickedRoutedEvent, value); }
        }
        
        public delegate void ViewModeChangedRoutedEventHandler(object sender, ViewModeEventArgs e);
        public static readonly RoutedEvent ViewModeChangedRoutedEvent = EventManager.RegisterRoutedEvent
        (
        "ViewModeChanged", RoutingStrategy.Bubble, typeof(ViewModeChangedRoutedEventHandler), typeof(NavigatorSmall)
        );
        public event ViewModeChangedRoutedEventHandler ViewModeChanged
        {
            add { this.AddHandler(ViewModeChangedRoutedEvent, value); }
            remove { this.RemoveHandler(ViewModeChangedRoutedEvent, value); }
        }
       

        /// <summary>
        /// These three layout events all use plain RoutedEventArgs; which one fires depends on
        /// LayoutButtonMode at click time.
        /// </summary>
        public static readonly RoutedEvent ConfigLayoutRoutedEvent = EventManager.RegisterRoutedEvent
        (
        "ConfigLayout", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NavigatorSmall)
        );
        public event RoutedEventHandler ConfigLayout
        {
            add { this.AddHandler(ConfigLayoutRoutedEvent, value); }
            remove { this.RemoveHandler(ConfigLayoutRoutedEvent, value); }
        }

        public static readonly RoutedEvent SelectLayoutRoutedEvent = EventManager.RegisterRoutedEvent
        (
        "SelectLayout", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NavigatorSmall)
        );
        public event RoutedEventHandler SelectLayout
        {
            add { this.AddHandler(SelectLayoutRoutedEvent, value); }
            remove { this.RemoveHandler(SelectLayoutRoutedEvent, value); }
        }

        public static readonly RoutedEvent ConfigTypographyRoutedEvent = EventManager.RegisterRoutedEvent
        (
        "ConfigTypography", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NavigatorSmall)
        );
        public event RoutedEventHandler ConfigTypography
        {
            add { this.AddHandler(ConfigTypographyRoutedEvent, value); }
            remove { this.RemoveHandler(ConfigTypographyRoutedEvent, value); }
        }

        public delegate void ProductPageCreatingEventHandler(object sender, NGUIDEventArgs e);
        public static readonly RoutedEvent ProductPageCreatingEvent = EventManager.RegisterRoutedEvent
        (
        "ProductPageCreating", RoutingStrategy.Bubble, typeof(ProductPageCreatingEventHandler), typeof(NavigatorSmall)
        );
        public event ProductPageCreatingEventHandler ProductPageCreating
        {
            add { this.AddHandler(ProductPageCreatingEvent, value); }
            remove { this.RemoveHandler(ProductPageCreatingEvent, value); }
        }

        /// <summary>
        /// Maps the remembered mode to exactly one of the three layout events; every enum value has
        /// a case, so each click raises one event.
        /// </summary>
        private void ButtonLayoutClicked()
        {
            switch (LayoutButtonMode)
            {
                case LayoutButtonModes.SelectLayout:
                    this.RaiseEvent(new RoutedEventArgs(SelectLayoutRoutedEvent, this));
                    break;
                case LayoutButtonModes.ConfigLayout:
                    this.RaiseEvent(new RoutedEventArgs(ConfigLayoutRoutedEvent, this));
                    break;
                case LayoutButtonModes.ConfigTypography:
                    this.RaiseEvent(new RoutedEventArgs(ConfigTypographyRoutedEvent, this));
                    break;
            }
        }

        #region Public dependency properties
        [CategoryAttribute("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        #endregion

        #region Dependency properties

        /// <summary>
        /// The callback refreshes the SSL icon whenever a new session is assigned, including a
        /// change back to null.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register
            (
                "Session",
                typeof(NGSession),
                typeof(NavigatorSmall),
                new UIPropertyMetadata(null,
                    (s, e) =>
                    {
                        ((NavigatorSmall)s).UpdateSSlIcon();
                    })
            );

        [CategoryAttribute("Common Properties")]
        public bool ShowFolders
        {
            get { return (bool)GetValue(ShowFoldersProperty); }
            set { SetValue(ShowFoldersProperty, value); }
        }

        /// <summary>
        /// Defaults to true; WPF does not run the callback for a default value, so the constructor
        /// syncs the toggle itself.
        /// </summary>
        public static readonly DependencyProperty ShowFoldersProperty = DependencyProperty.Register
            (
                "ShowFolders",
                typeof(bool),
                typeof(NavigatorSmall),
                new UIPropertyMetadata(true,
                    (s, e) =>
                    {
                        ((NavigatorSmall)s).UpdateShowFolders();
                    })
            );


        [CategoryAttribute("Common Properties")]
        public MainWindow.ViewModesToolbox ViewModeToolbox
        {
            get { return (MainWindow.ViewModesToolbox)GetValue(ViewModeToolboxProperty); }
            set { SetValue(ViewModeToolboxProperty, value); }
        }

        public static readonly DependencyProperty ViewModeToolboxProperty = DependencyProperty.Register
            (
                "ViewModeToolbox",
                typeof(MainWindow.ViewModesToolbox),
                typeof(NavigatorSmall),
                new UIPropertyMetadata(MainWindow.ViewModesToolbox.Closed)
            );

        [CategoryAttribute("Common Properties")]
        public MainWindow.ViewModesMain ViewModeMain
        {
            get { return (MainWindow.ViewModesMain)GetValue(ViewModeMainProperty); }
            set { SetValue(ViewModeMainProperty, value); }
        }

        /// <summary>
        /// Defaults to Preview; a change calls UpdateViewMode, where only the Organize value alters
        /// anything visible.
        /// </summary>
        public static readonly DependencyProperty ViewModeMainProperty = DependencyProperty.Register
            (
                "ViewModeMain",
                typeof(MainWindow.ViewModesMain),
                typeof(NavigatorSmall),
                new UIPropertyMetadata(MainWindow.ViewModesMain.Preview,
                (s, e) =>
                {
                    ((NavigatorSmall)s).UpdateViewMode();
                })

            );

        [CategoryAttribute("Common Properties")]
        public NGFolder SelectedFolder
        {
            get { return (NGFolder)GetValue(SelectedFolderProperty); }
            set { SetValue(SelectedFolderProperty, value); }
        }

        public static readonly DependencyProperty SelectedFolderProperty = DependencyProperty.Register
            (
                "SelectedFolder",
                typeof(NGFolder),
                typeof(NavigatorSmall),
                new UIPropertyMetadata(null)
            );
        

        [CategoryAttribute("Common Properties")]
        public NGPluginPage SelectedPage
        {
            get { return (NGPluginPage)GetValue(SelectedPageProperty); }
            set { SetValue(SelectedPageProperty, value); }
        }

        public static readonly DependencyProperty SelectedPageProperty = DependencyProperty.Register
            (
                "SelectedPage",
                typeof(NGPluginPage),
                typeof(NavigatorSmall),
                new UIPropertyMetadata(null)
            );
        #endregion

        private void UpdateSSlIcon()
        {
            if (this.Session != null)
            {   
                if (this.Session.ServerURL.ToLower().StartsWith("https://"))
                {
                    this.imageSSL.Visibility = Visibility.Visible;
                }
                else
                {
                    this.imageSSL.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                this.imageSSL.Visibility = Visibility.Collapsed;
            }
        }
       
        /// <summary>
        /// One timer per control, shared by every call to ShowSelectDesignPopup.
        /// </summary>
        DispatcherTimer closePopupTimer = new DispatcherTimer();
        

        #region Constructor and cleanup

        public NavigatorSmall()
        {
            this.InitializeComponent();
            
            // Property-changed callbacks do not fire for default values, so both parts are set
            // once here: the toggle to ShowFolders' default of true and the layout button to the
            // SelectLayout look.
            this.UpdateShowFolders();
            this.UpdateLayoutButtonMode();
        }
        
        private enum LayoutButtonModes
        {
            SelectLayout,
            ConfigTypography,
            ConfigLayout
        }

        /// <summary>
        /// Backing field; assign through LayoutButtonMode so the button image and tooltip update
        /// along with it.
        /// </summary>
        private LayoutButtonModes layoutButtonMode = LayoutButtonModes.SelectLayout;

        private LayoutButtonModes LayoutButtonMode
        {
            get { return this.layoutButtonMode; }
            set { this.layoutButtonMode = value; UpdateLayoutButtonMode(); }
        }

        /// <summary>
        /// Copies the image and tooltip text from the popup button matching the mode onto the main
        /// layout button, so it shows the last chosen action; the null check skips the copy when no
        /// case matched.
        /// </summary>
        private void UpdateLayoutButtonMode()
        {
            ImageButton buttonToCopyFrom = null;
            switch (this.LayoutButtonMode)
            {
                case LayoutButtonModes.SelectLayout:
                    buttonToCopyFrom = this.buttonSelectLayout;
                    break;
                case LayoutButtonModes.ConfigTypography:
                    buttonToCopyFrom = this.buttonConfigTypography;
                    break;
                case LayoutButtonModes.ConfigLayout:
                    buttonToCopyFrom = this.buttonConfigLayout;
                    break;
            }

            if (buttonToCopyFrom != null)
            {                
                this.imageLayout.Source = buttonToCopyFrom.ButtonImage;
                this.buttonLayout.ToolTip = buttonToCopyFrom.Content;
            }
        }

        #endregion

        #region handling of toggle button referring to folders display

        private void UpdateShowFolders()
        {
            this.toggleButtonFolders.IsChecked = this.ShowFolders;
        }        

        private void UpdateViewMode()
        {
            // Folders cannot be toggled while the main view is Organize; any other mode re-enables
            // the toggle.
            this.toggleButtonFolders.IsEnabled = !(this.ViewModeMain == MainWindow.ViewModesMain.Organize);
        }

        #endregion

        internal void AddProductPage()
        {
            this.breadCrumbsNavigation.AddProductPage();
        }

        internal void RemoveShopControls()
        {
            this.selectorViewMode.RemoveShopControls();
        }

        private void toggleButtonFolders_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; comparing with true maps the indeterminate null state
            // to false. Setting ShowFolders runs its callback, which writes the same value back to
            // the toggle.
            this.ShowFolders = this.toggleButtonFolders.IsChecked == true;            
        }

        private void SelectorViewMode_ViewModeChanged(object sender, ViewModeEventArgs e)
        {
            // Rewraps the selector's view mode under this control's routed event so ancestors see
            // it come from the navigator.
            this.RaiseEvent(new ViewModeEventArgs(ViewModeChangedRoutedEvent, e.ViewMode));
        }

        public void ShowSelectDesignPopup()
        {
            this.popupSelectDesign.IsOpen = true;

            // stop timer that closes popup
            this.closePopupTimer.Stop();


            // Stopping first and then starting resets the countdown, so a popup reopened after six
            // seconds stays open a full new ten seconds rather than the remaining four.
            this.closePopupTimer.Interval = new TimeSpan(0, 0, 10);
            this.closePopupTimer.Start();

            this.closePopupTimer.Tick += new EventHandler(closePopupTimer_Tick);
        }

        private void closePopupTimer_Tick(object sender, EventArgs e)
        {
            // Closes the popup and stops the timer so it fires once per opening, then detaches
            // this handler.
            this.popupSelectDesign.IsOpen = false;
            this.closePopupTimer.Stop();
            this.closePopupTimer.Tick -= new EventHandler(closePopupTimer_Tick);
        }

        public void NavigateToFolder(string folderUID)
        {
            this.breadCrumbsNavigation.NavigateToFolder(folderUID);
        }

        public void NavigateToPage( string pageUID )
        {
            // Loads the page together with its ancestor chain through the session's queue; only on
            // success are the breadcrumbs pointed at the result's last folder-or-topic UID and
            // last page UID. No error callback is passed.
            this.Session.PageController.QueueLoadAncestorsAndItem( pageUID, 
                (result) => {
                    this.breadCrumbsNavigation.NavigateToPage( result.GetLastFolderOrTopicUID(), result.GetLastPageUID());
                }, null);

        }


        public void AddFolder()
        {
            this.breadCrumbsNavigation.AddFolder();
        }

        public void AddPage()
        {
            this.breadCrumbsNavigation.AddPage();
        }

        private void breadCrumbsNavigation_PageClicked(object sender, NGUIDEventArgs e)
        {
            this.RaiseEvent( new NGUIDEventArgs( PageClickedRoutedEvent, e.ObjectUID ) );
        }

        private void breadCrumbsNavigation_FolderClicked(object sender, NGUIDEventArgs e)
        {
            RaiseEvent( new NGUIDEventArgs( FolderClickedRoutedEvent, e.ObjectUID ) );
        }

        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            // The add button creates a folder, the same as AddFolder.
            this.breadCrumbsNavigation.AddFolder();
        }

        private void buttonLayoutPopup_Click(object sender, RoutedEventArgs e)
        {
            // Closes the split button's dropdown first, then records which popup entry was
            // clicked; the setter refreshes the main button's look before the matching event is
            // raised.
            this.buttonLayout.IsOpen = false;

            if (sender == this.buttonSelectLayout)
                this.LayoutButtonMode = LayoutButtonModes.SelectLayout;
            if (sender == this.buttonConfigTypography)
                this.LayoutButtonMode = LayoutButtonModes.ConfigTypography;
            if (sender == this.buttonConfigLayout)
                this.LayoutButtonMode = LayoutButtonModes.ConfigLayout;

            this.ButtonLayoutClicked();
        }

        private void buttonLayout_Click(object sender, RoutedEventArgs e)
        {
            this.ButtonLayoutClicked();
        }

        /// <summary>
        /// The popup closes as soon as the mouse enters it.
        /// </summary>
        private void popupSelectDesign_MouseEnter(object sender, MouseEventArgs e)
        {
            this.popupSelectDesign.IsOpen = false;
        }

        private void BreadCrumbsNavigation_ProductPageCreating(object sender, NGUIDEventArgs e)
        {
            // Same pattern as in NavigatorBig with a different default UID: handlers run
            // synchronously inside RaiseEvent and may replace it, and the result is copied back to
            // the breadcrumbs' arguments.
            NGUIDEventArgs ne = new NGUIDEventArgs(ProductPageCreatingEvent, "w0000000000000000000000000000013");
            this.RaiseEvent(ne);
            e.ObjectUID = ne.ObjectUID;
        }

    }
    
}
