/*
 * A WPF user control that shows the pictures of one folder in an inner picture list box and lets
 * the user import, delete or trash, move, edit, copy and drag them. Setting Session or
 * ParentFolder reloads Pictures from the session's picture controller. Each new Pictures list has
 * its listeners moved over, and those listeners drive the load-state chrome, the enabled toolbar
 * controls and the empty plaque. Thumbnails load lazily: when containers are generated, on scroll
 * and on resize, each item whose container overlaps the scroll viewer's viewport is queued for a
 * thumbnail if it has none. UserControl_Loaded must run first to find the scroll viewer and hook
 * those events.
 */
namespace ZalvaRo.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using Microsoft.Win32;

    /// <summary>
    /// Interaktionslogik für ListBoxEditablePictures.xaml
    /// </summary>
    public partial class ListBoxEditablePictures : UserControl, ITrashableMulti, IMovableMulti
    {
        /// <summary>
        /// ShowCaptions - Bool Property
        /// </summary>
        public static readonly DependencyProperty ShowCaptionsProperty = DependencyProperty.Register("ShowCaptions", typeof(bool), typeof(ListBoxEditablePictures),
                    new UIPropertyMetadata(true));
        /// <summary>
        /// Defaults to true and has no change callback, so a new value is not pushed anywhere by
        /// this class.
        /// </summary>
        [Category("Common Properties")]
        public bool ShowCaptions
        {
            get { return (bool)this.GetValue(ListBoxEditablePictures.ShowCaptionsProperty); }
            set { this.SetValue(ListBoxEditablePictures.ShowCaptionsProperty, value); }
        }

        /// <summary>
        /// IsEditable - Bool Property
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(ListBoxEditablePictures),
                    new UIPropertyMetadata(false));
        /// <summary>
        /// Defaults to false and, like ShowCaptions, has no change callback.
        /// </summary>
        [Category("Common Properties")]
        public bool IsEditable
        {
            get { return (bool)this.GetValue(ListBoxEditablePictures.IsEditableProperty); }
            set { this.SetValue(ListBoxEditablePictures.IsEditableProperty, value); }
        }

        /// <summary>
        /// ShowEmptyPlaque - Bool Property
        /// </summary>
        public static readonly DependencyProperty ShowEmptyPlaqueProperty = DependencyProperty.Register("ShowEmptyPlaque", typeof(bool), typeof(ListBoxEditablePictures),
                    new UIPropertyMetadata(false, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            // The callback re-evaluates the plaque at once, so toggling the property takes effect
            // without waiting for the item collection to change.
            ListBoxEditablePictures Parent = (ListBoxEditablePictures)s;

            Parent.UpdateEmptyPlaque();
        }));
        [Category("Common Properties")]
        public bool ShowEmptyPlaque
        {
            get { return (bool)this.GetValue(ListBoxEditablePictures.ShowEmptyPlaqueProperty); }
            set { this.SetValue(ListBoxEditablePictures.ShowEmptyPlaqueProperty, value); }
        }

        /// <summary>
        /// The numeric values are not the combo box indices: BigPictures is index 0, MediumPictures
        /// 1, SmallPictures 2 and Details 3. For example MediumPictures (2) maps to index 1, and
        /// SmallPictures (1) maps to index 2.
        /// </summary>
        public enum ViewModes
        {
            SmallPictures = 1,
            MediumPictures = 2,
            BigPictures = 3,
            Details = 4
        }


        /// <summary>
        /// ViewMode - ViewModes Property
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewMode", typeof(ViewModes), typeof(ListBoxEditablePictures),
                    new UIPropertyMetadata(ViewModes.MediumPictures, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            ListBoxEditablePictures Parent = (ListBoxEditablePictures)s;

            // Only the new mode is forwarded; the old value is not needed because every branch
            // sets all four menu checks explicitly.
            Parent.OnViewModeChanged((ViewModes)e.NewValue);
        }));

        [Category("Common Properties")]
        public ViewModes ViewMode
        {
            get { return (ViewModes)this.GetValue(ListBoxEditablePictures.ViewModeProperty); }
            set { this.SetValue(ListBoxEditablePictures.ViewModeProperty, value); }
        }

        /// <summary>
        /// Mirrors one view mode into every place that shows it. It finds the menu items by name in
        /// the contextMenuEditable resource, checks exactly one of the four view entries, switches
        /// the inner list box and sets the combo index. Setting SelectedIndex raises
        /// comboBoxView_SelectionChanged, which writes the same ViewMode back. A dependency
        /// property raises no change for an equal value, so this does not loop.
        /// </summary>
        private void OnViewModeChanged(ViewModes viewMode)
        {
            ContextMenu ContextMenu = (ContextMenu)this.FindResource("contextMenuEditable");
            MenuItem menuItemBigPictures = (MenuItem)NGUI.GetSubItemByName(ContextMenu, "viewPicturesBig");
            MenuItem menuItemSmallPictures = (MenuItem)NGUI.GetSubItemByName(ContextMenu, "viewPicturesSmall");
            MenuItem menuItemMediumPictures = (MenuItem)NGUI.GetSubItemByName(ContextMenu, "viewPicturesMedium");
            MenuItem menuItemDetails = (MenuItem)NGUI.GetSubItemByName(ContextMenu, "viewPicturesDetails");
            MenuItem menuItemCaptions = (MenuItem)NGUI.GetSubItemByName(ContextMenu, "menuCaption");

            switch (viewMode)
            {
                case ViewModes.BigPictures:

                    menuItemBigPictures.IsChecked = true;
                    menuItemMediumPictures.IsChecked = false;
                    menuItemSmallPictures.IsChecked = false;
                    menuItemDetails.IsChecked = false;
                    innerListBox.ViewMode = ListBoxPicture.ViewModes.BigPictures;
                    // Index 0 is BigPictures here; comboBoxView_SelectionChanged uses the same
                    // index order in reverse.
                    this.comboBoxView.SelectedIndex = 0;
                    menuItemCaptions.IsEnabled = true;
                    break;
                case ViewModes.MediumPictures:

                    menuItemBigPictures.IsChecked = false;
                    menuItemMediumPictures.IsChecked = true;
                    menuItemSmallPictures.IsChecked = false;
                    menuItemDetails.IsChecked = false;
                    innerListBox.ViewMode = ListBoxPicture.ViewModes.MediumPictures;
                    this.comboBoxView.SelectedIndex = 1;
                    menuItemCaptions.IsEnabled = true;
                    break;
                case ViewModes.SmallPictures:

                    menuItemBigPictures.IsChecked = false;
                    menuItemMediumPictures.IsChecked = false;
                    menuItemSmallPictures.IsChecked = true;
                    menuItemDetails.IsChecked = false;
                    innerListBox.ViewMode = ListBoxPicture.ViewModes.SmallPictures;
                    this.comboBoxView.SelectedIndex = 2;
                    menuItemCaptions.IsEnabled = true;
                    break;

                case ViewModes.Details:

                    menuItemBigPictures.IsChecked = false;
                    menuItemMediumPictures.IsChecked = false;
                    menuItemSmallPictures.IsChecked = false;
                    menuItemDetails.IsChecked = true;
                    innerListBox.ViewMode = ListBoxPicture.ViewModes.Details;
                    this.comboBoxView.SelectedIndex = 3;
                    menuItemCaptions.IsEnabled = false; // Captions are mandatory
                    break;

            }
        }

        /// <summary>
        /// SessionProperty - NGSession Property
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxEditablePictures),
                    new UIPropertyMetadata(null, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            // Session and ParentFolder both call Load, and Load needs both. Setting one before the
            // other leaves Pictures null until the second arrives.
            ListBoxEditablePictures Parent = (ListBoxEditablePictures)s;

            Parent.Load();
        }));

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)this.GetValue(SessionProperty); }
            set { this.SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// ParentFolderProperty - NGFolder Property
        /// </summary>
        public static readonly DependencyProperty ParentFolderProperty = DependencyProperty.Register("ParentFolder", typeof(NGFolder), typeof(ListBoxEditablePictures),
                    new UIPropertyMetadata(null, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            ListBoxEditablePictures Parent = (ListBoxEditablePictures)s;

            // Changing the folder under the same session swaps in that folder's list and scrolls
            // back to the top.
            Parent.Load();
        }));

        [Category("Common Properties")]
        public NGFolder ParentFolder
        {
            get { return (NGFolder)this.GetValue(ListBoxEditablePictures.ParentFolderProperty); }
            set { this.SetValue(ListBoxEditablePictures.ParentFolderProperty, value); }
        }


        /// <summary>
        /// PicturesProperty - NGItemList Property
        /// </summary>
        public static readonly DependencyProperty PicturesProperty = DependencyProperty.Register("Pictures", typeof(NGItemList<NGPicture>), typeof(ListBoxEditablePictures),
                    new UIPropertyMetadata(null, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            ListBoxEditablePictures Parent = (ListBoxEditablePictures)s;

            // Both values are passed so the listeners can be removed from the old list before they
            // are attached to the new one.
            Parent.OnFilesChanged((NGItemList<NGPicture>)e.NewValue, (NGItemList<NGPicture>)e.OldValue);
        }));

        [Category("Common Properties")]
        public NGItemList<NGPicture> Pictures
        {
            get { return (NGItemList<NGPicture>)this.GetValue(ListBoxEditablePictures.PicturesProperty); }
            set { this.SetValue(ListBoxEditablePictures.PicturesProperty, value); }
        }

        /// <summary>
        /// The getter reads straight from the chrome, so the chrome holds the only copy of the
        /// state. The setter also enables the import, delete and properties buttons, the view combo
        /// and the inner context menu for Normal. It disables them for Loading, Error and
        /// AccessDenied. Any other value leaves their enabled state as it was.
        /// </summary>
        public NGObject.LoadStates LoadState
        {
            get
            {
                return loadStateChrome.LoadState;
            }
            set
            {
                loadStateChrome.LoadState = value;

                switch (value)
                {
                    case NGObject.LoadStates.Normal:
                        loadStateChrome.LoadState = NGObject.LoadStates.Normal;
                        buttonImport.IsEnabled = true;
                        buttonDelete.IsEnabled = true;
                        buttonProperties.IsEnabled = true;
                        this.comboBoxView.IsEnabled = true;
                        ContextMenuService.SetIsEnabled(this.innerListBox, true);
                        break;

                    case NGObject.LoadStates.Loading:
                    case NGObject.LoadStates.Error:
                    case NGObject.LoadStates.AccessDenied:
                        buttonImport.IsEnabled = false;
                        buttonDelete.IsEnabled = false;
                        buttonProperties.IsEnabled = false;
                        this.comboBoxView.IsEnabled = false;
                        ContextMenuService.SetIsEnabled(this.innerListBox, false);
                        break;
                }
            }
        }

        /// <summary>
        /// The control reacts to one list at a time. Removing the handlers from the old list stops
        /// a replaced list from updating this control. The current load state and exception are
        /// copied over at once, because PropertyChanged only reports later changes. When the new
        /// list is null, the load state and chrome keep their previous values and only the plaque
        /// is re-evaluated.
        /// </summary>
        private void OnFilesChanged(NGItemList<NGPicture> newFiles, NGItemList<NGPicture> oldFiles)
        {
            if (oldFiles != null)
            {
                // Removing with a freshly created delegate works because delegates compare equal
                // when their target and method match.
                oldFiles.PropertyChanged -= new PropertyChangedEventHandler(this.OnLoadStateChanged);
                oldFiles.Items.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.Items_CollectionChanged);
            }

            if (newFiles != null)
            {
                this.LoadState = newFiles.LoadState;
                this.loadStateChrome.LoadExpection = newFiles.LoadException;
                newFiles.PropertyChanged += new PropertyChangedEventHandler(this.OnLoadStateChanged);
                newFiles.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.Items_CollectionChanged);
            }

            UpdateEmptyPlaque();
        }


        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateEmptyPlaque();
        }

        /// <summary>
        /// Hides the plaque whenever ShowEmptyPlaque is false. When it is true, the plaque shows
        /// for an empty list and hides otherwise; for example, a list with 3 items gives Hidden.
        /// With ShowEmptyPlaque true and Pictures null, the current visibility is left untouched.
        /// </summary>
        void UpdateEmptyPlaque()
        {
            if (this.ShowEmptyPlaque)
            {
                if (this.Pictures != null)
                {
                    this.stackPanelEmpty.Visibility = (this.Pictures.Items.Count > 0) ? Visibility.Hidden : Visibility.Visible;
                }
            }
            else
            {

                this.stackPanelEmpty.Visibility = Visibility.Hidden;
            }

        }

        /// <summary>
        /// Any property change on the list triggers this, whatever its name. It always re-reads
        /// both LoadState and LoadException from the current Pictures.
        /// </summary>
        private void OnLoadStateChanged(object sender, PropertyChangedEventArgs e)
        {
            this.LoadState = this.Pictures.LoadState;
            this.loadStateChrome.LoadExpection = this.Pictures.LoadException;
        }

        /// <summary>
        /// Looks up the folder's list by ParentFolder.ObjectUID in the session's picture
        /// controller. Assigning Pictures then runs OnFilesChanged through the property callback.
        /// scrollViewer stays null until UserControl_Loaded, hence the guard.
        /// </summary>
        private void Load()
        {
            if (this.Session != null && this.ParentFolder != null)
            {
                this.Pictures = this.Session.PictureController[this.ParentFolder.ObjectUID];
                if (this.scrollViewer != null)
                {
                    this.scrollViewer.ScrollToHome();
                }
            }
            else
            {
                this.Pictures = null;
            }
        }

        /// <summary>
        /// Walks every item in the inner list box. Loaded containers are checked now. A container
        /// that is not loaded gets a Loaded handler, which checks visibility once it is laid out
        /// and maps the container back to its item through ItemFromContainer.
        /// </summary>
        private void RefreshPictures()
        {
            foreach (NGPicture PictureItem in this.innerListBox.Items)
            {

                FrameworkElement PictureContainer = (FrameworkElement)this.innerListBox.ItemContainerGenerator.ContainerFromItem(PictureItem);
                if (PictureContainer.IsLoaded)
                {
                    if (this.IsThisVisible(this.scrollViewer, PictureContainer))
                    {
                        this.RefreshPicture(PictureItem);
                    }
                }
                else
                {
                    // The handler receives the container as its sender, so the item is looked up
                    // again from the container rather than taken from the loop.
                    PictureContainer.Loaded += delegate (object s, RoutedEventArgs e)
                    {
                        if (this.IsThisVisible(this.scrollViewer, (FrameworkElement)s))
                        {
                            NGPicture Item = (NGPicture)(this.innerListBox.ItemContainerGenerator.ItemFromContainer((FrameworkElement)s));
                            this.RefreshPicture(Item);
                        }
                    };
                }
            }
        }

        private void RefreshPicture(NGPicture item)
        {
            // A thumbnail is queued only when none is shown yet and the thumb's load state is
            // neither Error nor Loading, so items already displayed or in those two
            // states are not queued again on every scroll.
            if (item.DisplayPicture == null && item.FileThumb.LoadState != NGObject.LoadStates.Error && item.FileThumb.LoadState != NGObject.LoadStates.Loading)
            {
                // Queuing goes through the session's picture controller, so Session must be set
                // whenever a visible item reaches this point.
                this.Session.PictureController.QueueUpdateThumbnail(item);
            }
        }


        /// <summary>
        /// Builds a viewport rectangle at the origin with the scroll viewer's RenderSize. It then
        /// transforms the container's own bounds into the scroll viewer's coordinates. Any overlap
        /// counts as visible, even a partial one. For example, with a 400x300 viewport, a 120x120
        /// container at y 290 overlaps by a 10-pixel strip and is visible; at y 310 the
        /// intersection is Rect.Empty and it is not. A null scroll viewer, or a container that is
        /// not a descendant, throws and is treated as not visible.
        /// </summary>
        private bool IsThisVisible(ScrollViewer ScrollViewerObj, FrameworkElement ContainedObject)
        {
            Rect ScrollViewerContainerRect;
            Rect ScrollViewerBounds;
            try
            {
                // It will throw an error on entry when position is not in view yet 
                ScrollViewerBounds = new Rect(new Point(0, 0), ScrollViewerObj.RenderSize); // Define ScrollViewer bounds with co ordinates and size
                ScrollViewerContainerRect = ContainedObject.TransformToAncestor(ScrollViewerObj).TransformBounds(new Rect(new Point(0, 0), ContainedObject.RenderSize));
                // See if the container is within the bounds of the scrollViewer
                return (Rect.Intersect(ScrollViewerBounds, ScrollViewerContainerRect) == Rect.Empty ? false : true);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Refuses up front when the parent folder lacks Add permission, putting the folder's
        /// display name into the warning text. The dialog opens in the remembered pictures path,
        /// falling back to My Pictures. After OK, that path is updated to the first chosen file's
        /// directory. Cancelling or closing the dialog does nothing.
        /// </summary>
        private void ShowImportFilesDialogue()
        {
            if (!this.ParentFolder.Permissions[NGObject.GrantAction.Add])
            {
                MessageBox.Show(String.Format((string)this.FindResource("importFilesAccessDenied"), this.ParentFolder.DisplayName), (string)this.FindResource("importFilesHeader"), MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            OpenFileDialog Dialog = new OpenFileDialog();
            Dialog.Title = (string)this.FindResource("importFilesHeader");
            Dialog.InitialDirectory = NGUserPaths.Instance.GetUserPath("pictures", Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
            Dialog.Multiselect = true;
            Dialog.Filter = (string)this.FindResource("filter");
            Dialog.FilterIndex = 0;

            bool? Result = Dialog.ShowDialog();
            if (Result == true)
            {
                if (Dialog.FileNames.Length > 0)
                {
                    NGUserPaths.Instance["pictures"] = Path.GetDirectoryName(Dialog.FileNames[0]);
                }

                // Each chosen path is wrapped in an import record before the whole batch goes to
                // the import window.
                List<NGFileImportData> PicturesToImport = new List<NGFileImportData>();
                foreach (string SinglePicture in Dialog.FileNames)
                {
                    PicturesToImport.Add(new NGFileImportData(SinglePicture));
                }

                List<NGPicture> ImportedPictures = this.ImportFiles(PicturesToImport);
                // When the import returns null or an empty list, the current selection is kept.
                // Otherwise only the first imported picture ends up selected and scrolled into
                // view.
                if (ImportedPictures != null && ImportedPictures.Count > 0)
                {
                    this.innerListBox.SelectedItems.Clear();
                    this.innerListBox.SelectedItem = ImportedPictures[0];
                    this.innerListBox.ScrollIntoView(this.innerListBox.SelectedItem);
                }


            }
        }

        private List<NGPicture> ImportFiles(List<NGFileImportData> filesToImport)
        {
            // The import window receives the session, the chosen files, the current Pictures list
            // as the target and this control. Its return value is what the dialog path uses to
            // select the new pictures.
            return WindowImportPictures.Show(this.Session, filesToImport, this.Pictures, this);
        }

        /// <summary>
        /// Copies the selection into a list of NGObjectNamed, the element type that DeletePictures
        /// and WindowTrash.Delete take. An empty selection only beeps.
        /// </summary>
        private void DeleteSelectedPictures(bool trashOnly)
        {
            List<NGObjectNamed> PicturesToDelete = new List<NGObjectNamed>();
            foreach (NGPicture Picture in this.innerListBox.SelectedItems)
            {
                PicturesToDelete.Add(Picture);
            }

            if (PicturesToDelete.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            this.DeletePictures(PicturesToDelete, trashOnly);
        }

        private void DeletePictures(List<NGObjectNamed> files, bool trashOnly)
        {
            // trashOnly true selects Trash mode and false selects Delete mode. The localized
            // pictures resource string is passed along as the last argument.
            WindowTrash.Delete(this.Session, files, (trashOnly) ? WindowTrash.DeleteModes.Trash : WindowTrash.DeleteModes.Delete, false, (string)this.FindResource("pictures"));
        }

        /// <summary>
        /// Uses the same copy-then-beep-on-empty pattern as DeleteSelectedPictures.
        /// </summary>
        private void MoveSelectedItems()
        {

            List<NGObjectNamed> ItemsToMove = new List<NGObjectNamed>();
            foreach (NGObjectNamed Picture in this.innerListBox.SelectedItems)
            {
                ItemsToMove.Add(Picture);
            }

            if (ItemsToMove.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // Compared with MoveItems below, this call passes a different fixed identifier, null
            // where MoveItems passes the target folder, and no trailing control argument.
            WindowMoveItems.MoveItems(this.Session, "w0000000000000000000000000000005", ItemsToMove, null, false);
        }

        private void Refresh()
        {
            // Asks the controller to reload the current folder's list. Any new state arrives back
            // through OnLoadStateChanged, and both Session and ParentFolder must be non-null here.
            this.Session.PictureController.Refresh(ParentFolder.ObjectUID);
        }

        /// <summary>
        /// Acts only on a selected picture whose LoadState is Normal. With Modify permission it
        /// opens WindowEditPicture; without it, it reports access denied for Modify. A picture in
        /// any other load state gets a beep, and no selection does nothing.
        /// </summary>
        private void EditPicture()
        {
            NGPicture SelectedItem = this.innerListBox.SelectedItem as NGPicture;

            if (SelectedItem != null)
            {
                if (SelectedItem.LoadState == NGObject.LoadStates.Normal)
                {
                    if (SelectedItem.Permissions[NGObject.GrantAction.Modify])
                    {
                        WindowEditPicture.EditPicture(SelectedItem, this.Session, this);
                    }
                    else
                    {
                        NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
                    }
                }
                else
                {
                    System.Media.SystemSounds.Beep.Play();
                }
            }
        }

        /// <summary>
        /// Unlike EditPicture, this needs both View and Modify and opens WindowPictureEdit. A
        /// missing View permission is still reported as denied Modify.
        /// </summary>
        private void PictureEdit()
        {
            NGPicture SelectedItem = this.innerListBox.SelectedItem as NGPicture;

            if (SelectedItem != null)
            {
                if (SelectedItem.LoadState == NGObject.LoadStates.Normal)
                {
                    if (SelectedItem.Permissions[NGObject.GrantAction.View] && SelectedItem.Permissions[NGObject.GrantAction.Modify])
                    {
                        WindowPictureEdit.Show(this.Session, SelectedItem);
                    }
                    else
                    {
                        NGUI.HandleAccessDenied(NGObject.GrantAction.Modify, this);
                    }
                }
                else
                {
                    System.Media.SystemSounds.Beep.Play();
                }
            }
        }

        public ListBoxEditablePictures()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// StatusChanged fires for several generator states, and only ContainersGenerated triggers
        /// a pass. That is when new containers exist to check, for example after items change or
        /// the view mode swaps templates.
        /// </summary>
        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            if (this.innerListBox.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                this.RefreshPictures();
            }
        }

        private void buttonImport_Click(object sender, RoutedEventArgs e)
        {
            this.ShowImportFilesDialogue();
        }

        /// <summary>
        /// Found inside the inner list box after load and used by Load, RefreshPictures and
        /// IsThisVisible.
        /// </summary>
        private ScrollViewer scrollViewer;
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The scroll viewer lives in the inner list box's template, so it can only be found
            // once the control is loaded.
            scrollViewer = NGUI.GetChild<ScrollViewer>(innerListBox);

            this.innerListBox.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;
            if (scrollViewer != null)
            {
                scrollViewer.ScrollChanged += scrollViewer_ScrollChanged;
            }

            // Applies the current mode explicitly because the ViewMode callback only fires on a
            // change. The default MediumPictures would otherwise never reach the menu, combo box
            // or inner list box.
            this.OnViewModeChanged(this.ViewMode);
        }

        private void scrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Scrolling brings new containers into the viewport, and each of them may need a
            // thumbnail.
            this.RefreshPictures();
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            // Only Shift alone means a permanent delete. Any other state, including Ctrl+Shift,
            // gives trashOnly true and so a trash.
            this.DeleteSelectedPictures(Keyboard.Modifiers != System.Windows.Input.ModifierKeys.Shift);
        }

        /// <summary>
        /// Handles three payload kinds in order: an external file list, objects to untrash and
        /// objects to move. The file import is queued through the dispatcher, so the drop handler
        /// and the drag-drop call return before the permission check and import window run. The
        /// import's return value is ignored here, unlike on the dialog path.
        /// </summary>
        private void InnerListBox_Drop(object sender, DragEventArgs e)
        {
            DataObject MyDataObject = e.Data as DataObject;
            DragDataUnTrashableMulti DragData = e.Data.GetData(typeof(DragDataUnTrashableMulti)) as DragDataUnTrashableMulti;
            DragDataMovableMulti MoveData = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

            if (MyDataObject != null && MyDataObject.ContainsFileDropList())
            {
                System.Collections.Specialized.StringCollection FileList = MyDataObject.GetFileDropList();

                List<NGFileImportData> PicturesToImport = new List<NGFileImportData>();

                this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (!this.ParentFolder.Permissions[NGObject.GrantAction.Add])
                            {
                                MessageBox.Show(String.Format((string)this.FindResource("importFilesAccessDenied"), this.ParentFolder.DisplayName), (string)this.FindResource("importFilesHeader"), MessageBoxButton.OK, MessageBoxImage.Warning);
                                return;
                            }

                            foreach (string File in FileList)
                            {
                                PicturesToImport.Add(new NGFileImportData(File));
                            }

                            // Sorting relies on the comparison defined by NGFileImportData, so the
                            // import order does not depend on how the files were dragged.
                            PicturesToImport.Sort();

                            this.ImportFiles(PicturesToImport);

                        }), new object[] { });
            }

            // A single non-picture object aborts the rest of the method, including the move branch
            // below. An already queued file import still runs.
            if (DragData != null)
            {
                foreach (NGObjectNamed Item in DragData.DraggedObjects)
                {
                    if (Item.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGPicture)))
                    {
                        return;
                    }
                }

                // The control that started the drag performs the untrash into this folder.
                DragData.InvokingControl.UnTrashMulti(DragData.DraggedObjects, this.ParentFolder);
            }

            if (MoveData != null)
            {
                foreach (NGObjectNamed Item in MoveData.MovedObjects)
                {
                    if (Item.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGPicture)))
                    {
                        return;
                    }
                }

                // The source control performs the move into ParentFolder. When that source is this
                // control, MoveMulti routes to MoveItems.
                MoveData.InvokingControl.MoveMulti(MoveData.MovedObjects, this.ParentFolder);
            }

        }


        private void popupMenuImport_Click(object sender, RoutedEventArgs e)
        {
            this.ShowImportFilesDialogue();
        }


        private void popupMenuMove_Click(object sender, RoutedEventArgs e)
        {
            this.MoveSelectedItems();
        }



        private void buttonProperties_Click(object sender, RoutedEventArgs e)
        {
            this.EditPicture();
        }

        private void popupMenuEdit_Click(object sender, RoutedEventArgs e)
        {
            this.EditPicture();
        }

        private void InnerListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Clears the inner list box's Dragging flag, as innerListBox_Drag also does after a
            // drag ends.
            innerListBox.Dragging = false;
            // Only a double click inside a list item opens the properties editor; clicking empty
            // space does nothing.
            if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null)
            {
                this.EditPicture();
            }
        }

        /// <summary>
        /// Maps keys to actions: F5 refreshes, F7 moves, Delete trashes, Shift+Delete deletes
        /// permanently, F2 opens properties and F4 opens the picture editor. Modifiers must match
        /// exactly, so for example Ctrl+Delete does nothing.
        /// </summary>
        private void InnerListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5 && Keyboard.Modifiers == ModifierKeys.None)
            {
                this.Refresh();
            }

            if (e.Key == Key.F7 && Keyboard.Modifiers == ModifierKeys.None)
            {
                this.MoveSelectedItems();
            }
            if (e.Key == Key.Delete && Keyboard.Modifiers == ModifierKeys.None)
            {
                this.DeleteSelectedPictures(true);
            }
            if (e.Key == Key.Delete && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                this.DeleteSelectedPictures(false);
            }
            if (e.Key == Key.F2 && Keyboard.Modifiers == ModifierKeys.None)
            {
                this.EditPicture();
            }
            if (e.Key == Key.F4 && Keyboard.Modifiers == ModifierKeys.None)
            {
                this.PictureEdit();
            }

        }

        private void popupMenuRefresh_Click(object sender, RoutedEventArgs e)
        {
            this.Refresh();
        }

        private void contextMenuView_Click(object sender, RoutedEventArgs e)
        {
            // Dispatches on the menu item's Name. Setting ViewMode runs OnViewModeChanged, which
            // rewrites all four check marks.
            MenuItem MenuControl = sender as MenuItem;
            if (MenuControl != null)
            {
                switch (MenuControl.Name)
                {
                    case "viewPicturesBig":
                        this.ViewMode = ViewModes.BigPictures;
                        break;
                    case "viewPicturesMedium":
                        this.ViewMode = ViewModes.MediumPictures;
                        break;
                    case "viewPicturesSmall":
                        this.ViewMode = ViewModes.SmallPictures;
                        break;
                    case "viewPicturesDetails":
                        this.ViewMode = ViewModes.Details;
                        break;
                }
            }
        }

        /// <summary>
        /// Starts from no effect and marks the event handled. A file list allows Copy. An untrash
        /// payload of pictures only allows Move. A move payload allows Move only when it comes from
        /// another control, holds only pictures and contains none already in this folder. An early
        /// return keeps whatever effect was set before it, so a file list combined with a
        /// non-picture payload still shows Copy.
        /// </summary>
        private void InnerListBox_DragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;


            DragDataUnTrashableMulti DragData = e.Data.GetData(typeof(DragDataUnTrashableMulti)) as DragDataUnTrashableMulti;
            DragDataMovableMulti MoveData = e.Data.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            DataObject MyDataObject = e.Data as DataObject;

            if (MyDataObject != null && MyDataObject.ContainsFileDropList())
            {
                e.Effects = DragDropEffects.Copy;
            }

            if (DragData != null)
            {
                foreach (NGObjectNamed Item in DragData.DraggedObjects)
                {
                    if (Item.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGPicture)))
                    {
                        return;
                    }
                }

                e.Effects = DragDropEffects.Move;
            }

            if (MoveData != null)
            {
                if (MoveData.InvokingControl == this)
                {
                    return;
                }

                foreach (NGObjectNamed Item in MoveData.MovedObjects)
                {
                    if (Item.ObjectClass != NGObjectMapped.GetObjectClass(typeof(NGPicture)))
                    {
                        return;
                    }

                    if (Item.ParentUID == this.ParentFolder.ObjectUID)
                    {
                        return;
                    }
                }

                e.Effects = DragDropEffects.Move;
            }

        }



        private void comboBoxView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Uses the index order from OnViewModeChanged in reverse; any other index, such as -1,
            // leaves the mode unchanged.
            switch (this.comboBoxView.SelectedIndex)
            {
                case 0:
                    this.ViewMode = ViewModes.BigPictures;
                    break;
                case 1:
                    this.ViewMode = ViewModes.MediumPictures;
                    break;
                case 2:
                    this.ViewMode = ViewModes.SmallPictures;
                    break;
                case 3:
                    this.ViewMode = ViewModes.Details;
                    break;
            }
        }

        private void InnerListBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Resizing can reveal containers that were outside the viewport before.
            this.RefreshPictures();
        }

        private void popupMenuPictureEdit_Click(object sender, RoutedEventArgs e)
        {
            this.PictureEdit();
        }

        /// <summary>
        /// Builds one data object that carries trashable and movable payloads naming this control.
        /// A link payload is added only when exactly one picture is dragged. DoDragDrop returns
        /// only after the drop finishes, and the Dragging flag is cleared afterwards.
        /// </summary>
        private void innerListBox_Drag(object sender, MouseEventArgs e)
        {
            List<NGObjectNamed> DraggedItems = new List<NGObjectNamed>();
            foreach (NGPicture Item in ((ListBox)(sender)).SelectedItems)
            {
                DraggedItems.Add(Item);
            }

            if (DraggedItems.Count > 0)
            {
                DataObject DataObject = new DataObject();

                DataObject.SetData(typeof(DragDataTrashableMulti), new DragDataTrashableMulti(this, DraggedItems));
                DataObject.SetData(typeof(DragDataMovableMulti), new DragDataMovableMulti(this, DraggedItems));
                if (DraggedItems.Count == 1)
                {
                    DataObject.SetData(typeof(DragDataLink), new DragDataLink(this, DraggedItems[0]));
                }

                DragDrop.DoDragDrop(this, DataObject, DragDropEffects.Move | DragDropEffects.Link);

                this.innerListBox.Dragging = false;
            }

        }

        private void popupMenuDelete_Click(object sender, RoutedEventArgs e)
        {
            // true - just set to deleted item
            // false - purge
            this.DeleteSelectedPictures(Keyboard.Modifiers != System.Windows.Input.ModifierKeys.Shift);
        }

        public void TrashMulti(List<NGObjectNamed> objectsToTrash)
        {
            // Always uses trash mode, never a permanent delete.
            this.DeletePictures(objectsToTrash, true);
        }

        public void MoveMulti(List<NGObjectNamed> objectsToMove, NGObjectNamed newParent)
        {
            // The new parent is cast with as, so a parent that is not an NGFolder arrives in
            // MoveItems as null.
            this.MoveItems(objectsToMove, newParent as NGFolder);
        }

        private void MoveItems(List<NGObjectNamed> objectsToMove, NGFolder newParent)
        {
            // Unlike MoveSelectedItems, this call passes a real target folder and this control as
            // the last argument.
            WindowMoveItems.MoveItems(this.Session, "w0000000000000000000000000000004", objectsToMove, newParent, false, this);
        }

        private void buttonStockPhotos_Click(object sender, RoutedEventArgs e)
        {
            // Looks up a generic settings entry by its fixed key and opens its configuration with
            // the current Pictures list and the parent window.
            this.Session.GenericSettingsController["NGPluginStockPhotoBrowser"].ShowConfig(this.Pictures, NGUI.GetParentWindow(this));
        }

        private void popupMenuImportStockPhoto_Click(object sender, RoutedEventArgs e)
        {
            this.Session.GenericSettingsController["NGPluginStockPhotoBrowser"].ShowConfig(this.Pictures, NGUI.GetParentWindow(this));
        }

        private void CommandBindingCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            // Copy is available only while something is selected.
            e.CanExecute = this.innerListBox.SelectedItem != null;
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                NGPicture SelectedItem = this.innerListBox.SelectedItem as NGPicture;
                if (SelectedItem != null)
                {
                    // Only the selected picture's ObjectUID goes on the clipboard, under the
                    // custom "NGPicture" format. Passing false asks that the data not be kept once
                    // the application exits.
                    Clipboard.SetDataObject(new DataObject("NGPicture", SelectedItem.ObjectUID), false);
                }
            }
            catch (Exception)
            { }
        }
    }
}
