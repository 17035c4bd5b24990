/*
 * Code-behind for the main editing window, coordinating two navigators (navigatorSmall,
 * navigatorBig), a web preview, a page editor and a tool box area, all driven by one NGSession.
 * The main view mode switches between Preview, Edit and Organize. Each switch records the folder
 * pane and tool box settings of the mode being left and restores those of the mode entered, and
 * entering Preview first queues a save-all. Navigation methods queue asynchronous loads through
 * the session's controllers, and their callbacks set CurrentTopic and CurrentPage, sync both
 * navigators and refresh the visible pane through UpdatePage. The session constructor strips
 * shop-only controls for non-shop sessions and hooks the save-all and trash events. Window_Loaded
 * applies the initial layout and reads preferences from the registry; closing queues a save, then
 * PerformShutdown logs out and writes the preferences back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Shell;
using ZalvaRo.UI;
using ZalvaRo;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System.IO;
using System.Collections.Concurrent;
using System.Linq;

namespace TalnoLin
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Star weights for the folder and content columns. SetShowFolders captures them when the
        /// folder pane closes and reapplies them when it reopens; the start values give a 260:1200
        /// split.
        /// </summary>
        double previousWidthFolders = 260;
        double previousWidthContent = 1200;
        /// <summary>
        /// Star weights for the editor and tool box rows, kept by SetViewModeToolBox in the same
        /// way as the column widths; they start at an 800:300 split.
        /// </summary>
        double previousHeightEditor = 800;
        double previousHeightToolbox = 300;

        /// <summary>
        /// Per-mode memory of ShowFolders and ViewModeToolbox. The ViewModeMain setter stores the
        /// values of the mode being left, and SetViewModeMainEdit, SetViewModeMainPreview and
        /// SetViewModeMainOrganize restore them. Edit starts with folders shown and Pictures open;
        /// Preview starts with folders hidden and the tool box closed. Organize keeps only a tool
        /// box value because SetViewModeMainOrganize leaves ShowFolders untouched.
        /// </summary>
        bool previousShowFoldersEdit = true;
        ViewModesToolbox previousVideModeToolboxEdit = ViewModesToolbox.Pictures;
        bool previousShowFoldersPreview = false;
        ViewModesToolbox previousVideModeToolboxPreview = ViewModesToolbox.Closed;
        ViewModesToolbox previousVideModeToolboxOrganize = ViewModesToolbox.Closed;

        /// <summary>
        /// The \ref DependencyProperty for the \ref DisplayMode property.
        /// </summary>
        public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register("DisplayMode", typeof(WebPreview.DisplayModes), typeof(MainWindow), new UIPropertyMetadata(WebPreview.DisplayModes.Desktop,
            new PropertyChangedCallback
            (
                delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
                {
                    ((MainWindow)s).UpdateDisplayMode();
                }
            )
        ));

        /// <summary>
        /// Determines the currently assigned window size.
        /// </summary>
        [Category("Common Properties")]
        public WebPreview.DisplayModes DisplayMode
        {
            get
            {
                return (WebPreview.DisplayModes)GetValue(DisplayModeProperty);
            }
            set
            {
                SetValue(DisplayModeProperty, value);
            }
        }

        private void UpdateDisplayMode()
        {
            // Each item under menuViewWidth carries a mode name as a string CommandParameter. The
            // name is parsed with Desktop passed as the fallback value, and only the item whose
            // parsed mode equals DisplayMode is checked. The DependencyProperty callback runs this
            // on every change.
            foreach (MenuItem item in menuViewWidth.Items)
            {
                item.IsChecked = NG.StringToEnum((string)item.CommandParameter, WebPreview.DisplayModes.Desktop) == DisplayMode;
            }
        }

        /// <summary>
        /// The \ref DependencyProperty for the \ref DisplayZoom property.
        /// </summary>
        public static readonly DependencyProperty DisplayZoomProperty = DependencyProperty.Register("DisplayZoom", typeof(int), typeof(MainWindow), new UIPropertyMetadata(100,
            new PropertyChangedCallback
            (
                delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
                {
                    ((MainWindow)s).UpdateDisplayZoom();
                }
            )
        ));

        /// <summary>
        /// Determines the zoom of the preview in percent.
        /// </summary>
        public int DisplayZoom
        {
            get
            {
                return (int)GetValue(DisplayZoomProperty);
            }
            set
            {
                SetValue(DisplayZoomProperty, value);
            }
        }

        private void UpdateDisplayZoom()
        {
            // The CommandParameter is cast straight to int, so every zoom menu item must carry a
            // boxed int. A string parameter such as "100" would throw InvalidCastException here.
            foreach (MenuItem item in menuViewZoom.Items)
            {
                item.IsChecked = (int)item.CommandParameter == DisplayZoom;
            }
        }

        /// <summary>
        /// The \ref DependencyProperty for the \ref Session property.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(MainWindow), new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the current session.
        /// </summary>
        [Category("Common Properties")]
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

        void HandleException(Exception ex)
        {
            NGUI.HandleException(ex, this);
        }

        /// <summary>
        /// The exception is shown first, so the user learns the edits were not saved. A failed save
        /// on exit still goes on to logout and shutdown, so the user is not left stuck in a window
        /// that cannot close.
        /// </summary>
        void HandleExceptionOnShutdown(Exception ex)
        {
            // This is the error callback of the QueueSaveAll call in Window_Closing. The window
            // has already cancelled its own close there, so PerformShutdown is the only way the
            // application still ends after a failed save.
            HandleException(ex);
            PerformShutdown();
        }

        /// <summary>
        /// The \ref DependencyProperty for the \ref ShowFolders property.
        /// </summary>
        public static readonly DependencyProperty ShowFoldersProperty = DependencyProperty.Register("ShowFolders", typeof(bool), typeof(MainWindow), new UIPropertyMetadata(false,
            new PropertyChangedCallback
            (
                delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
                {
                    ((MainWindow)s).SetShowFolders((bool)e.NewValue, (bool)e.OldValue);
                }
            )
        ));

        /// <summary>
        /// Gets or sets whether the folder navigator is shown.
        /// </summary>
        [Category("Common Properties")]
        public bool ShowFolders
        {
            get
            {
                return (bool)GetValue(ShowFoldersProperty);
            }
            set
            {
                SetValue(ShowFoldersProperty, value);
            }
        }

        /// <summary>
        /// Possible view modes for the tool box area.
        /// </summary>
        public enum ViewModesToolbox
        {
            /// <summary>
            /// Closed.
            /// </summary>
            Closed,

            /// <summary>
            /// Picture manager.
            /// </summary>
            Pictures,

            /// <summary>
            /// Download manager.
            /// </summary>
            Downloads,

            /// <summary>
            /// Product manager.
            /// </summary>
            Products,

            /// <summary>
            /// Restore deleted object.
            /// </summary>
            Trash
        }

        /// <summary>
        /// The \ref DependencyProperty for the \ref ViewModeToolbox property.
        /// </summary>
        public static readonly DependencyProperty ViewModeToolBoxProperty = DependencyProperty.Register("ViewModeToolbox", typeof(ViewModesToolbox), typeof(MainWindow), new UIPropertyMetadata(ViewModesToolbox.Closed,
            new PropertyChangedCallback
            (
                delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
                {
                    ((MainWindow)s).SetViewModeToolBox((ViewModesToolbox)e.NewValue, (ViewModesToolbox)e.OldValue);
                }
            )
        ));

        /// <summary>
        /// Gets or sets the view mode for the tool box area.
        /// </summary>
        [Category("Common Properties")]
        public ViewModesToolbox ViewModeToolbox
        {
            get
            {
                return (ViewModesToolbox)GetValue(ViewModeToolBoxProperty);
            }
            set
            {
                SetValue(ViewModeToolBoxProperty, value);
            }
        }

        /// <summary>
        /// Possible view modes for the main area.
        /// </summary>
        public enum ViewModesMain
        {
            /// <summary>
            /// Show the web preview pane.
            /// </summary>
            Preview,
           
            /// <summary>
            /// Show the edit paragraph pane.
            /// </summary>
            Edit,

            /// <summary>
            /// Show the organize pane.
            /// </summary>
            Organize
        }

        /// <summary>
        /// A plain field rather than a DependencyProperty. Changes reach bindings through
        /// INotifyPropertyChanged, raised in AssertViewModeMain.
        /// </summary>
        private ViewModesMain viewModeMain = ViewModesMain.Preview;

        /// <summary>
        /// Gets or sets the view mode for the main area.
        /// </summary>
        [Category("Common Properties")]
        public ViewModesMain ViewModeMain
        {
            get
            {
                return viewModeMain;
            }
            set
            {
                // Assigning the current mode again does nothing. Re-selecting Preview therefore
                // queues no extra save-all, and re-selecting Edit does not reload the editor.
                if (value != ViewModeMain)
                {
                    // The switch reads the field before it changes, so it stores the layout of the
                    // mode being left. In Organize only the tool box value is kept.
                    switch (viewModeMain)
                    {
                        case ViewModesMain.Edit:
                            previousShowFoldersEdit = ShowFolders;
                            previousVideModeToolboxEdit = ViewModeToolbox;
                            break;

                        case ViewModesMain.Preview:
                            previousShowFoldersPreview = ShowFolders;
                            previousVideModeToolboxPreview = ViewModeToolbox;
                            break;

                        case ViewModesMain.Organize:
                            previousVideModeToolboxOrganize = ViewModeToolbox;
                            break;
                    }

                    // The field must change before SetViewModeMain runs, because that method
                    // switches on ViewModeMain; otherwise it would re-apply the old mode.
                    AssertViewModeMain(value);

                    SetViewModeMain();
                }
            }
        }

        /// <summary>
        /// Gets or sets the folder or topic currently shown.
        /// </summary>
        public NGFolder CurrentTopic
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the page currently shown.
        /// </summary>
        public NGPluginPage CurrentPage
        {
            get;
            set;
        }

        private void SetViewModeMain()
        {
            // Dispatches on the mode that is now current.
            switch (ViewModeMain)
            {
                case ViewModesMain.Preview:

                    // Preview waits for QueueSaveAll, which through Session_QueueSaveAllHandle
                    // saves navigatorBig and then pageEditor. The preview therefore renders
                    // content that has already been saved. The layout switch and the page refresh
                    // both run in the success callback.
                    Session.QueueSaveAll(delegate() {
                        SetViewModeMainPreview();
                        UpdatePage();
                    }, (ex) => { HandleException(ex); });
                    break;

                case ViewModesMain.Edit:

                    // Edit needs no prior save and is applied at once. UpdatePage then makes the
                    // editor load CurrentPage.
                    SetViewModeMainEdit();
                    UpdatePage();
                    break;

                case ViewModesMain.Organize:
                    // Organize calls no UpdatePage because neither the preview nor the editor is
                    // visible, and UpdatePage has no Organize branch anyway.
                    SetViewModeMainOrganize();
                    break;
            }
        }

        private void SetViewModeMainOrganize()
        {
            // Hides the edit grid and shows treeViewNavigation in its place. ShowFolders is left
            // as it was, and the tool box takes the value remembered for Organize. All
            // preview-only menu entries are collapsed.
            AssertViewModeMain(ViewModesMain.Organize);
            ViewModeToolbox = previousVideModeToolboxOrganize;
            gridEdit.Visibility = Visibility.Collapsed;
            treeViewNavigation.Visibility = Visibility.Visible;
            webPreview.Visibility = Visibility.Collapsed;
            pageEditor.Visibility = Visibility.Collapsed;

            menuViewOrganize.IsChecked = true;

            menuViewPreview.IsChecked = false;
            // In Organize the gesture text "F3" is shown on the Preview item and cleared from the
            // Edit item.
            menuViewPreview.InputGestureText = "F3";
            menuViewEdit.IsChecked = false;
            menuViewEdit.InputGestureText = null;
            menuViewView.Visibility = Visibility.Collapsed;
            menuViewWidth.Visibility = Visibility.Collapsed;
            menuViewZoom.Visibility = Visibility.Collapsed;
            menuViewReloadPreview.Visibility = Visibility.Collapsed;
            menuViewResetPreview.Visibility = Visibility.Collapsed;
            separatorPreview.Visibility = Visibility.Collapsed;
        }

        private void SetViewModeMainEdit()
        {
            // These assignments go through the DependencyProperties, so SetShowFolders and
            // SetViewModeToolBox run and capture the sizes of any pane that is currently open
            // before the restored settings replace it. The callbacks fire only when a value
            // actually changes.
            ShowFolders = previousShowFoldersEdit;
            ViewModeToolbox = previousVideModeToolboxEdit;
            // Callers such as EditParagraph and AddParagraph invoke this method directly, without
            // the setter. AssertViewModeMain is what keeps ViewModeMain and its change
            // notification correct on that path.
            AssertViewModeMain(ViewModesMain.Edit);
            // gridEdit is visible in both Edit and Preview; the web preview and the page editor
            // swap inside it.
            gridEdit.Visibility = Visibility.Visible;
            treeViewNavigation.Visibility = Visibility.Collapsed;
            webPreview.Visibility = Visibility.Collapsed;
            pageEditor.Visibility = Visibility.Visible;
            // Moves keyboard focus into the editor so typing goes there at once after the switch.
            pageEditor.Focus();

            menuViewOrganize.IsChecked = false;

            menuViewPreview.IsChecked = false;
            // In Edit the gesture text "F3" is placed on the Preview item, the mode that
            // CommandBindingViewMainToggle switches to from Edit.
            menuViewPreview.InputGestureText = "F3";
            menuViewEdit.IsChecked = true;
            menuViewEdit.InputGestureText = null;
            menuViewView.Visibility = Visibility.Collapsed;
            menuViewWidth.Visibility = Visibility.Collapsed;
            menuViewZoom.Visibility = Visibility.Collapsed;
            menuViewReloadPreview.Visibility = Visibility.Collapsed;
            menuViewResetPreview.Visibility = Visibility.Collapsed;
            separatorPreview.Visibility = Visibility.Collapsed;
        }

        private void SetViewModeMainPreview()
        {
            ShowFolders = previousShowFoldersPreview;
            ViewModeToolbox = previousVideModeToolboxPreview;
            AssertViewModeMain(ViewModesMain.Preview);
            gridEdit.Visibility = Visibility.Visible;
            treeViewNavigation.Visibility = Visibility.Collapsed;
            // Only Preview shows webPreview. SetFocus is called on it so keyboard input goes to
            // the rendered page.
            webPreview.Visibility = Visibility.Visible;
            pageEditor.Visibility = Visibility.Collapsed;
            webPreview.SetFocus();

            menuViewOrganize.IsChecked = false;

            menuViewPreview.IsChecked = true;
            menuViewPreview.InputGestureText = null;
            menuViewEdit.IsChecked = false;
            // Mirror of the Edit case: the "F3" gesture text moves to the Edit item, the mode the
            // toggle command switches to from Preview.
            menuViewEdit.InputGestureText = "F3";
            // The view, width, zoom, reload and reset menu entries and their separator appear only
            // in Preview; the other two modes collapse them.
            menuViewView.Visibility = Visibility.Visible;
            menuViewWidth.Visibility = Visibility.Visible;
            menuViewZoom.Visibility = Visibility.Visible;
            menuViewReloadPreview.Visibility = Visibility.Visible;
            menuViewResetPreview.Visibility = Visibility.Visible;
            separatorPreview.Visibility = Visibility.Visible;
        }

        private void AssertViewModeMain(ViewModesMain modeToAssert)
        {
            // Sets the field and raises PropertyChanged("ViewModeMain") only when the value
            // differs. Repeated calls from the setter and from the SetViewModeMain* methods
            // therefore notify at most once per real change.
            if (viewModeMain != modeToAssert)
            {
                viewModeMain = modeToAssert;
                OnPropertyChanged("ViewModeMain");
            }
        }

        /// <summary>
        /// Called from the ViewModeToolbox DependencyProperty callback with the new and old values.
        /// Row heights are star weights.
        /// </summary>
        private void SetViewModeToolBox(ViewModesToolbox newViewMode, ViewModesToolbox oldViewMode)
        {
            // Sizes are captured only when the old mode had the tool box open. A closed layout is
            // 1*:0*, and storing that would lose the split. Example: with the editor at 800* and
            // the tool box at 300*, closing the tool box and reopening Pictures restores
            // 800*:300*.
            if (oldViewMode != ViewModesToolbox.Closed)
            {
                previousHeightEditor = rowEdit.Height.Value;
                previousHeightToolbox = rowToolbox.Height.Value;
            }

            switch (newViewMode)
            {
                case ViewModesToolbox.Closed:
                    menuToolBoxPictures.IsChecked = false;
                    menuToolBoxDownloads.IsChecked = false;
                    // menuToolBoxProducts and toolBoxProducts are checked for null because the
                    // session constructor removes and nulls them for non-shop sessions. The other
                    // tool box controls are never nulled by this class.
                    if (menuToolBoxProducts != null)
                    {
                        menuToolBoxProducts.IsChecked = false;
                    }
                    menuToolBoxTrash.IsChecked = false;
                    listBoxTrash.Visibility = Visibility.Collapsed;
                    toolBoxDownloads.Visibility = Visibility.Collapsed;
                    toolBoxPictures.Visibility = Visibility.Collapsed;
                    if (toolBoxProducts != null)
                    {
                        toolBoxProducts.Visibility = Visibility.Collapsed;
                    }
                    // The editor row takes the whole height at 1*, and the tool box row at 0* gets
                    // nothing. MinHeight is reset to 0 first, since a MinHeight of 150 left over
                    // from an open mode would keep the row 150 px tall.
                    rowEdit.Height = new GridLength(1, GridUnitType.Star);
                    rowToolbox.MinHeight = 0;
                    rowToolbox.Height = new GridLength(0, GridUnitType.Star);
                    break;
                case ViewModesToolbox.Trash:
                    menuToolBoxPictures.IsChecked = false;
                    menuToolBoxDownloads.IsChecked = false;
                    if (menuToolBoxProducts != null)
                    {
                        menuToolBoxProducts.IsChecked = false;
                    }
                    menuToolBoxTrash.IsChecked = true;
                    listBoxTrash.Visibility = Visibility.Visible;
                    toolBoxDownloads.Visibility = Visibility.Collapsed;
                    toolBoxPictures.Visibility = Visibility.Collapsed;
                    if (toolBoxProducts != null)
                    {
                        toolBoxProducts.Visibility = Visibility.Collapsed;
                    }
                    // Trash restores the stored weights but does not touch MinHeight, so the row
                    // keeps whatever minimum the previous mode set.
                    rowEdit.Height = new GridLength(previousHeightEditor, GridUnitType.Star);
                    rowToolbox.Height = new GridLength(previousHeightToolbox, GridUnitType.Star);
                    break;

                case ViewModesToolbox.Downloads:
                    menuToolBoxPictures.IsChecked = false;
                    menuToolBoxDownloads.IsChecked = true;
                    if (menuToolBoxProducts != null)
                    {
                        menuToolBoxProducts.IsChecked = false;
                    }
                    menuToolBoxTrash.IsChecked = false;
                    listBoxTrash.Visibility = Visibility.Collapsed;
                    toolBoxDownloads.Visibility = Visibility.Visible;
                    toolBoxPictures.Visibility = Visibility.Collapsed;
                    if (toolBoxProducts != null)
                    {
                        toolBoxProducts.Visibility = Visibility.Collapsed;
                    }
                    // Downloads lifts any MaxHeight limit and sets a 150 px minimum, so the tool
                    // box can grow freely but never shrinks below 150 px. Products does the same.
                    rowToolbox.MaxHeight = double.PositiveInfinity;
                    rowEdit.Height = new GridLength(previousHeightEditor, GridUnitType.Star);
                    rowToolbox.MinHeight = 150;
                    rowToolbox.Height = new GridLength(previousHeightToolbox, GridUnitType.Star);
                    break;

                case ViewModesToolbox.Pictures:
                    menuToolBoxPictures.IsChecked = true;
                    menuToolBoxDownloads.IsChecked = false;
                    if (menuToolBoxProducts != null)
                    {
                        menuToolBoxProducts.IsChecked = false;
                    }
                    menuToolBoxTrash.IsChecked = false;
                    listBoxTrash.Visibility = Visibility.Collapsed;
                    toolBoxDownloads.Visibility = Visibility.Collapsed;
                    toolBoxPictures.Visibility = Visibility.Visible;
                    if (toolBoxProducts != null)
                    {
                        toolBoxProducts.Visibility = Visibility.Collapsed;
                    }
                    // Pictures restores the stored weights and the 150 px minimum; MaxHeight is
                    // not changed here.
                    rowEdit.Height = new GridLength(previousHeightEditor, GridUnitType.Star);
                    rowToolbox.MinHeight = 150;
                    rowToolbox.Height = new GridLength(previousHeightToolbox, GridUnitType.Star);
                    break;

                case ViewModesToolbox.Products:
                    menuToolBoxPictures.IsChecked = false;
                    menuToolBoxDownloads.IsChecked = false;
                    if (menuToolBoxProducts != null)
                    {
                        menuToolBoxProducts.IsChecked = true;
                    }
                    menuToolBoxTrash.IsChecked = false;
                    listBoxTrash.Visibility = Visibility.Collapsed;
                    toolBoxDownloads.Visibility = Visibility.Collapsed;
                    toolBoxPictures.Visibility = Visibility.Collapsed;
                    if (toolBoxProducts != null)
                    {
                        toolBoxProducts.Visibility = Visibility.Visible;
                    }
                    rowToolbox.MaxHeight = double.PositiveInfinity;
                    rowEdit.Height = new GridLength(previousHeightEditor, GridUnitType.Star);
                    rowToolbox.MinHeight = 150;
                    rowToolbox.Height = new GridLength(previousHeightToolbox, GridUnitType.Star);
                    break;
            }
        }

        private void NavigateToPage(string objectUID, string query, string hash, Action success, NGQueuedTask.ErrorDelegate error)
        {
            // Loads the page together with its ancestors. CurrentTopic comes from the last folder
            // or topic UID in that chain, which may be a folder higher up than the page's direct
            // parent.
            Session.PageController.QueueLoadAncestorsAndItem(objectUID, delegate(NGPluginPageController.LoadAncestorsAndItemResult r)
            {
                CurrentTopic = Session.FolderController.GetFolder(r.GetLastFolderOrTopicUID());
                CurrentPage = r.Item;

                // The small navigator selects the page itself, while the big navigator shows the
                // page's parent folder.
                navigatorSmall.NavigateToPage(CurrentPage.ObjectUID);
                navigatorBig.NavigateToFolder(CurrentPage.ParentUID);
                // query and hash are forwarded to UpdatePage, which passes them on only in
                // Preview. Edit ignores them and Organize refreshes nothing.
                UpdatePage(query, hash);

                if (success != null)
                {
                    // success runs after the refresh has been started. Load failures go to error
                    // through the queue, so success and error never both run from this method.
                    success();
                }
            }, error);
        }

        private void NavigateToPage(string objectUID, Action success, NGQueuedTask.ErrorDelegate error)
        {
            // Overload without a query or an anchor; both are passed on as empty strings.
            NavigateToPage(objectUID, "", "", success, error);
        }

        /// <summary>
        /// Synchronous variant for a page object already in hand, such as one clicked in
        /// navigatorBig. The topic is taken from page.ParentUID without loading any ancestors.
        /// </summary>
        private void NavigateToPage(NGPluginPage page)
        {
            CurrentTopic = Session.FolderController.GetFolder(page.ParentUID);
            CurrentPage = page;

            navigatorSmall.NavigateToPage(CurrentPage.ObjectUID);
            navigatorBig.NavigateToFolder(CurrentPage.ParentUID);
            UpdatePage();
        }

        /// <summary>
        /// Edits a paragraph
        /// </summary>
        public void EditParagraph(string uid, Action success, NGQueuedTask.ErrorDelegate error)
        {
            // Forces the Edit layout by calling SetViewModeMainEdit directly instead of going
            // through the ViewModeMain setter. No save-all is queued, and the folder and tool box
            // settings of the mode being left are not recorded.
            Session.QueueLoadParagraphAndAncestors(uid, delegate(NGSession.QueueLoadParagraphAndAncestorsResult r)
            {
                SetViewModeMainEdit();

                CurrentTopic = r.Folder;
                CurrentPage = r.Page;

                navigatorBig.NavigateToFolder(r.Folder.ObjectUID);
                navigatorSmall.NavigateToPage(CurrentPage.ObjectUID);
                // The editor first loads the whole page, then scrolls to the paragraph. success
                // runs only after both steps. The inner paragraph navigation takes no error
                // callback.
                pageEditor.NavigateToPage(CurrentPage, delegate()
                {
                    pageEditor.NavigateToParagraph(uid, delegate()
                    {
                        if (success != null)
                        {
                            success();
                        }
                    });
                }, error);
            }, error);
        }

        /// <summary>
        /// Navigates to the paragraph
        /// </summary>
        public void NavigateToParagraph(string uid, Action success, NGQueuedTask.ErrorDelegate error)
        {
            // Leaves the main mode unchanged and updates both the preview and the editor, so
            // whichever of them is visible shows the paragraph.
            Session.QueueLoadParagraphAndAncestors(uid, delegate(NGSession.QueueLoadParagraphAndAncestorsResult r)
            {
                CurrentTopic = r.Folder;
                CurrentPage = r.Page;

                navigatorBig.NavigateToFolder(r.Folder.ObjectUID);
                navigatorSmall.NavigateToPage(CurrentPage.ObjectUID);
                // The anchor passed to the preview is built from the literal "ngpar" followed by
                // the paragraph's ObjectUID.
                webPreview.UpdatePreview(CurrentPage, "", "ngpar" + r.Paragraph.ObjectUID);
                pageEditor.NavigateToPage(CurrentPage, delegate()
                {
                    pageEditor.NavigateToParagraph(uid, delegate()
                    {
                        if (success != null)
                        {
                            success();
                        }
                    });
                }, error);
            }, error);
        }

        /// <summary>
        /// Edits download
        /// </summary>
        public void EditDownload(string uid, Action success, NGQueuedTask.ErrorDelegate error)
        {
            Session.DownloadController.QueueLoadAncestorsAndItem(uid, delegate(NGFileController<NGDownload>.LoadAncestorsAndItemResult r)
            {
                // The download and its ancestors are loaded first, and the edit dialog opens only
                // with the loaded item. success is called after WindowEditDownload.EditDownload
                // returns.
                WindowEditDownload.EditDownload(r.Item, Session, this);

                if (success != null)
                {
                    success();
                }
            }, error);
        }

        /// <summary>
        /// The paragraph stream is resolved first and the page lookup uses the computed pageUID.
        /// Edit mode is entered before the page is loaded so the editor is visible when the
        /// paragraph is added.
        /// </summary>
        private void AddParagraph(string uid, string paragraphType)
        {
            Session.ParagraphStreamController.QueueLoadAncestorsAndItem(uid, delegate(NGParagraphStreamController.LoadAncestorsAndItemResult r)
            {
                // The paragraph stream's ancestor chain yields the UID of its owning page. That
                // page UID drives the second load.
                string pageUID = r.GetLastPageUID();

                SetViewModeMainEdit();

                Session.PageController.QueueLoadAncestorsAndItem(pageUID, delegate(NGPluginPageController.LoadAncestorsAndItemResult rp)
                {
                    CurrentTopic = Session.FolderController.GetFolder(rp.GetLastFolderOrTopicUID());
                    CurrentPage = rp.Item;
                    navigatorSmall.NavigateToPage(CurrentPage.ObjectUID);
                    pageEditor.NavigateToPage(CurrentPage, delegate()
                    {
                        // The paragraph is added only once the editor has finished loading the
                        // page. Adding earlier would target the page that was shown before.
                        pageEditor.AddPararaph(uid, paragraphType);
                    }, HandleException);
                }, HandleException);
            }, HandleException);
        }

        private void NavigateToFolder(string uid, Action success, NGQueuedTask.ErrorDelegate error)
        {
            // The folder's ancestors are loaded before GetFolder is called. The loaded list itself
            // is not used here.
            Session.FolderController.QueueLoadAncestors(uid, delegate(List<NGObject> rf)
            {
                // CurrentTopic is set even if no usable page is found below. A folder without a
                // candidate page still changes the target of the folder properties command while
                // CurrentPage stays as it was.
                CurrentTopic = Session.FolderController.GetFolder(uid);

                NGTopic topic = CurrentTopic as NGTopic;

                Session.PageController.QueueLoadChildren(uid, delegate(NGItemList<NGPluginPage> r)
                {
                    NGPluginPage pageToNavigateTo = null;

                    // Only pages with an empty RevisionUID are considered. The first one is the
                    // fallback, and the topic's index page wins if it is found later. If the index
                    // page comes first, a later page does not replace it. A plain folder that is
                    // not an NGTopic has no index page, so its first candidate is kept.
                    foreach (NGPluginPage page in r.Items)
                    {
                        if (page.RevisionUID == string.Empty)
                        {
                            if (pageToNavigateTo == null)
                            {
                                pageToNavigateTo = page;
                            }
                            else if (topic != null && page.ObjectUID == topic.IndexUID)
                            {
                                pageToNavigateTo = page;
                            }
                        }
                    }

                    // Example: children [P1 (empty RevisionUID), R (RevisionUID set), IX (the
                    // topic's IndexUID)]. P1 is taken first, R is skipped, and IX replaces P1, so
                    // IX becomes CurrentPage. With no candidate at all, neither the navigators nor
                    // the visible page change.
                    if (pageToNavigateTo != null)
                    {
                        CurrentPage = pageToNavigateTo;

                        navigatorSmall.NavigateToFolder(uid);
                        navigatorBig.NavigateToFolder(uid);
                        UpdatePage();
                    }
                }, error, false, true);
            }, error);
        }
                
        private void UpdatePage(string query, string hash)
        {
            // Switches on the field. In Organize nothing is refreshed, and a page chosen there is
            // shown on the next switch, because SetViewModeMain calls UpdatePage for Preview and
            // Edit.
            switch (viewModeMain)
            {
                case ViewModesMain.Preview:
                    webPreview.UpdatePreview(CurrentPage, query, hash);
                    break;

                case ViewModesMain.Edit:
                    // The editor reloads CurrentPage with no success callback; load errors are
                    // shown through HandleException.
                    pageEditor.NavigateToPage(CurrentPage, null, HandleException);
                    break;
            }
        }

        private void UpdatePage()
        {
            UpdatePage("", "");
        }

        /// <summary>
        /// Called from the ShowFolders DependencyProperty callback, and once from Window_Loaded
        /// with both values false, which only applies the closed layout.
        /// </summary>
        private void SetShowFolders(bool newShowFolders, bool oldShowFolders)
        {
            // Column weights are captured only when closing or re-applying an open pane. The
            // closed layout is 0*:1*, and storing it would lose the user's split.
            if (oldShowFolders == true)
            {
                previousWidthFolders = columnNavigation.Width.Value;
                previousWidthContent = columnContent.Width.Value;
            }

            if (newShowFolders == true)
            {
                menuNavigatorFolders.IsChecked = true;
                navigatorBig.Visibility = Visibility.Visible;
                // The stored weights restore the split, and MinWidth 256 keeps the navigator
                // column from being dragged narrower than 256 px.
                columnNavigation.Width = new GridLength(previousWidthFolders, GridUnitType.Star);
                columnNavigation.MinWidth = 256;
                columnContent.Width = new GridLength(previousWidthContent, GridUnitType.Star);
            }
            else
            {
                menuNavigatorFolders.IsChecked = false;
                navigatorBig.Visibility = Visibility.Collapsed;
                // MinWidth is cleared before the width goes to 0*; otherwise a collapsed column
                // would still take 256 px.
                columnNavigation.MinWidth = 0;
                columnNavigation.Width = new GridLength(0, GridUnitType.Star);
                columnContent.Width = new GridLength(1, GridUnitType.Star);
            }
        }

        private void PerformShutdown()
        {
            // Logout comes first, and the preferences are written only in its success callback.
            // All values are stored as 1 or 0, which matches the == 1 checks in Window_Loaded.
            NGSessionController.BeginLogout(Session, delegate {
                NGRegistry.SetValueInt("", "BrowserZoom", DisplayZoom);
                NGRegistry.SetValueInt("", "SpellCheck", HTMLEditor.GlobalSpellCheck ? 1 : 0);
                NGRegistry.SetValueInt("", "ShowPluginCaptions", NGUserPreferences.Instance.ShowPluginCaptions ? 1 : 0);
                NGRegistry.SetValueInt("", "ResizeLargeImages", WindowImportPictures.ResizeLargeImages ? 1 : 0);
                NGRegistry.SetValueInt("", "SetCaptionOnImport", WindowImportPictures.SetCaptionOnImport ? 1 : 0);
                NGRegistry.SetValueInt("", "SetAltTagOnImport", WindowImportPictures.SetAltTagOnImport ? 1 : 0);
                NGRegistry.SetValueInt("", "ShutdownWhenFinishedOptimize", WindowOptimize.ShutdownWhenFinishedOptimize ? 1 : 0);
                // Close() here runs Window_Closing again. Application.Current.Shutdown() then ends
                // the application.
                Close();
                Application.Current.Shutdown();
            }, delegate(Exception ex) {
                // A failed logout still shuts down. NGRestNotFoundException is passed over
                // silently, and other errors are shown first. In both cases the registry
                // preferences are not written.
                if (!(ex is NGRestNotFoundException))
                {
                    HandleException(ex);
                }

                Application.Current.Shutdown();
            });
        }

        private void EditSiteProperties()
        {
            // Like the other configuration actions, this runs only through RequireAdmin, which
            // reloads the users and checks group membership asynchronously.
            RequireAdmin(delegate()
            {
                WindowEditSite.Edit(Session, this);
            });
        }

        private void EditShopProperties()
        {
            RequireAdmin(delegate()
            {
                if (WindowEditShop.Edit(Session, this))
                {
                    // The preview is reloaded only when the dialog returns true and the preview is
                    // visible. In Edit mode the new settings appear with the next UpdatePage when
                    // the user switches to Preview.
                    if (ViewModeMain == ViewModesMain.Preview)
                    {
                        webPreview.Reload();
                    }
                }
            });
        }

        private void About()
        {
            WindowAbout.ShowAbout(Session, this);
        }

        private void DeleteParagraph(string uid, NGQueuedTask.ErrorDelegate error)
        {
            // The paragraph goes to the trash with the localized "langParagraph" caption. The
            // preview reloads whenever Delete returns true, whatever the main mode. The error
            // parameter is not used.
            if (WindowTrash.Delete(Session, uid, WindowTrash.DeleteModes.Trash, (string)FindResource("langParagraph"), this))
            {
                webPreview.Reload();
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public MainWindow()
        {
            // Creates all the named XAML elements used throughout the class. The session
            // constructor runs this first through : this().
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the window with the session.
        /// </summary>
        /// <param name="session">The session.</param>
        public MainWindow(NGSession session)
            : this()
        {
            // For a non-shop session each shop-only element is removed from its parent collection
            // and its field set to null. The matching command and key bindings are removed too, so
            // neither menus nor shortcuts can invoke shop commands.
            if (!session.IsShop)
            {
                // The products toggle button lives inside the toolBox control, so it is removed
                // from toolBox's own panel and nulled there.
                toolBox.stackPanelMain.Children.Remove(toolBox.toggleButtonProducts);
                toolBox.toggleButtonProducts = null;
                gridToolbox.Children.Remove(toolBoxProducts);
                toolBoxProducts = null;
                menuFile.Items.Remove(menuShopProperties);
                menuShopProperties = null;
                CommandBindings.Remove(commandBindingShopProperties);
                commandBindingShopProperties = null;
                menuFile.Items.Remove(menuShopMailProperties);
                menuShopMailProperties = null;
                CommandBindings.Remove(commandBindingShopMailProperties);
                commandBindingShopMailProperties = null;

                menuFile.Items.Remove(menuShopPDFProperties);
                menuShopPDFProperties = null;
                CommandBindings.Remove(commandBindingShopPDFProperties);
                commandBindingShopPDFProperties = null;

                menuFile.Items.Remove(menuShopWizard);
                menuShopWizard = null;
                CommandBindings.Remove(commandBindingShopWizard);
                commandBindingShopWizard = null;

                menuFile.Items.Remove(menuOrders);
                menuOrders = null;
                menuFile.Items.Remove(separatorOrders);
                separatorOrders = null;

                menuFile.Items.Remove(menuImportProducts);
                menuImportProducts = null;
                menuFile.Items.Remove(menuExportProducts);
                menuExportProducts = null;

                menuView.Items.Remove(menuToolBoxProducts);
                menuToolBoxProducts = null;

                menuHelp.Items.Remove(menuHelpManualShop);
                menuHelpManualShop = null;

                CommandBindings.Remove(commandBindingShowOrders);
                commandBindingShowOrders = null;

                InputBindings.Remove(keyBindingOrders);
                keyBindingOrders = null;

                CommandBindings.Remove(commandBindingToolboxProducts);
                commandBindingToolboxProducts = null;

                InputBindings.Remove(keyBindingViewToolBoxProducts);
                keyBindingViewToolBoxProducts = null;

                CommandBindings.Remove(commandBindingEditOrSelectProduct);
                commandBindingEditOrSelectProduct = null;

                InputBindings.Remove(keyBindingEditOrSelectProduct);
                keyBindingEditOrSelectProduct = null;

                menuPage.Items.Remove(menuEditOrSelectProduct);
                menuEditOrSelectProduct = null;

                menuPage.Items.Remove(menuPageAddProductPage);
                menuPageAddProductPage = null;
                CommandBindings.Remove(commandBindingAddProductPage);
                commandBindingAddProductPage = null;

                InputBindings.Remove(keyBindingAddProductPage);
                keyBindingAddProductPage = null;

                menuPage.Items.Remove(separatorEditOrSelectProduct);
                separatorEditOrSelectProduct = null;

                // The small navigator removes its own shop controls.
                navigatorSmall.RemoveShopControls();

                CommandBindings.Remove(commandBindingImportProducts);
                commandBindingImportProducts = null;
                CommandBindings.Remove(commandBindingExportProducts);
                commandBindingExportProducts = null;
            }

            // The PDF bills entry is also removed in shop sessions when the "NGPluginShopPDFBills"
            // permission value is 0 or less. The null check skips it when the non-shop branch has
            // already removed it.
            if (menuShopPDFProperties != null && session.GetAppPermission("NGPluginShopPDFBills") <= 0)
            {
                menuFile.Items.Remove(menuShopPDFProperties);
                menuShopPDFProperties = null;
                CommandBindings.Remove(commandBindingShopPDFProperties);
                commandBindingShopPDFProperties = null;
            }

            navigatorBig.ShopMode = session.IsShop;

            // Session is assigned after the shop pruning. The save-all hook makes every
            // QueueSaveAll on the session include this window's navigator and editor.
            Session = session;
            Session.QueueSaveAllHandle += new NGSession.QueueSaveDelegate(Session_QueueSaveAllHandle);
            Session.TrashController.ObjectRemoved += new NGTrashController.ObjectChangeEvent(TrashController_ObjectRemoved);
        }

        /// <summary>
        /// When the page currently shown is moved to the trash, matching both object and revision,
        /// the view jumps to a fixed page instead of showing a deleted one. With no current page
        /// there is nothing to leave.
        /// </summary>
        private void TrashController_ObjectRemoved(NGObjectNamed objectChanged)
        {
            // The as cast yields null for anything that is not an NGPluginPage, so removed folders
            // or paragraphs never trigger a jump.
            NGPluginPage page = objectChanged as NGPluginPage;
            if (page != null && CurrentPage != null && page.ObjectUID == CurrentPage.ObjectUID && page.RevisionUID == CurrentPage.RevisionUID)
            {
                // NGUI.HandleException is passed directly because no window-specific handling is
                // needed here.
                NavigateToPage("w0000000000000000000000000000014", null, NGUI.HandleException);
            }
        }

        private void Session_QueueSaveAllHandle(Action success, NGQueuedTask.ErrorDelegate error)
        {
            // Saves in a fixed order: navigatorBig first, then pageEditor, then the session's own
            // success. A failure in navigatorBig skips the editor save and goes straight to error.
            navigatorBig.QueueSave(delegate()
            {
                pageEditor.QueueSave(success, error);
            }, error);
        }

        private void CommandBindingViewToolBoxPictures_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Executing the command for the mode already open closes the tool box; otherwise it
            // switches to that mode. Switching straight from one open mode to another still
            // captures the row sizes, since the old mode is not Closed. The Downloads, Products
            // and Trash commands below work the same way.
            ViewModeToolbox = ViewModeToolbox == ViewModesToolbox.Pictures ? ViewModesToolbox.Closed : ViewModesToolbox.Pictures;
        }

        private void CommandBindingViewToolBoxDownloads_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModeToolbox = ViewModeToolbox == ViewModesToolbox.Downloads ? ViewModesToolbox.Closed : ViewModesToolbox.Downloads;
        }
        
        private void CommandBindingViewToolBoxProducts_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModeToolbox = ViewModeToolbox == ViewModesToolbox.Products ? ViewModesToolbox.Closed : ViewModesToolbox.Products;
        }        

        private void CommandBindingViewToolBoxTrash_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModeToolbox = ViewModeToolbox == ViewModesToolbox.Trash ? ViewModesToolbox.Closed : ViewModesToolbox.Trash;
        }

        private void CommandBindingShowFolders_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Flipping the DependencyProperty runs SetShowFolders with both the new and old
            // values.
            ShowFolders = !ShowFolders;
        }

        private void CommandBindingAddFolder_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            navigatorSmall.AddFolder();
        }

        private void CommandBindingAddPage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            navigatorSmall.AddPage();
        }

        private void CommandBindingAddProductPage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            navigatorSmall.AddProductPage();
        }

        private void CommandBindingExit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Exit goes through Close so that it takes the same save-then-logout path in
            // Window_Closing as closing from the title bar.
            Close();
        }

        private void CommandBindingViewMainEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModeMain = ViewModesMain.Edit;
        }

        private void CommandBindingViewMainOrganize_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModeMain = ViewModesMain.Organize;
        }

        private void CommandBindingViewMainPreview_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModeMain = ViewModesMain.Preview;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Without a Session, or with SessionUID equal to string.Empty, the close goes through
            // unchanged.
            if (Session != null)
            {
                if (Session.SessionUID != string.Empty)
                {
                    // Items still waiting in the secondary queue are reported first. Choosing
                    // Cancel keeps the window open and queues no save.
                    if (Session.SecondaryQueue.ItemsInQueue > 0)
                    {
                        if (MessageBox.Show((string)FindResource("pendingUploads"), (string)Resources["titleMessageBox"], MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }

                    Session.QueueSaveAll(delegate()
                    {
                        PerformShutdown();
                    }, (ex) => { HandleExceptionOnShutdown(ex); });

                    // The first close is always cancelled once the save is queued. The window
                    // actually closes later from PerformShutdown, after the save succeeds, or from
                    // HandleExceptionOnShutdown after it fails.
                    e.Cancel = true;
                }
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The initial layout is applied by calling the handlers directly. The
            // DependencyProperty defaults are already false and Closed, so assigning them would
            // not fire the change callbacks.
            SetShowFolders(false, false);
            SetViewModeToolBox(ViewModesToolbox.Closed, ViewModesToolbox.Closed);
            // ViewModeMain starts as Preview, so this queues a save-all and then shows the preview
            // layout.
            SetViewModeMain();

            treeViewNavigation.RootUID = "w0000000000000000000000000000004";

            NavigateToFolder("w0000000000000000000000000000013", null, NGUI.HandleException);

            menuFileAccess.Visibility = NGUI.BoolToVisibilty(Session.GetAppPermission("access") > 0);

            Uri uri = new Uri(Session.ServerURL);

            // The resource string "titleLicense" is filled with the customer name, the e-mail
            // address and the server host plus path taken from ServerURL.
            Title = string.Format((String)Resources["titleLicense"], Session.CustomerName, Session.CustomerEmail, uri.Host + uri.AbsolutePath);
            // The manual menu entry is shown only when the file at ManualPath exists; ShowManual
            // opens that same path.
            menuHelpManual.Visibility = File.Exists(ManualPath) ? Visibility.Visible : Visibility.Collapsed;

            HandleNotifications();

            // Assigning DisplayZoom calls UpdateDisplayZoom only when the stored value differs
            // from the default of 100. The explicit UpdateDisplayMode and UpdateDisplayZoom calls
            // below set the menu check marks in every case.
            DisplayZoom = NGRegistry.GetValueInt("", "BrowserZoom", 100);

            // Registry defaults: spell check and resizing of large images are on (1), while plugin
            // captions, alt tag and caption on import, and shutdown after optimize are off (0).
            // Only a stored value of exactly 1 turns a flag on.
            HTMLEditor.GlobalSpellCheck = NGRegistry.GetValueInt("", "SpellCheck", 1) == 1;
            NGUserPreferences.Instance.ShowPluginCaptions = NGRegistry.GetValueInt("", "ShowPluginCaptions", 0) == 1;
            WindowImportPictures.ResizeLargeImages = NGRegistry.GetValueInt("", "ResizeLargeImages", 1) == 1;
            WindowImportPictures.SetAltTagOnImport = NGRegistry.GetValueInt("", "SetAltTagOnImport", 0) == 1;
            WindowImportPictures.SetCaptionOnImport = NGRegistry.GetValueInt("", "SetCaptionOnImport", 0) == 1;
            WindowOptimize.ShutdownWhenFinishedOptimize = NGRegistry.GetValueInt("", "ShutdownWhenFinishedOptimize", 0) == 1;

            UpdateDisplayMode();
            UpdateDisplayZoom();

            if (Session.IsShop && Session.SettingsShopController.Settings.ShowWizard)
            {
                // The wizard is started one second after loading through a DispatcherTimer instead
                // of running inside the Loaded handler; timer_Tick stops the timer, so it fires
                // once.
                DispatcherTimer timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromSeconds(1);
                timer.Tick += timer_Tick;
                timer.Start();
            }
        }

        void timer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;
            // Stopping the timer first makes the wizard check run only once.
            timer.Stop();

            Session.UserController.QueueLoadAll(delegate(ObservableCollection<NGUser> u)
            {
                // The same group check as RequireAdmin, but a user outside the group gets no
                // access-denied message and load errors are ignored.
                if (Session.UserController[Session.UserUID].Groups.Contains("w0000000000000000000000000000009"))
                {
                    ShowGenericConfig("NGPluginShopWizard");
                }
            }, null, false);
        }

        private void HandleNotifications()
        {
            Session.SettingsNotificationsController.QueueLoad(delegate(NGSettingsNotifications s)
            {
                // "SelectLayoutAfterImport" is a one-time notification. The popup is shown, the
                // entry removed and the settings saved, so it does not appear again. Errors on
                // load and save are ignored.
                if (Session.SettingsNotificationsController.Settings.Items.Contains("SelectLayoutAfterImport"))
                {
                    navigatorSmall.ShowSelectDesignPopup();

                    Session.SettingsNotificationsController.Settings.Items.Remove("SelectLayoutAfterImport");
                    Session.SettingsNotificationsController.QueueSave(null, null);
                }

            }, null);
        }

        private void CommandBindingFolderProperties_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The NGTopic check comes first because CurrentTopic has type NGFolder and an NGTopic
            // would also satisfy the general branch. With no current topic nothing opens.
            NGTopic topic = CurrentTopic as NGTopic;

            if (topic != null)
            {
                WindowEditTopic.EditFolder(topic, Session, this);
            }
            else if (CurrentTopic != null)
            {
                WindowEditFolder.EditFolder(CurrentTopic, false, Session, this);
            }
        }

        private void CommandBindingPageProperties_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (CurrentPage != null)
            {
                WindowEditPage.EditPage(CurrentPage, Session, this);
            }
        }

        private void treeViewNavigation_FolderClicked(NGFolder folderToEdit)
        {
            NavigateToFolder(folderToEdit.ObjectUID, null, HandleException);
        }

        private void navigatorSmall_ViewModeChanged(object sender, ViewModeEventArgs e)
        {
            ViewModeMain = e.ViewMode;
        }

        /// \cond
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// \endcond

        private void navigatorBig_PageClicked(object sender, NGObjectEventArgs e)
        {
            // The big navigator's event carries the page object itself, so the synchronous
            // overload is used and no ancestor load is queued.
            NavigateToPage((NGPluginPage)e.EventObject);
        }

        private void navigatorBig_FolderClicked(object sender, NGUIDEventArgs e)
        {
            // Clicks on this fixed UID, the same value Window_Loaded assigns as
            // treeViewNavigation.RootUID, do not navigate.
            if (e.ObjectUID != "w0000000000000000000000000000004")
            {
                NavigateToFolder(e.ObjectUID, null, HandleException);
            }
        }

        private void webPreview_PageClicked(object sender, NGUIDAndQueryEventArgs e)
        {
            // Links clicked in the preview keep their query and anchor, which are forwarded to the
            // preview on refresh.
            NavigateToPage(e.ObjectUID, e.Query, e.Hash, null, HandleException);
        }

        private void webPreview_TopicClicked(object sender, NGUIDAndQueryEventArgs e)
        {
            NavigateToFolder(e.ObjectUID, null, HandleException);
        }

        private void webPreview_EditParagraph(object sender, NGUIDEventArgs e)
        {
            EditParagraph(e.ObjectUID, null, HandleException);
        }

        private void webPreview_AddParagraph(object sender, NGUIDEventArgs e)
        {
            // A null paragraph type is passed on unchanged to pageEditor.AddPararaph; the text and
            // picture handlers below pass fixed plugin type names.
            AddParagraph(e.ObjectUID, null);
        }

        private void webPreview_AddParagraphText(object sender, NGUIDEventArgs e)
        {
            AddParagraph(e.ObjectUID, "NGPluginParagraphText");
        }

        private void webPreview_AddParagraphPicture(object sender, NGUIDEventArgs e)
        {
            AddParagraph(e.ObjectUID, "NGPluginParagraphPicture");
        }

        private void navigatorSmall_PageClicked(object sender, NGUIDEventArgs e)
        {
            NavigateToPage(e.ObjectUID, null, HandleException);
        }

        private void navigatorSmall_FolderClicked(object sender, NGUIDEventArgs e)
        {
            NavigateToFolder(e.ObjectUID, null, HandleException);
        }

        private void CommandBindingViewMainToggle_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Toggles only between Edit and Preview. From Organize it goes to Edit.
            ViewModeMain = ViewModeMain == ViewModesMain.Edit ? ViewModesMain.Preview : ViewModesMain.Edit;
        }

        private void CommandBindingLanguageResources_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditLanguageResources();
        }

        private void EditLanguageResources()
        {
            RequireAdmin(delegate()
            {
                WindowEditLanguageResourceDictionaries.Show(Session, this);
            });
        }

        private void CommandBindingUsersAndGroups_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditUsersAndGroups();
        }

        private void EditUsersAndGroups()
        {
            RequireAdmin(delegate()
            {
                // When neither the "maxusers" nor the "unlimitedusers" permission is above 0, only
                // the dialog for managing the user's own login opens.
                if (Session.GetAppPermission("maxusers") <= 0 && Session.GetAppPermission("unlimitedusers") <= 0)
                {
                    WindowManageMyLogin.Show(Session, this);
                }
                else
                {
                    WindowUsersAndGroups.Show(Session, this);
                }
            });
        }

        private void webPreview_DeleteParagraph(object sender, NGUIDEventArgs e)
        {
            DeleteParagraph(e.ObjectUID, HandleException);
        }

        private void webPreview_DownloadClicked(object sender, NGUIDEventArgs e)
        {
            EditDownload(e.ObjectUID, null, HandleException);
        }

        private void CommandBindingConfigLayout_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigLayout(e.Parameter as string);
        }

        private void gridMain_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // MaxHeight is recomputed only when a finite limit is already in place; an unlimited
            // row stays unlimited.
            if (rowEdit.MaxHeight != double.PositiveInfinity)
            {
                rowEdit.MaxHeight = maxHeightRowEdit();
            }
        }

        /// <summary>
        /// Leaves 300 px of the grid for the rows below the editor; for example a 1000 px grid
        /// gives a 700 px cap. Before the grid has loaded, ActualHeight is meaningless, so the cap
        /// is 300.
        /// </summary>
        private double maxHeightRowEdit()
        {
            if (gridMain.IsLoaded)
            {
                return gridMain.ActualHeight - 300;
            }
            else
            {
                return 300;
            }
        }

        private void pageEditor_SaveAndPreview(object sender, RoutedEventArgs e)
        {
            ViewModeMain = ViewModesMain.Preview;
        }

        private void pageEditor_ViewInBrowser(object sender, RoutedEventArgs e)
        {
            webPreview.ViewInBrowser(CurrentPage);
        }

        private void ConfigLayout(string id)
        {
            RequireAdmin(delegate()
            {
                // With no id given, the current layout style is loaded and ConfigLayout calls
                // itself with its type. That nested call runs RequireAdmin, and so the user load,
                // a second time.
                if (string.IsNullOrEmpty(id))
                {
                    Session.LayoutStyleController.QueueLoad(delegate(NGSettingsLayoutStyle s)
                    {
                        ConfigLayout(s.LayoutStyleType);
                    }, NGUI.HandleException);
                }
                else
                {
                    IPluginLayout layout = Session.LayoutController[id];

                    if (layout != null)
                    {
                        // Permission is checked per layout, using the layout id as the permission
                        // name. A value of 0 or less shows a warning with the layout caption.
                        if (Session.GetAppPermission(id) <= 0)
                        {
                            MessageBox.Show(String.Format((string)FindResource("layoutNoEditPermission"), layout.Caption), (string)Resources["titleMessageBox"], MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        else
                        {
                            // The configuration UI is opened later at ContextIdle priority instead
                            // of inside the callback, so pending dispatcher work of higher
                            // priority runs first.
                            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, (Action)delegate ()
                            {
                                if (layout.ShowConfigUI(this))
                                {
                                    if (ViewModeMain == ViewModesMain.Preview)
                                    {
                                        webPreview.Reload();
                                    }
                                }
                            });
                        }
                    }
                    else
                    {
                        // An id that the layout controller does not know produces a warning
                        // instead of an exception.
                        MessageBox.Show((string)FindResource("layoutNotFound"), (string)Resources["titleMessageBox"], MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            });
        }

        private void navigatorSmall_ConfigLayout(object sender, RoutedEventArgs e)
        {
            ConfigLayout(null);
        }

        private void CommandBindingSiteProperties_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditSiteProperties();
        }

        private void CommandBindingShopProperties_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditShopProperties();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpTOC(false);
        }

        private void CommandBindingPageStandardPages_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditStandardPages();
        }

        private void CommandBindingSetMobileView_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SetMobileView();
        }

        private void CommandBindingSetDesktopView_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SetDesktopView();
        }

        private void EditStandardPages()
        {
            // Navigation runs unless the dialog returns "", and then with neither a success nor an
            // error callback.
            string uid = WindowEditStandardPages.Show(Session, this);

            if (uid != "")
            {
                NavigateToPage(uid, null, null);
            }
        }

        private void EditStandardTopcis()
        {
            RequireAdmin(delegate()
            {
                string uid = WindowEditStandardTopics.Show(Session, this);

                if (uid != "")
                {
                    NavigateToFolder(uid, null, null);
                }
            });
        }

        private void SetMobileView()
        {
            // Sets the preview flag and the menu check marks. The preview is re-rendered only when
            // a page is loaded and Preview is visible; otherwise nothing is refreshed here.
            // SetDesktopView mirrors this.
            webPreview.Mobile = true;
            menuViewViewMobile.IsChecked = true;
            menuViewViewDesktop.IsChecked = false;

            if (CurrentPage != null)
            {
                if (ViewModeMain == ViewModesMain.Preview)
                {
                    UpdatePage();
                }
            }
        }

        private void SetDesktopView()
        {
            webPreview.Mobile = false;
            menuViewViewMobile.IsChecked = false;
            menuViewViewDesktop.IsChecked = true;

            if (CurrentPage != null)
            {
                if (ViewModeMain == ViewModesMain.Preview)
                {
                    UpdatePage();
                }
            }
        }

        private void CommandBindingConfiglightbox_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigLightbox();
        }

        private void ShowGenericConfig(string uid)
        {
            // Settings plugins are looked up by their UID string. An unknown UID shows a warning
            // naming it instead of throwing.
            IPluginGenericSettings genericSettings = Session.GenericSettingsController[uid];

            if (genericSettings == null)
            {
                MessageBox.Show(String.Format((string)FindResource("pluginNotFound"), uid), (string)Resources["titleMessageBox"], MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                // A true result from ShowConfig means the settings changed, and the preview
                // reloads only if it is visible.
                if (genericSettings.ShowConfig(this))
                {
                    if (ViewModeMain == ViewModesMain.Preview)
                    {
                        webPreview.Reload();
                    }
                }
            }
        }

        private void ConfigLightbox()
        {
            RequireAdmin(delegate()
            {
                ShowGenericConfig("NGPluginLightbox");
            });
        }

        private void CommandBindingConfigTypography_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigTypography();
        }

        private void ConfigTypography()
        {
            RequireAdmin(delegate()
            {
                ShowGenericConfig("NGPluginTypography");
            });
        }

        private void CommandBindingConfigUnderConstruction_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigUnderContruction();
        }

        private void CommandBindingConfigErrorPage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigErrorPage();
        }

        private void ConfigUnderContruction()
        {
            RequireAdmin(delegate()
            {
                ShowGenericConfig("NGPluginUnderConstruction");
            });
        }

        private void ConfigErrorPage()
        {
            RequireAdmin(delegate()
            {
                ShowGenericConfig("NGPluginErrorPage");
            });
        }

        private void CommandBindingSelectLayout_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SelectLayout();
        }

        private void SelectLayout()
        {
            RequireAdmin(delegate()
            {
                if (WindowSelectLayout.Show(Session, this))
                {
                    if (ViewModeMain == ViewModesMain.Preview)
                    {
                        webPreview.Reload();
                    }
                }
            });
        }

        private void navigatorSmall_ConfigTypography(object sender, RoutedEventArgs e)
        {
            ConfigTypography();
        }

        private void navigatorSmall_SelectLayout(object sender, RoutedEventArgs e)
        {
            SelectLayout();
        }

        private void CommandBindingAbout_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            About();
        }

        private void CommandBindingWipeHistory_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            WipeHistory();
        }

        private void CommandBindingFolderStandardTopics_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditStandardTopcis();
        }

        private void WipeHistory()
        {
            if (WindowWipeHistory.ShowWipe(this))
            {
                // After the user confirms, a new empty JumpList is assigned to the application and
                // applied, which replaces any entries it had before.
                JumpList jumpList = new JumpList();
                JumpList.SetJumpList(Application.Current, jumpList);
                jumpList.Apply();
            }
        }

        private void navigatorBig_FolderChanged(object sender, RoutedEventArgs e)
        {
            // Changes made in the big navigator can affect the rendered site, so the visible
            // preview reloads.
            if (ViewModeMain == ViewModesMain.Preview)
            {
                webPreview.Reload();
            }
        }

        private void CommandBindingAccess_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Access();
        }

        private void Access()
        {
            RequireAdmin(delegate()
            {
                WindowAccess.Show(Session, this);
            });
        }

        /// <summary>
        /// Gate for administrative actions. All users are reloaded on every call, and success runs
        /// only if the current user's Groups contain this fixed group UID. Otherwise access is
        /// denied for GrantAction.Modify, and load errors go to HandleException. success runs later
        /// in the callback, so callers cannot rely on it having run when this method returns.
        /// </summary>
        private void RequireAdmin(Action success)
        {
            Session.UserController.QueueLoadAll(delegate(ObservableCollection<NGUser> u)
            {
                if (Session.UserController[Session.UserUID].Groups.Contains("w0000000000000000000000000000009"))
                {
                    if (success != null)
                    {
                        success();
                    }
                }
                else
                {
                    NGUI.HandleAccessDenied(NGObject.GrantAction.Modify);
                }
            }, HandleException, false);
        }

        private void CommandBindingManual_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ShowManual();
        }

        private void ShowManual()
        {
            try
            {
                // UseShellExecute opens the file with its associated application. Any exception,
                // such as a missing file or no handler for the file type, is shown as the "noPDF"
                // warning.
                Process.Start(new ProcessStartInfo(ManualPath) { UseShellExecute = true });
            }
            catch (Exception)
            {
                MessageBox.Show((string)Resources["noPDF"], (string)Resources["titleMessageBox"], MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private string ManualPath
        {
            get
            {
                // The file name comes from the "manual" resource and is combined with
                // NGUI.CurrentDirectory; Window_Loaded uses this same path for its File.Exists
                // check.
                return System.IO.Path.Combine(NGUI.CurrentDirectory, (string)this.Resources["manual"]);
            }
        }

        private string ManualShopPath
        {
            get
            {
                return System.IO.Path.Combine(NGUI.CurrentDirectory, (string)this.Resources["manualShop"]);
            }
        }

        private void CommandBindingSetDisplayMode_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter is a mode name string parsed with Desktop as the fallback. The
            // DependencyProperty callback then updates the menu check marks.
            DisplayMode = NG.StringToEnum((string)e.Parameter, WebPreview.DisplayModes.Desktop);
        }

        private void CommandBindingSetDisplayZoom_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The parameter is unboxed to int, so zoom commands must pass an int value.
            DisplayZoom = (int)e.Parameter;
        }

        private void CommandBindingManualShop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo(ManualShopPath) { UseShellExecute = true });
            }
            catch (Exception)
            {
                MessageBox.Show((string)Resources["noPDF"], (string)Resources["titleMessageBox"], MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void CommandBindingEditOrSelectProduct_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            pageEditor.EditOrSelectProduct();
        }

        private void CommandBindingEditOrSelectProduct_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Handled = true stops the query from routing further up. Product editing is enabled
            // only in Edit mode.
            e.Handled = true;
            e.CanExecute = ViewModeMain == ViewModesMain.Edit;
        }

        private void toolBoxProducts_GotoProductPage(object sender, NGUIDEventArgs e)
        {
            NavigateToPage(e.ObjectUID, null, NGUI.HandleException);
        }

        private void CommandBindingShopMailProperties_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            WindowEditShopMail.Show(Session, this);
        }

        private void toolBoxProducts_ProductFolderChanged(object sender, NGUIDEventArgs e)
        {
        }

        /// <summary>
        /// Shows the orders.
        /// </summary>
        private void CommandBindingShowOrders_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ShowOrders();
        }

        private void ShowOrders()
        {
            RequireAdmin(delegate()
            {
                ShowGenericConfig("NGPluginShopOrders");
            });
        }

        private void CommandBindingShopWizard_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            RequireAdmin(delegate()
            {
                ShowGenericConfig("NGPluginShopWizard");
            });
        }

        private void CommandBindingExportProducts_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            RequireAdmin(delegate()
            {
                WindowExportProducts.Show(Session, this);
            });
        }

        private void CommandBindingImportProducts_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            RequireAdmin(delegate()
            {
                WindowImportProducts.Show(Session, this);
            });
        }

        private void CommandBindingShopPDFProperties_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            RequireAdmin(delegate()
            {
                ShowGenericConfig("NGPluginShopPDFBills");
            });
        }

        private void webPreview_ParagraphClicked(object sender, NGUIDEventArgs e)
        {
            NavigateToParagraph(e.ObjectUID, null, NGUI.HandleException);
        }

        private void PageEditor_GotoParagraph(object sender, GotoParagraphEventArgs e)
        {
            NavigateToParagraph(e.ObjectUID, null, NGUI.HandleException);
        }

        private void MenuGotoStandardPage_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            Session.SettingsStandardPagesController.QueueLoad(delegate (NGSettingsStandardPages s)
            {
                // Each time the submenu opens, the standard pages are reloaded and the submenu
                // rebuilt from scratch, so it never holds stale entries.
                menuGotoStandardPage.Items.Clear();
                
                List<KeyValuePair<string, NGStandardPage>> l = new List<KeyValuePair<string, NGStandardPage>>();
                l.AddRange(s.Pages);
                // Sorted by Caption with string.CompareTo, which compares by the current culture;
                // for example "Contact" comes before "Imprint".
                l.Sort(delegate (KeyValuePair<string, NGStandardPage> a, KeyValuePair<string, NGStandardPage> b)
                {
                    return a.Value.Caption.CompareTo(b.Value.Caption);
                });

                foreach (KeyValuePair<string, NGStandardPage> kvp in l)
                {
                    MenuItem item = new MenuItem();
                    
                    item.Header = kvp.Value.Caption;
                    item.Command = MainWindowCommands.PageGotoStandardPage;
                    // The dictionary key, not the page UID, is the command parameter;
                    // GotoStandardPage looks it up again when the item is executed.
                    item.CommandParameter = kvp.Key;

                    // Entries whose ObjectUID is "" get the problem-page icon.
                    if (kvp.Value.ObjectUID == "")
                    {
                        item.Icon = new Image() {
                            Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/ZalvaRoConnectorUI;component/Images/16x16/ProblemPage.png"))
                        };
                    }

                    menuGotoStandardPage.Items.Add(item);
                }

                // Asks WPF to re-evaluate CanExecute so the newly created command items get their
                // enabled state.
                CommandManager.InvalidateRequerySuggested();

            }, delegate (Exception x)
            {
                // On a load error the submenu is left empty instead of showing old entries.
                menuGotoStandardPage.Items.Clear();
            });
        }

        private void CommandBindingPageGotoStandardPage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GotoStandardPage(e.Parameter as string);
        }

        private void GotoStandardPage(string id)
        {
            // Reads the cached settings that the submenu load filled in. An id that is not present
            // does nothing.
            if (Session.SettingsStandardPagesController.Settings.Pages.ContainsKey(id))
            {
                NGStandardPage page = Session.SettingsStandardPagesController.Settings.Pages[id];

                // A standard page with ObjectUID "" gets a prompt, and OK opens the standard pages
                // editor. Otherwise the page is navigated to without callbacks.
                if (page.ObjectUID == "")
                {
                    if (MessageBox.Show(string.Format((string)Resources["standardPageNotDefined"], page.Caption), (string)Resources["standardPageNotDefinedCaption"], MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.OK)
                    {
                        EditStandardPages();
                    }
                }
                else
                {
                    NavigateToPage(page.ObjectUID, null, null);
                }
            }
        }

        private void MenuGotoStandardTopic_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            Session.SettingsStandardTopicsController.QueueLoad(delegate (NGSettingsStandardTopics s)
            {
                // Same rebuild as the standard pages submenu, but for standard topics, with the
                // problem-topic icon and the FolderGotoStandardTopic command.
                menuGotoStandardTopic.Items.Clear();
                
                List<KeyValuePair<string, NGStandardTopic>> l = new List<KeyValuePair<string, NGStandardTopic>>();
                l.AddRange(s.Topics);
                l.Sort(delegate (KeyValuePair<string, NGStandardTopic> a, KeyValuePair<string, NGStandardTopic> b)
                {
                    return a.Value.Caption.CompareTo(b.Value.Caption);
                });

                foreach (KeyValuePair<string, NGStandardTopic> kvp in l)
                {
                    MenuItem item = new MenuItem();
                    item.Header = kvp.Value.Caption;
                    item.Command = MainWindowCommands.FolderGotoStandardTopic;
                    item.CommandParameter = kvp.Key;

                    if (kvp.Value.ObjectUID == "")
                    {
                        item.Icon = new Image()
                        {
                            Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/ZalvaRoConnectorUI;component/Images/16x16/ProblemTopic.png"))
                        };
                    }

                    menuGotoStandardTopic.Items.Add(item);
                }

                CommandManager.InvalidateRequerySuggested();

            }, delegate (Exception x)
            {
                menuGotoStandardTopic.Items.Clear();
            });
        }

        private void CommandBindingFolderGotoStandardTopic_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GotoStandardTopic(e.Parameter as string);
        }

        private void GotoStandardTopic(string id)
        {
            if (Session.SettingsStandardTopicsController.Settings.Topics.ContainsKey(id))
            {
                NGStandardTopic topic = Session.SettingsStandardTopicsController.Settings.Topics[id];

                // A standard topic with ObjectUID "" offers to open EditStandardTopcis; otherwise
                // NavigateToFolder runs without callbacks.
                if (topic.ObjectUID == "")
                {
                    if (MessageBox.Show(string.Format((string)Resources["standardTopicNotDefined"], topic.Caption), (string)Resources["standardTopicNotDefinedCaption"], MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.OK)
                    {
                        EditStandardTopcis();
                    }
                }
                else
                {
                    NavigateToFolder(topic.ObjectUID, null, null);
                }
            }
        }

        private void CommandBindingResetPreview_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (MessageBox.Show((string)Resources["resetPreview"], (string)Resources["titleMessageBox"], MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                webPreview.Reset();
            }
        }

        private void CommandBindingReloadPreview_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            webPreview.Reload();
        }

        private void CommandBindingSearchObjects_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A null result does nothing. Otherwise the object class picks the navigation: topics
            // go to NavigateToFolder, paragraphs to NavigateToParagraph and pages to
            // NavigateToPage.
            NGSearchObjectsItem result = WindowSearch.Show(Session, this);

            if (result != null)
            {
                if (result.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGTopic)
                {
                    NavigateToFolder(result.ObjectUID, null, NGUI.HandleException);
                }
                if (result.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGPluginParagraph)
                {
                    NavigateToParagraph(result.ObjectUID, null, NGUI.HandleException);
                }
                if (result.ObjectClass == NGSearchObjectsItem.ObjectClasses.NGPluginPage)
                {
                    NavigateToPage(result.ObjectUID, null, NGUI.HandleException);
                }
            }
        }

        private void CommandBindingSearchObjects_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Search is enabled only in Edit mode, read from the field directly.
            e.CanExecute = viewModeMain == ViewModesMain.Edit;
        }

        private void CommandBindingOptimize_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Everything is saved before the optimize dialog opens. If the dialog returns true and
            // ShutdownWhenFinishedOptimize is set, Close runs the normal closing path of save,
            // logout and shutdown.
            Session.QueueSaveAll(delegate () {
                if (WindowOptimize.Show(Session, this, taskBarItemInfo) && WindowOptimize.ShutdownWhenFinishedOptimize)
                {
                    Close();
                }
            }, NGUI.HandleException);
        }

        private void NavigatorBig_ProductPageCreating(object sender, NGUIDEventArgs e)
        {
            // When a navigator creates a product page, the target folder is taken from the
            // products tool box: its selected folder, or its RootUID when nothing is selected.
            e.ObjectUID = toolBoxProducts.treeViewFolder.SelectedFolder == null ? toolBoxProducts.treeViewFolder.RootUID : toolBoxProducts.treeViewFolder.SelectedFolder.ObjectUID;
        }

        private void NavigatorSmall_ProductPageCreating(object sender, NGUIDEventArgs e)
        {
            e.ObjectUID = toolBoxProducts.treeViewFolder.SelectedFolder == null ? toolBoxProducts.treeViewFolder.RootUID : toolBoxProducts.treeViewFolder.SelectedFolder.ObjectUID;
        }

        private void ToolBoxProducts_ProductPageCreating(object sender, NGUIDEventArgs e)
        {
            // The reverse direction: a product page created from the products tool box goes into
            // navigatorBig's selected folder, or its RootUID when none is selected.
            e.ObjectUID = navigatorBig.treeViewFolder.SelectedFolder == null ? navigatorBig.treeViewFolder.RootUID : navigatorBig.treeViewFolder.SelectedFolder.ObjectUID;
        }
    }
}
