using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Split button that shows a folder and lists its subfolders in the drop down
    /// </summary>
    public class SplitButtonFolder : SplitButton
    {
        /// <summary>
        /// Defines the <see cref="RoutedEvent"/> <see cref="FolderClickedRoutedEvent"/>
        /// </summary>
        public static readonly RoutedEvent FolderClickedRoutedEvent =
            EventManager.RegisterRoutedEvent("FolderClicked", RoutingStrategy.Bubble, typeof(FolderClickedRoutedEventHandler), typeof(SplitButtonFolder));

        /// <summary>
        /// Delegate to use for Folder Clicked routed events
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event</param>
        public delegate void FolderClickedRoutedEventHandler(object sender, NGUIDEventArgs e);

        /// <summary>
        /// Delegate to use for Add Folder routed events
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event</param>
        public delegate void AddFolderRoutedEventHandler(object sender, NGObjectEventArgs e);

        /// <summary>
        /// Defines the <see cref="RoutedEvent"/> <see cref="AddFolderRoutedEvent"/>
        /// </summary>
        public static readonly RoutedEvent AddFolderRoutedEvent =
                EventManager.RegisterRoutedEvent("AddFolder", RoutingStrategy.Bubble, typeof(AddFolderRoutedEventHandler), typeof(SplitButtonFolder));

        /// <summary>
        /// Provide CLR accessors for the event <see cref="FolderClicked"/>
        /// </summary>
        public event FolderClickedRoutedEventHandler FolderClicked
        {
            add { AddHandler(FolderClickedRoutedEvent, value); }
            remove { RemoveHandler(FolderClickedRoutedEvent, value); }
        }

        // Provide CLR accessors for the event AddFolder 
        public event AddFolderRoutedEventHandler AddFolder
        {
            add { AddHandler(AddFolderRoutedEvent, value); }
            remove { RemoveHandler(AddFolderRoutedEvent, value); }
        }

        // Reference to stack panel in drop down menu
        private StackPanel stackPanelPopup = null;

        // Wait animation for load folders
        private WaitSpinner waitSpinner = null;

        /// <summary>
        /// Gets or sets the session
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> <see cref="Session"/>
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(SplitButtonFolder),
                new UIPropertyMetadata(null, (s, e) => ((SplitButtonFolder)s).SetParentUID()));

        // Selected parent folder
        private NGFolder parentFolder = null;

        // Root image control
        private Image rootImage = null;

        // Caption in content
        private TextBlock textBlockCaption = null;

        /// <summary>
        /// Gets or sets the folder UID
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public string ParentUID
        {
            get { return (string)GetValue(ParentUIDProperty); }
            set { SetValue(ParentUIDProperty, value); }
        }

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> <see cref="ParentUID"/>
        /// </summary>
        public static readonly DependencyProperty ParentUIDProperty =
            DependencyProperty.Register("ParentUID", typeof(string), typeof(SplitButtonFolder),
                new UIPropertyMetadata(null, (s, e) => ((SplitButtonFolder)s).SetParentUID()));

        /// <summary>
        /// Gets or set the root image property
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public ImageSource RootImage
        {
            get { return (ImageSource)GetValue(RootImageProperty); }
            set { SetValue(RootImageProperty, value); }
        }

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> <see cref="RootImageProperty"/>
        /// </summary>
        public static readonly DependencyProperty RootImageProperty =
            DependencyProperty.Register("RootImage", typeof(ImageSource), typeof(SplitButtonFolder),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Boolean property to test if the current control is root control
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public bool IsRoot
        {
            get { return (bool)GetValue(IsRootProperty); }
            set { SetValue(IsRootProperty, value); }
        }
        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> <see cref="IsRootProperty"/>
        /// </summary>
        public static readonly DependencyProperty IsRootProperty =
            DependencyProperty.Register("IsRoot", typeof(bool), typeof(SplitButtonFolder),
                new UIPropertyMetadata(false, (s, e) => ((SplitButtonFolder)s).SetParentUID()));

        /// <summary>
        /// Set the parent Folder
        /// </summary>
        private void SetParentUID()
        {
            // Runs whenever Session, ParentUID or IsRoot changes, so it may run before all three
            // are set; nothing happens until both Session and ParentUID are non-null.
            if (Session != null && ParentUID != null)
            {
                // Find NGFolder
                parentFolder = Session.FolderController.GetFolder(ParentUID);

                
                    // The root button shows only the RootImage picture, and any other button shows
                    // the folder's display name. Switching IsRoot replaces Content with the other
                    // control.
                    if (IsRoot)
                    {
                        // Create root image
                        if (rootImage == null)
                        {
                            rootImage = new Image();
                        }

                        // Binding to this control's RootImage property means a later change of
                        // RootImage updates the picture without calling this method again.
                        Binding b = new Binding("RootImage");
                        b.Source = this;

                        rootImage.SetBinding(Image.SourceProperty, b);
                        rootImage.Stretch = Stretch.None;
                        rootImage.Margin = new Thickness(3);

                        this.Content = rootImage;
                }
                    else
                    {
                        // Create title textbox
                        if (textBlockCaption == null)
                        {
                            textBlockCaption = new TextBlock();
                        }

                        // If GetFolder found nothing, parentFolder is null, the binding has no
                        // source, and the caption stays empty.
                        Binding b = new Binding("DisplayName");
                        b.Source = parentFolder;

                        textBlockCaption.SetBinding(TextBlock.TextProperty, b);
                        textBlockCaption.Padding = new Thickness(6, 3, 6, 3);
                        this.Content = textBlockCaption;

                }
            }
        }

        /// <summary>
        /// Create a new control
        /// </summary>
        public SplitButtonFolder() : base()
        {
            // Init stack panel popup
            stackPanelPopup = new StackPanel();
            stackPanelPopup.Margin = new Thickness(3);
            // The drop-down is refilled on each opening, and this one panel is kept as its content
            // for the life of the control.
            this.DropDownContent = stackPanelPopup;

            // Wait animation
            waitSpinner = new WaitSpinner();
            waitSpinner.Width = 22;
            waitSpinner.Height = 22;
            waitSpinner.Margin = new Thickness(32, 6, 32, 6);

            // Set events
            this.Opened += new RoutedEventHandler(SplitButtonFolder_Opened);
            this.Click += new RoutedEventHandler(SplitButtonFolder_Click);

            this.UseLayoutRounding = true;

            // Click and Opened are hooked in the constructor, so every instance, including ones
            // built from XAML, gets the same behaviour.
            this.HorizontalArrow = true;
        }

        /// <summary>
        /// The session is set before ParentUID. SetParentUID runs after each of the two, but only
        /// the second call finds both values set.
        /// </summary>
        public SplitButtonFolder(NGSession session, string parentUID) : this()
        {
            Session = session;
            ParentUID = parentUID;
        }

        private void addFolderButton_Click(object sender, RoutedEventArgs e)
        {
            // parentFolder is passed as is and may be null if the folder lookup failed. Handlers
            // of AddFolder must allow for that.
            RaiseEvent(new NGObjectEventArgs(AddFolderRoutedEvent, parentFolder));
        }

        private void SplitButtonFolder_Click(object sender, RoutedEventArgs e)
        {
            // A root button has no folder of its own to navigate to, so a click on its main part
            // opens the drop-down instead.
            if (this.IsRoot)
            {
                this.IsOpen = true;
            }
            else
            {
                if (parentFolder != null)
                {
                    RaiseEvent(new NGUIDEventArgs(FolderClickedRoutedEvent, parentFolder.ObjectUID));
                }
            }
        }

        private void SplitButtonFolder_Opened(object sender, RoutedEventArgs e)
        {
            // The check uses ParentUID, but the load passes parentFolder, which can still be null
            // when no folder matched the UID.
            if (Session != null && ParentUID != null)
            {
                // Clear list
                stackPanelPopup.Children.Clear();
                // Show Waiter
                stackPanelPopup.Children.Add(waitSpinner);

                // Load Folder Children
                Session.FolderController.QueueLoadChildren(parentFolder, HandleSuccess, HandleError, false);
            }
        }

        // Folder Image Button Clicked
        private void folderButton_Click(object sender, RoutedEventArgs e)
        {
            // The popup is closed before the event is raised, so a handler that rebuilds or moves
            // the UI does not leave it open.
            IsOpen = false;
            ImageButton button = sender as ImageButton;
            if (button != null)
            {
                NGObject folder = button.Tag as NGObject;

                if (folder != null)
                {
                    RaiseEvent(new NGUIDEventArgs(FolderClickedRoutedEvent, folder.ObjectUID));
                }
            }
        }

        // Folders loaded
        private void HandleSuccess(NGFolder folder)
        {
            // Only the spinner is removed. If the popup was reopened before an earlier load
            // finished, two loads can each append their own set of buttons.
            stackPanelPopup.Children.Remove(waitSpinner);

            foreach (NGObject item in folder.Children)
            {
                // Create new button
                ImageButton button = new ImageButton();

                // Bind label
                Binding b = new Binding("DisplayName");
                b.Source = item;
                button.SetBinding(ImageButton.ContentProperty, b);

                // The menu holds only the folders' children, with no entry for the parent itself.
                // Each button keeps its item in Tag for the click handler.
                button.ButtonImage = NGUI.FindImageInRessources(@"/16x16/FolderOpen.png");
                button.Tag = item;
                // Bind click event
                button.Click += new RoutedEventHandler(folderButton_Click);

                // Add to stack panel
                stackPanelPopup.Children.Add(button);
            }

            // Add add new folder button
            ImageButton addFolderButton = new ImageButton();
            addFolderButton.ButtonImage = NGUI.FindImageInRessources(@"/16x16/AddFolder.png");
            // FindResource throws if langNewFolder cannot be resolved from this control's
            // resources.
            addFolderButton.Content = this.FindResource("langNewFolder");
            addFolderButton.Click += new RoutedEventHandler(addFolderButton_Click);

            // If at least one folder was added then move button down
            if (folder.Children.Count > 0)
            {
                addFolderButton.Margin = new Thickness(0, 12, 0, 0);
            }

            stackPanelPopup.Children.Add(addFolderButton);
        }

        // Error handling
        private void HandleError(Exception error)
        {
            stackPanelPopup.Children.Remove(waitSpinner);

            TextBlock textBlockError = new TextBlock();
            textBlockError.Text = error != null ? error.Message : string.Empty;
            textBlockError.Padding = new Thickness(6, 3, 6, 3);
            stackPanelPopup.Children.Add(textBlockError);
        }
    }
}
