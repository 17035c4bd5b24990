/*
 * A horizontal strip of SplitButtonFolder buttons showing the folder path from RootUID down to
 * SelectedUID. Changing Session, SelectedUID or RootUID calls Update, which clears the buttons and
 * queues an asynchronous ancestor load. A version counter drops results from any load that has
 * been superseded. HandleSuccess rebuilds the buttons and remembers the selected folder and its
 * parent. Folder clicks and add-folder requests bubbling up from the child buttons come back out
 * as this control's own FolderClicked event.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public class BreadCrumbsFolder : StackPanel
    {
        public delegate void FolderClickedRoutedEventHandler(object sender, NGUIDEventArgs e);

        /// <summary>
        /// Bubble routing lets any containing element handle FolderClicked as it travels up from
        /// this panel.
        /// </summary>
        public static readonly RoutedEvent FolderClickedRoutedEvent = EventManager.RegisterRoutedEvent("FolderClicked", RoutingStrategy.Bubble, typeof(FolderClickedRoutedEventHandler), typeof(BreadCrumbsFolder));

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(BreadCrumbsFolder), new UIPropertyMetadata(null, new PropertyChangedCallback((s, e) => { ((BreadCrumbsFolder)s).Update(); })));

        public static readonly DependencyProperty SelectedUIDProperty =
            DependencyProperty.Register("SelectedUID", typeof(String), typeof(BreadCrumbsFolder), new UIPropertyMetadata(null, new PropertyChangedCallback((s, e) => { ((BreadCrumbsFolder)s).Update(); })));

        /// <summary>
        /// Default root; entries in the ancestor list before this UID get no button.
        /// </summary>
        public static readonly DependencyProperty RootUIDProperty =
            DependencyProperty.Register("RootUID", typeof(String), typeof(BreadCrumbsFolder), new UIPropertyMetadata("w0000000000000000000000000000004", new PropertyChangedCallback((s, e) => { ((BreadCrumbsFolder)s).Update(); })));

        public event FolderClickedRoutedEventHandler FolderClicked
        {
            add { this.AddHandler(FolderClickedRoutedEvent, value); }
            remove { this.RemoveHandler(FolderClickedRoutedEvent, value); }
        }

        public BreadCrumbsFolder()
            : base()
        {
            this.Orientation = Orientation.Horizontal;
            // These handlers catch the events that bubble up from the child SplitButtonFolder
            // buttons created in HandleSuccess.
            this.AddHandler(SplitButtonFolder.FolderClickedRoutedEvent, new SplitButtonFolder.FolderClickedRoutedEventHandler(HandleFolderClicked));
            this.AddHandler(SplitButtonFolder.AddFolderRoutedEvent, new SplitButtonFolder.AddFolderRoutedEventHandler(HandleAddFolder));
        }

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)this.GetValue(BreadCrumbsFolder.SessionProperty); }
            set { this.SetValue(BreadCrumbsFolder.SessionProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public String SelectedUID
        {
            get { return (String)this.GetValue(BreadCrumbsFolder.SelectedUIDProperty); }
            set { this.SetValue(BreadCrumbsFolder.SelectedUIDProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public String RootUID
        {
            get { return (String)this.GetValue(BreadCrumbsFolder.RootUIDProperty); }
            set { this.SetValue(BreadCrumbsFolder.RootUIDProperty, value); }
        }

        private void Update()
        {
            // Nothing happens until both SelectedUID and Session are set; until then any existing
            // buttons stay.
            if (this.SelectedUID != null && this.Session != null)
            {
                this.Children.Clear();
                // The callback captures this call's version. If SelectedUID changes twice quickly,
                // the first load returns with version 1 while loadVersion is 2 and is ignored, so
                // only the latest path is drawn.
                int version = ++this.loadVersion;
                this.Session.FolderController.QueueLoadAncestors(this.SelectedUID,
                    folders => { if (version == this.loadVersion) HandleSuccess(folders); }, HandleError);
            }
        }

        private int loadVersion = 0;
        private NGFolder selectedFolder = null;
        private NGFolder parentFolder = null;
        /// <summary>
        /// The last entry is taken as the selected folder and the one before it as its parent, so
        /// the list must hold at least two entries.
        /// </summary>
        private void HandleSuccess(List<NGObject> folders)
        {
            bool found = false;
            selectedFolder = this.Session.FolderController.GetFolder(folders[folders.Count - 1].ObjectUID);
            parentFolder = this.Session.FolderController.GetFolder(folders[folders.Count - 2].ObjectUID);
            // Entries before the one matching RootUID are skipped. The root gets the home image
            // and IsRoot, and each later entry gets a plain button. For [A, R, B, C] with RootUID
            // R the buttons are R, B, C; if RootUID never appears, no buttons are added.
            foreach (NGObject folder in folders)
            {
                if (found)
                {
                    SplitButtonFolder sbutton = new SplitButtonFolder(this.Session, folder.ObjectUID);
                    this.Children.Add(sbutton);
                }
                else if (folder.ObjectUID == this.RootUID)
                {
                    found = true;
                    SplitButtonFolder sbutton = new SplitButtonFolder(this.Session, folder.ObjectUID);
                    sbutton.RootImage = NGUI.FindImageInRessources("/16x16/Home.png");
                    sbutton.IsRoot = true;
                    this.Children.Add(sbutton);
                }
            }
        }

        /// <summary>
        /// Load failures are ignored, and the panel stays empty after the Clear in Update.
        /// </summary>
        private void HandleError(Exception error)
        {
        }

        public void HandleFolderClicked(object sender, NGUIDEventArgs e)
        {
            // Re-raising under this control's event lets listeners subscribe once here instead of
            // on each child button.
            this.RaiseEvent(new NGUIDEventArgs(FolderClickedRoutedEvent, e.ObjectUID));
        }

        public void HandleAddFolder(object sender, NGObjectEventArgs e)
        {
            this.AddFolder((NGFolder)e.EventObject);
        }

        public void AddFolder(NGFolder parentFolder)
        {
            // A null result means no folder was created; otherwise FolderClicked carries the new
            // UID, so listeners can move to it.
            NGFolder newFolder = WindowAddTopic.Show(this.Session, parentFolder, this);
            if (newFolder != null)
                this.RaiseEvent(new NGUIDEventArgs(FolderClickedRoutedEvent, newFolder.ObjectUID));
        }

        public void AddFolder()
        {
            // This uses the state from the last successful load and does nothing before one. For
            // the selected folder with that particular UID, the new folder goes under it; in every
            // other case it goes under the selected folder's parent.
            if (this.selectedFolder != null)
            {
                if (this.selectedFolder.ObjectUID == "w0000000000000000000000000000013")
                    this.AddFolder(this.selectedFolder);
                else
                    this.AddFolder(this.parentFolder);
            }
        }
    }
}
