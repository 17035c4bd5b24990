/*
 * A WPF user control for choosing one picture by its UID, showing it in an inner viewer, and
 * editing its caption, summary, click behaviour and crop. A new PictureUID can come from the
 * selection dialog, drag and drop, paste or delete. The change callback then runs
 * UpdatePictureUID, which queues an asynchronous load through the Session's picture controller and
 * raises PictureChanged. The load result goes to HandleLoadSuccess or HandleLoadError, which set
 * Picture and LoadState. LoadState is mirrored to and from innerViewer and enables or disables
 * editPanel. The commands in PictureSelectorSmallCommands reach the CommandBinding handlers here.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public partial class PictureSelectorSmall : UserControl
    {
        /// <summary>
        /// Bubbles up from UpdatePictureUID after every change of PictureUID. It fires once the
        /// load has been queued, which can be before that load has finished.
        /// </summary>
        public static readonly RoutedEvent PictureChangedEvent = EventManager.RegisterRoutedEvent("PictureChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PictureSelectorSmall));
        public event RoutedEventHandler PictureChanged { add { AddHandler(PictureChangedEvent, value); } remove { RemoveHandler(PictureChangedEvent, value); } }

        /// <summary>
        /// Raised by the EditBadge command and nothing else; the control leaves the badge work to
        /// whichever ancestor handles this event.
        /// </summary>
        public static readonly RoutedEvent EditBadgeEvent = EventManager.RegisterRoutedEvent("EditBadge", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PictureSelectorSmall));
        public event RoutedEventHandler EditBadge { add { AddHandler(EditBadgeEvent, value); } remove { RemoveHandler(EditBadgeEvent, value); } }

        /// <summary>
        /// Raised by the EditSettings command only, for an ancestor to handle.
        /// </summary>
        public static readonly RoutedEvent EditSettingsEvent = EventManager.RegisterRoutedEvent("EditSettings", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PictureSelectorSmall));
        public event RoutedEventHandler EditSettings { add { AddHandler(EditSettingsEvent, value); } remove { RemoveHandler(EditSettingsEvent, value); } }

        /// <summary>
        /// Changing the Session reloads the picture for the current PictureUID. Until a Session is
        /// set, UpdatePicture loads nothing.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(PictureSelectorSmall), new UIPropertyMetadata(null, SessionPropertyChangedCallback));
        [Category("Common Properties")]
        public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

        /// <summary>
        /// An empty string means no picture. WPF calls the change callback only when the value
        /// really differs, so setting the same UID again neither reloads nor raises PictureChanged.
        /// </summary>
        public static readonly DependencyProperty PictureUIDProperty = DependencyProperty.Register("PictureUID", typeof(string), typeof(PictureSelectorSmall), new UIPropertyMetadata("", PictureUIDPropertyChangedCallback));
        [Category("Common Properties")]
        public string PictureUID { get { return (string)GetValue(PictureUIDProperty); } set { SetValue(PictureUIDProperty, value); } }

        /// <summary>
        /// The metadata default is null; the constructor gives each instance its own NGLink.
        /// </summary>
        public static readonly DependencyProperty SelectedLinkProperty = DependencyProperty.Register("SelectedLink", typeof(NGLink), typeof(PictureSelectorSmall), new UIPropertyMetadata(null));
        [Category("Common Properties")]
        public NGLink SelectedLink { get { return (NGLink)GetValue(SelectedLinkProperty); } set { SetValue(SelectedLinkProperty, value); } }

        /// <summary>
        /// The default is Enlarge. The callback keeps the radio buttons in step with the value and
        /// enables linkSelector only for Link.
        /// </summary>
        public static readonly DependencyProperty ClickBehaviourProperty = DependencyProperty.Register("ClickBehaviour", typeof(NGPicture.PictureClickBehaviours), typeof(PictureSelectorSmall), new UIPropertyMetadata(NGPicture.PictureClickBehaviours.Enlarge, ClickBehaviourPropertyChangedCallback));
        [Category("Common Properties")]
        public NGPicture.PictureClickBehaviours ClickBehaviour { get { return (NGPicture.PictureClickBehaviours)GetValue(ClickBehaviourProperty); } set { SetValue(ClickBehaviourProperty, value); } }

        public static readonly DependencyProperty ShowClickBehaviourProperty = DependencyProperty.Register("ShowClickBehaviour", typeof(bool), typeof(PictureSelectorSmall), new UIPropertyMetadata(false));
        [Category("Common Properties")]
        public bool ShowClickBehaviour { get { return (bool)GetValue(ShowClickBehaviourProperty); } set { SetValue(ShowClickBehaviourProperty, value); } }

        public static readonly DependencyProperty ShowCaptionProperty = DependencyProperty.Register("ShowCaption", typeof(bool), typeof(PictureSelectorSmall), new UIPropertyMetadata(false));
        [Category("Common Properties")]
        public bool ShowCaption { get { return (bool)GetValue(ShowCaptionProperty); } set { SetValue(ShowCaptionProperty, value); } }

        public static readonly DependencyProperty ShowSettingsProperty = DependencyProperty.Register("ShowSettings", typeof(bool), typeof(PictureSelectorSmall), new PropertyMetadata(false));
        [Category("Common Properties")]
        public bool ShowSettings { get { return (bool)GetValue(ShowSettingsProperty); } set { SetValue(ShowSettingsProperty, value); } }

        public static readonly DependencyProperty ShowBadgeProperty = DependencyProperty.Register("ShowBadge", typeof(bool), typeof(PictureSelectorSmall), new UIPropertyMetadata(false));
        [Category("Common Properties")]
        public bool ShowBadge { get { return (bool)GetValue(ShowBadgeProperty); } set { SetValue(ShowBadgeProperty, value); } }

        public static readonly DependencyProperty BadgeActiveProperty = DependencyProperty.Register("BadgeActive", typeof(bool), typeof(PictureSelectorSmall), new UIPropertyMetadata(false));
        [Category("Common Properties")]
        public bool BadgeActive { get { return (bool)GetValue(BadgeActiveProperty); } set { SetValue(BadgeActiveProperty, value); } }

        public static readonly DependencyProperty ShowCropProperty = DependencyProperty.Register("ShowCrop", typeof(bool), typeof(PictureSelectorSmall), new UIPropertyMetadata(false));
        [Category("Common Properties")]
        public bool ShowCrop { get { return (bool)GetValue(ShowCropProperty); } set { SetValue(ShowCropProperty, value); } }

        public static readonly DependencyProperty ShowCropRatioProperty = DependencyProperty.Register("ShowCropRatio", typeof(bool), typeof(PictureSelectorSmall), new UIPropertyMetadata(false));
        [Category("Common Properties")]
        public bool ShowCropRatio { get { return (bool)GetValue(ShowCropRatioProperty); } set { SetValue(ShowCropRatioProperty, value); } }

        /// <summary>
        /// RatioUnknown means no ratio was chosen; the Crop command then opens the crop window with
        /// 16:9 instead.
        /// </summary>
        public static readonly DependencyProperty CropRatioProperty = DependencyProperty.Register("CropRatio", typeof(NGPicture.CropSetting.CropRatios), typeof(PictureSelectorSmall), new UIPropertyMetadata(NGPicture.CropSetting.CropRatios.RatioUnknown));
        [Category("Common Properties")]
        public NGPicture.CropSetting.CropRatios CropRatio { get { return (NGPicture.CropSetting.CropRatios)GetValue(CropRatioProperty); } set { SetValue(CropRatioProperty, value); } }

        public static readonly DependencyProperty ShowAllCropRatiosProperty = DependencyProperty.Register("ShowAllCropRatios", typeof(bool), typeof(PictureSelectorSmall), new UIPropertyMetadata(false));
        [Category("Common Properties")]
        public bool ShowAllCropRatios { get { return (bool)GetValue(ShowAllCropRatiosProperty); } set { SetValue(ShowAllCropRatiosProperty, value); } }

        public bool UseLocalCaption
        {
            // IsChecked is a nullable bool, so both false and null read as not local.
            get { return (radioButtonLocal.IsChecked == true); }
            set
            {
                // Setting IsChecked in code raises Checked but not Click, so this setter does not
                // switch which caption and summary editors are visible; only the Click handlers
                // below do that.
                if (value == true)
                    radioButtonLocal.IsChecked = true;
                else
                    radioButtonGlobal.IsChecked = true;
            }
        }

        public bool CaptionIsOpen
        {
            get { return (toggleButtonCaption.IsChecked == true); }
            // Setting true fires toggleButtonCaption_Checked, which also closes the
            // click-behaviour panel.
            set { toggleButtonCaption.IsChecked = value; }
        }

        public bool ClickBehaviourIsOpen
        {
            get { return (toggleButtonClick.IsChecked == true); }
            set { toggleButtonClick.IsChecked = value; }
        }

        public string LocalCaption
        {
            get { return textBoxCaptionLocal.Text; }
            // Local caption and summary are read and written freely, while the global pair below
            // is read-only and filled only from a loaded picture.
            set { textBoxCaptionLocal.Text = value; }
        }

        public string LocalSummary
        {
            get { return htmlEditorSummaryLocal.HTML; }
            set { htmlEditorSummaryLocal.HTML = value; }
        }

        public string GlobalCaption
        {
            // Set to the loaded picture's Caption by HandleLoadSuccess and cleared to "" by
            // HandleLoadError.
            get { return textBoxCaptionGlobal.Text; }
        }

        public string GlobalSummary
        {
            get { return htmlEditorSummaryGlobal.HTML; }
        }

        public static readonly DependencyProperty PictureProperty = DependencyProperty.Register("Picture", typeof(NGPicture), typeof(PictureSelectorSmall), new UIPropertyMetadata(null));
        /// <summary>
        /// Written only by the load handlers and by UpdatePicture: it gets the loaded item on
        /// success and null on error or an empty UID. While a new load is pending it still holds
        /// the previous picture.
        /// </summary>
        public NGPicture Picture { get { return (NGPicture)GetValue(PictureProperty); } set { SetValue(PictureProperty, value); } }

        /// <summary>
        /// Backing field for LoadState; the viewer's own state is kept in innerViewer.
        /// </summary>
        NGObject.LoadStates loadState = NGObject.LoadStates.NotInitialized;
        /// <summary>
        /// Einstellung des Ladezustands des Bilds. Stellt auch die innere Bildanzeige entsprechend ein.
        /// </summary>
        public NGObject.LoadStates LoadState
        {
            get { return loadState; }
            set
            {

                loadState = value;
                // When the change came from the viewer via innerViewer_PropertyChanged, the states
                // are already equal, so this check keeps the value from being written back and
                // bouncing between the two.
                if (innerViewer.LoadState != value)
                    innerViewer.LoadState = value;

                // NotInitialized matches no case, so after an empty UID editPanel keeps whatever
                // enabled state it had before.
                switch (loadState)
                {
                    case NGObject.LoadStates.Normal:
                        editPanel.IsEnabled = true;
                        break;
                    case NGObject.LoadStates.Error:
                    case NGObject.LoadStates.NotFound:
                        editPanel.IsEnabled = true;
                        break;
                    case NGObject.LoadStates.Loading:
                        // The panel stays disabled until HandleLoadSuccess or HandleLoadError
                        // moves the state on.
                        editPanel.IsEnabled = false;
                        break; 
                }
            }
        }

        public PictureSelectorSmall()
        {
            InitializeComponent();
            // Each instance gets its own link object, because the registered default is null.
            this.SelectedLink = new NGLink();
            // Checks radioButtonGlobal, so the global caption is the starting choice.
            UseLocalCaption = false;

            // The ClickBehaviour callback does not run for the default value, so the Enlarge radio
            // button has to be checked here by hand.
            this.UpdateClickBehaviour();
        }

        private void EditPicture()
        {
            // Does nothing without a Session or before any picture has loaded, even though the
            // Edit command is enabled whenever PictureUID is non-empty.
            if (Session != null && Picture != null)
                WindowPictureEdit.Show(Session, Picture);
         }

        private void UpdateClickBehaviour()
        {
            switch (ClickBehaviour)
            {
                case NGPicture.PictureClickBehaviours.DoNothing:
                    this.radioButtonDoNothing.IsChecked = true;
                    this.linkSelector.IsEnabled = false;
                    break;
                case NGPicture.PictureClickBehaviours.Enlarge:
                    this.radioButtonEnlarge.IsChecked = true;
                    this.linkSelector.IsEnabled = false;
                    break;
                case NGPicture.PictureClickBehaviours.Link:
                    this.radioButtonLink.IsChecked = true;
                    this.linkSelector.IsEnabled = true;
                    break;
            }
        }

        private void UpdatePictureUID()
        {
            // The reload comes first, so the load is already queued when handlers of
            // PictureChanged run.
            this.UpdatePicture();
            this.RaiseEvent(new RoutedEventArgs(PictureSelectorSmall.PictureChangedEvent));
        }

        private void UpdatePicture()
        {
            // With no Session, neither the load state nor Picture changes; setting the Session
            // later brings the load back through SessionPropertyChangedCallback.
            if (this.Session != null)
            {
                // Only the empty string counts as no picture here.
                if (PictureUID != string.Empty)
                {
                    LoadState = NGObject.LoadStates.Loading;
                    // A load whose UID is no longer PictureUID when it completes is ignored, so it
                    // cannot bring back an old picture.
                    string uid = PictureUID;
                    Session.PictureController.QueueLoadAncestorsAndItem(uid, (r) => { if (uid == PictureUID) HandleLoadSuccess(r); }, (x) => { if (uid == PictureUID) HandleLoadError(x); });
                }
                else
                {
                    LoadState = NGObject.LoadStates.NotInitialized;
                    Picture = null;
                }
            }
            // Edit, Crop and Copy decide their CanExecute from PictureUID, so WPF is asked to
            // query them again now.
            CommandManager.InvalidateRequerySuggested();
        }

        private void HandleLoadSuccess(NGItemListController<NGPicture>.LoadAncestorsAndItemResult result)
        {
            // Setting LoadState to Normal also sets innerViewer to Normal and enables editPanel
            // before the picture and its texts arrive.
            LoadState = NGObject.LoadStates.Normal;
            Picture = result.Item;
            textBoxCaptionGlobal.Text = result.Item.Caption;
            htmlEditorSummaryGlobal.HTML = result.Item.Summary;
        }

        private void HandleLoadError(Exception ex)
        {
            // Any failure clears the picture and the global texts, so nothing from an earlier
            // picture stays visible.
            Picture = null;
            textBoxCaptionGlobal.Text = "";
            htmlEditorSummaryGlobal.HTML = "";
            // A missing or trashed picture counts as NotFound, and no exception is passed to the
            // viewer; any other exception ends in Error.
            if (ex is NGRestNotFoundException || ex is NGRestInTrashException)
            {
                LoadState = NGObject.LoadStates.NotFound;
                return;
            }

            LoadState = NGObject.LoadStates.Error;
            // The exception is given to the viewer after the Error state has been set.
            this.innerViewer.LoadException = ex;
        }
        
        public bool SelectPicture()
        {
            string newUID = this.PictureUID;
            // The dialog starts on the current UID and returns null when the user makes no choice.
            newUID = WindowSelectPicture.SelectPictureUID(Session, newUID, this);
            if (newUID != null)
            {
                // If the dialog returns the current UID, the property does not change, so nothing
                // reloads, yet the method still returns true.
                this.PictureUID = newUID;
                return true;
            }
            else
            {
                // When the user cancels, the current UID is loaded again and false is returned.
                UpdatePicture();
                return false;
            }
        }

        private void DeletePicture()
        {
            // Goes through the PictureUID callback. If the UID was not already empty, this clears
            // Picture, sets NotInitialized and raises PictureChanged.
            this.PictureUID = "";
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The viewer's LoadState notifications are picked up only after this handler has run.
            innerViewer.PropertyChanged += innerViewer_PropertyChanged;
        }

        private void innerViewer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "LoadState")
            {
                // For example, if the viewer reports Error, the LoadState setter enables editPanel
                // here too.
                LoadState = innerViewer.LoadState;
            }
        }

        private void innerViewer_DragOver(object sender, DragEventArgs e)
        {
            // The event is marked handled and no drop is offered by default. A Link drop is
            // offered only for a DragDataLink whose linked object class is "NGPicture".
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            DragDataLink dataLink = e.Data.GetData(typeof(DragDataLink)) as DragDataLink;
            if (dataLink != null)
                if (dataLink.LinkedObject.ObjectClass == "NGPicture")
                    e.Effects = DragDropEffects.Link;
        }

        private void innerViewer_Drop(object sender, DragEventArgs e)
        {
            DragDataLink dataLink = e.Data.GetData(typeof(DragDataLink)) as DragDataLink;
            if (dataLink != null)
                if (dataLink.LinkedObject.ObjectClass == "NGPicture")
                    this.PictureUID = dataLink.LinkedObject.ObjectUID;
        }

        private void innerViewer_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click on the viewer opens the same selection dialog as the Select command.
            this.SelectPicture();
        }

        private void toggleButtonCaption_Checked(object sender, RoutedEventArgs e)
        {
            // The caption panel and the click-behaviour panel are never open together; opening one
            // unchecks the other's toggle.
            toggleButtonClick.IsChecked = false;
            stackPanelCaption.Visibility = Visibility.Visible;
        }

        private void toggleButtonCaption_Unchecked(object sender, RoutedEventArgs e)
        {
            stackPanelCaption.Visibility = Visibility.Collapsed;
        }

        private void toggleButtonClick_Checked(object sender, RoutedEventArgs e)
        {
            toggleButtonCaption.IsChecked = false;
            stackPanelClick.Visibility = Visibility.Visible;
        }

        private void toggleButtonClick_Unchecked(object sender, RoutedEventArgs e)
        {
            stackPanelClick.Visibility = Visibility.Collapsed;
        }

        private void radioButtonLink_Checked(object sender, RoutedEventArgs e)
        {
            // Writing the property runs UpdateClickBehaviour, which checks this same radio button
            // again. No new Checked event follows, so the calls do not loop.
            ClickBehaviour = NGPicture.PictureClickBehaviours.Link;
        }

        private void radioButtonDoNothing_Checked(object sender, RoutedEventArgs e)
        {
            ClickBehaviour = NGPicture.PictureClickBehaviours.DoNothing;
        }

        private void radioButtonEnlarge_Checked(object sender, RoutedEventArgs e)
        {
            ClickBehaviour = NGPicture.PictureClickBehaviours.Enlarge;
        }

        private void radioButtonGlobal_Click(object sender, RoutedEventArgs e)
        {
            // Runs only on a user click, not when UseLocalCaption is set in code.
            textBoxCaptionLocal.Visibility = Visibility.Collapsed;
            htmlEditorSummaryLocal.Visibility = Visibility.Collapsed;
            textBoxCaptionGlobal.Visibility = Visibility.Visible;
            htmlEditorSummaryGlobal.Visibility = Visibility.Visible;
        }

        private void radioButtonLocal_Click(object sender, RoutedEventArgs e)
        {
            textBoxCaptionGlobal.Visibility = Visibility.Collapsed;
            htmlEditorSummaryGlobal.Visibility = Visibility.Collapsed;
            textBoxCaptionLocal.Visibility = Visibility.Visible;
            htmlEditorSummaryLocal.Visibility = Visibility.Visible;
        }

        private void CommandBindingSelect_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.SelectPicture();
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.DeletePicture();
        }

        private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditPicture();
        }

        private void CommandBindingEdit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled whenever a UID is set, even while loading or after NotFound. EditPicture
            // itself then checks Picture.
            e.CanExecute = (PictureUID != "");
        }

        private void CommandBindingCrop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // RatioUnknown becomes 16:9, and ShowAllCropRatios decides whether the crop window
            // offers the other ratios.
            WindowCrop.Show(Session, Picture, (CropRatio != NGPicture.CropSetting.CropRatios.RatioUnknown ? CropRatio : NGPicture.CropSetting.CropRatios.Ratio16by9), ShowAllCropRatios);
        }

        private void CommandBindingCrop_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (PictureUID != "");
        }

        private void CommandBindingEditBadge_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(PictureSelectorSmall.EditBadgeEvent));
        }

        private void CropRatioSelector_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the Crop command, this passes CropRatio without the 16:9 substitution and
            // always passes false for all ratios.
            if (PictureUID != null)
                WindowCrop.Show(Session, Picture, CropRatio, false);
        }

        private void CommandBindingEditSettings_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(PictureSelectorSmall.EditSettingsEvent));
        }

        private static void SessionPropertyChangedCallback(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            // These callbacks are registered only on PictureSelectorSmall properties, so the
            // sender is an instance of this control.
            PictureSelectorSmall pictureSelectorSmall = s as PictureSelectorSmall;
            pictureSelectorSmall.UpdatePicture();
        }

        private static void PictureUIDPropertyChangedCallback(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            PictureSelectorSmall pictureSelectorSmall = s as PictureSelectorSmall;
            pictureSelectorSmall.UpdatePictureUID();
        }

        private static void ClickBehaviourPropertyChangedCallback(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            PictureSelectorSmall pictureSelectorSmall = s as PictureSelectorSmall;
            pictureSelectorSmall.UpdateClickBehaviour();
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // The UID is placed on the clipboard under the custom format name "NGPicture", the
                // same name that Paste and its CanExecute look for.
                if (this.PictureUID != "")
                    Clipboard.SetDataObject(new DataObject("NGPicture", this.PictureUID));
            }
            catch (Exception)
            {
            }
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                DataObject data = Clipboard.GetDataObject() as DataObject;
                if (data != null)
                {
                    if (data.GetDataPresent("NGPicture"))
                    {
                        // Assigning the pasted UID starts the usual reload and raises
                        // PictureChanged.
                        this.PictureUID = (string)data.GetData("NGPicture");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                DataObject data = Clipboard.GetDataObject() as DataObject;
                if (data != null)
                {
                    // CanExecute becomes true only when the format is present. Otherwise it keeps
                    // its default false and the event stays unhandled, so routing goes on to other
                    // bindings.
                    if (data.GetDataPresent("NGPicture"))
                    {
                        e.CanExecute = true;
                        e.Handled = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void CommandBindingCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always handled here; copying is allowed as soon as a UID is set, whether or not the
            // picture has loaded.
            e.Handled = true;
            e.CanExecute = this.PictureUID != "";
        }

    }

    /// <summary>
    /// Routed commands that reach the CommandBinding handlers above; each gets the same text for
    /// its display text and its name.
    /// </summary>
    public static class PictureSelectorSmallCommands
    {
        public static readonly RoutedUICommand Select = new RoutedUICommand("Select", "Select", typeof(PictureSelectorSmallCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(PictureSelectorSmallCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(PictureSelectorSmallCommands));
        public static readonly RoutedUICommand EditBadge = new RoutedUICommand("EditBadge", "EditBadge", typeof(PictureSelectorSmallCommands));
        public static readonly RoutedUICommand EditSettings = new RoutedUICommand("EditSettings", "EditSettings", typeof(PictureSelectorSmallCommands));
        public static readonly RoutedUICommand Crop = new RoutedUICommand("Crop", "Crop", typeof(PictureSelectorSmallCommands));
    }
}
