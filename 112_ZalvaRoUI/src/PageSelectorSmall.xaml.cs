/*
 * Lets a user pick one page by UID, shows its caption or a status message, and offers commands to
 * pick, clear, inherit or go to the page. Changing Session or SelectedUID runs Load, which queues
 * an asynchronous load through the session's page controller and drives LoadState. The LoadState
 * setter decides which one of the page grid or the not-initialized, waiting, not-found and error
 * elements is visible. The command handlers only write SelectedUID or raise GotoPage, so each
 * selection change flows back through the property callback into Load. ShowGo and ShowInherit set
 * the visibility of their buttons through their own callbacks.
 */
using System;
using ZalvaRo;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace ZalvaRo.UI
{
    /// <summary>
    /// A page selector control, which doesn't show a treeview.
    /// </summary>
    public partial class PageSelectorSmall : UserControl
    {
        /// <summary>
        /// Bubbling routed event raised by the Go command, so an ancestor element can handle
        /// navigation; the event args carry only this control as source, so a handler reads
        /// SelectedUID to find the target page.
        /// </summary>
        public static readonly RoutedEvent GotoPageEvent = EventManager.RegisterRoutedEvent("GotoPage", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(PageSelectorSmall));

        /// <summary>
        /// Identifies the Session dependency property.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(PageSelectorSmall), new UIPropertyMetadata(delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((PageSelectorSmall)s).Load(); }));

        /// <summary>
        /// Identifies the SelectedUID dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedUIDProperty =
            DependencyProperty.Register("SelectedUID", typeof(string), typeof(PageSelectorSmall), new UIPropertyMetadata("",delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((PageSelectorSmall)s).Load(); }));

        /// <summary>
        /// Identifies the DefaultUID dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultUIDProperty =
            DependencyProperty.Register("DefaultUID", typeof(string), typeof(PageSelectorSmall), new UIPropertyMetadata(""));

        /// <summary>
        /// Identifies the ShowGo dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowGoProperty =
            DependencyProperty.Register("ShowGo", typeof(bool), typeof(PageSelectorSmall), new UIPropertyMetadata(false,delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((PageSelectorSmall)s).SetShowGo(); }));

        /// <summary>
        /// Identifies the ShowInherit dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowInheritProperty =
            DependencyProperty.Register("ShowInherit", typeof(bool), typeof(PageSelectorSmall), new UIPropertyMetadata(false, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((PageSelectorSmall)s).SetShowInherit(); }));

        /// <summary>
        /// Identifies the page caption dependency property
        /// </summary>
        public static readonly DependencyProperty PageCaptionProperty =
            DependencyProperty.Register("PageCaption", typeof(string), typeof(PageSelectorSmall), new UIPropertyMetadata(""));

        /// <summary>
        /// Occurs when the user wants to view the selected page.
        /// </summary>
        public event RoutedEventHandler GotoPage
        {
            add { AddHandler(GotoPageEvent, value); }
            remove { RemoveHandler(GotoPageEvent, value); }
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        public PageSelectorSmall()
        {
            // InitializeComponent must run first because the LoadState setter and the two
            // visibility methods below touch named elements created from the XAML.
            InitializeComponent();

            // Default property values do not fire change callbacks, so Load has not run yet;
            // setting the state and the button visibility here puts the control in its
            // not-initialized layout and matches the buttons to the false defaults.
            LoadState = NGObject.LoadStates.NotInitialized;
            SetShowGo();
            SetShowInherit();
        }


        /// <summary>
        /// A ZalvaRo session. 
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            // Assigning a different session reruns Load through the property callback.
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// UID of the selected page
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public string SelectedUID
        {
            get { return (string)GetValue(SelectedUIDProperty); }
            // Each change, including the writes made by the command handlers below, reruns Load;
            // an empty string means no page is selected.
            set { SetValue(SelectedUIDProperty, value); }
        }

        /// <summary>
        /// UID of the default page
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public string DefaultUID
        {
            get { return (string)GetValue(DefaultUIDProperty); }
            // Only SelectPage reads this, as the picker's starting UID when the selection is empty
            // or the inherit UID; changing it does not reload anything.
            set { SetValue(DefaultUIDProperty, value); }
        }

        /// <summary>
        /// Show the 'Go' button
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public bool ShowGo
        {
            get { return (bool)GetValue(ShowGoProperty); }
            set { SetValue(ShowGoProperty, value); }
        }

        /// <summary>
        /// Show the 'Inherit' button
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public bool ShowInherit
        {
            get { return (bool)GetValue(ShowInheritProperty); }
            set { SetValue(ShowInheritProperty, value); }
        }

        private void SetShowInherit()
        {
            // Called from the constructor and from the ShowInherit callback, so the button follows
            // the property from the start.
            buttonInherit.Visibility = NGUI.BoolToVisibilty(ShowInherit);
        }

        private void SetShowGo()
        {
            buttonGo.Visibility = NGUI.BoolToVisibilty(ShowGo);
        }

        /// <summary>
        /// Selected page caption
        /// </summary>
        public string PageCaption
        {
            // Load clears this when a load starts and sets it to the loaded page's display name on
            // success.
            get { return (string)GetValue(PageCaptionProperty); }
            set { SetValue(PageCaptionProperty, value); }
        }

        /// <summary>
        /// Backing field; assign through LoadState instead, so the visible elements stay in step
        /// with the value.
        /// </summary>
        private NGObject.LoadStates loadState;
        /// <summary>
        /// Load state of the selected page
        /// </summary>
        private NGObject.LoadStates LoadState
        {
            get { return loadState; }
            set
            {
                loadState = value;
                // Each listed state makes one element visible and hides the other four; any other
                // value leaves the current visibility as it is.
                switch (loadState)
                {
                    case NGObject.LoadStates.NotInitialized:
                        gridPage.Visibility = Visibility.Hidden;
                        textBlockNotInitialized.Visibility = Visibility.Visible;
                        waitLabel.Visibility = Visibility.Hidden;
                        labelNotFound.Visibility = Visibility.Hidden;
                        labelError.Visibility = Visibility.Hidden;
                        break;
                    case NGObject.LoadStates.Normal:
                        gridPage.Visibility = Visibility.Visible;
                        textBlockNotInitialized.Visibility = Visibility.Hidden;
                        waitLabel.Visibility = Visibility.Hidden;
                        labelNotFound.Visibility = Visibility.Hidden;
                        labelError.Visibility = Visibility.Hidden;
                        break;
                    case NGObject.LoadStates.Loading:
                        gridPage.Visibility = Visibility.Hidden;
                        textBlockNotInitialized.Visibility = Visibility.Hidden;
                        waitLabel.Visibility = Visibility.Visible;
                        labelNotFound.Visibility = Visibility.Hidden;
                        labelError.Visibility = Visibility.Hidden;
                        break;
                    case NGObject.LoadStates.NotFound:
                        gridPage.Visibility = Visibility.Hidden;
                        textBlockNotInitialized.Visibility = Visibility.Hidden;
                        waitLabel.Visibility = Visibility.Hidden;
                        labelNotFound.Visibility = Visibility.Visible;
                        labelError.Visibility = Visibility.Hidden;
                        break;
                    case NGObject.LoadStates.Error:
                        gridPage.Visibility = Visibility.Hidden;
                        textBlockNotInitialized.Visibility = Visibility.Hidden;
                        waitLabel.Visibility = Visibility.Hidden;
                        labelNotFound.Visibility = Visibility.Hidden;
                        labelError.Visibility = Visibility.Visible;
                        break;
                }
                // Asks WPF to re-run the CanExecute handlers, so buttons bound to the commands are
                // re-evaluated after the state changes.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        private void HandleGotoPage()
        {
            // Only this control is passed as the source; nothing about the page travels in the
            // event args.
            RaiseEvent(new RoutedEventArgs(GotoPageEvent, this));
        }

        private void HandleError(Exception loadException)
        {
            // Not-found and in-trash exceptions both show the not-found label; every other
            // exception shows the generic error label.
            if (loadException is NGRestNotFoundException || loadException is  NGRestInTrashException)
                LoadState = NGObject.LoadStates.NotFound;
            else
                LoadState = NGObject.LoadStates.Error;
        }

        private void Load()
        {
            // Loads only with a session and a concrete UID; an empty UID or the UID written by the
            // Inherit command falls through to the else branch, as does any UID while Session is
            // null.
            if (Session != null && SelectedUID != "" && SelectedUID != "w1111111111111111111111111111111")
            {
                // Clearing the caption before the asynchronous load keeps the previous page's name
                // from showing while the wait label is up.
                PageCaption = "";
                LoadState = NGObject.LoadStates.Loading;

                // The callbacks may run after SelectedUID has changed again. A load whose UID is no
                // longer the selection is ignored, so it cannot overwrite the caption and state of
                // a newer one.
                string uid = SelectedUID;
                Session.PageController.QueueLoadAncestorsAndItem(uid,
                    delegate(NGItemListController<NGPluginPage>.LoadAncestorsAndItemResult r)
                    {
                        if (uid != SelectedUID) return;
                        // Only r.Item, the loaded page, is used; the ancestors in the result are
                        // ignored here.
                        PageCaption = r.Item.DisplayName;
                        LoadState = NGObject.LoadStates.Normal;
                    },
                    delegate(Exception ex)
                    {
                        if (uid == SelectedUID) HandleError(ex);
                    });
            }
            else
            {
                // The not-initialized text is chosen by UID: the inherit UID shows the "inherit"
                // resource, anything else the "notSelected" one. With no session, a real page UID
                // therefore also shows "notSelected".
                LoadState = NGObject.LoadStates.NotInitialized;
                if (SelectedUID == "w1111111111111111111111111111111")
                    textBlockNotInitialized.Text = (string)FindResource("inherit");
                else
                    textBlockNotInitialized.Text = (string)FindResource("notSelected");
            }
        }

        /// <summary>
        /// See if there is a new page selected.
        /// </summary>
        /// <returns>Whether or not a new page was selected.</returns>
        public bool SelectPage()
        {
            // The picker starts at the current page, or at DefaultUID when the selection is empty
            // or the inherit UID. For example, with SelectedUID "" and DefaultUID "X", the picker
            // opens at "X". A null result leaves SelectedUID unchanged and returns false; any
            // other result is written through the property, which reruns Load when the value
            // differs.
            string uid = SelectedUID;
            if (uid == "")
                uid = DefaultUID;
            if (uid == "w1111111111111111111111111111111")
                uid = DefaultUID;
            string newUID = WindowSelectPage.SelectPage(Session, uid, this);
            if (newUID != null)
                SelectedUID = newUID;
            return newUID != null;
        }

        private void DeletePage()
        {
            // Clearing the UID makes Load show the "notSelected" text through the SelectedUID
            // callback.
            SelectedUID = "";
        }

        private void CommandBindingSelect_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The bool result is not needed here; a changed selection already reaches Load through
            // the property callback.
            SelectPage();
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeletePage();
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled for any non-empty UID, including the inherit UID.
            e.CanExecute = false;
            if (SelectedUID == "")
                return;
            e.CanExecute = true;
        }

        private void CommandBindingInherit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Storing this UID makes Load show the inherit text instead of loading a page.
            SelectedUID = "w1111111111111111111111111111111";
        }

        private void CommandBindingInherit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Disabled only when the selection already is the inherit UID; an empty selection
            // still allows it.
            e.CanExecute = SelectedUID != "w1111111111111111111111111111111";
        }

        private void CommandBindingGo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled for any non-empty UID, whatever the current LoadState, including the inherit
            // UID.
            e.CanExecute = false;
            if (SelectedUID == "")
                return;
            e.CanExecute = true;
        }

        private void CommandBindingGo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            HandleGotoPage();
        }
    }
}
