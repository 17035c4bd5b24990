/*
 * Lets a user go from a folder tree to a page list and then to one paragraph stream of the chosen
 * page, and reports the stream picked in the inner selector. Setting ParagraphStreamUID or Session
 * calls Load. With a UID, Load loads the stream with its ancestors and pre-selects the matching
 * folder, page and stream; otherwise it falls back to whatever the tree and the list have
 * selected. After either path it wires the tree and list selection events, so later folder clicks
 * refill the page list and later page clicks refill the stream selector.
 */
using System;
using ZalvaRo;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Page and paragraph stream selector, with large treeviews.
    /// If no paragraph stream is selected, returns the first paragraph stream of the selected page
    /// </summary>
    public partial class ParagraphStreamSelectorBig : UserControl
    {
        /// <summary>
        /// Identifies the session dependency property.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(ParagraphStreamSelectorBig), new UIPropertyMetadata(null, OnSessionChanged));

        /// <summary>
        /// Session changes reload, but Load does nothing until ParagraphStreamUID has also been
        /// set.
        /// </summary>
        private static void OnSessionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ParagraphStreamSelectorBig)d).Load();
        }

        /// <summary>
        /// Identifies the IsEditable dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(ParagraphStreamSelectorBig), new UIPropertyMetadata(false));

        /// <summary>
        /// Initializes the control.
        /// </summary>
        public ParagraphStreamSelectorBig()
        {
            InitializeComponent();
            // The folder tree always starts from this fixed root UID.
            this.treeViewFolder.RootUID = "w0000000000000000000000000000004";
        }

        /// <summary>
        /// A ZalvaRo session. 
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Make it possible to create new pages or folders.
        /// </summary>
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        /// <summary>
        /// Holds only the UID requested for Load; the getter below reports the inner selector's
        /// current stream instead, so reading back right after a set can differ until the load
        /// finishes.
        /// </summary>
        private string paragraphStreamUID;
        /// <summary>
        /// The ParagraphStreamUID of the selected paragraph stream
        /// </summary>
        public string ParagraphStreamUID
        {
            get
            {
                // Returns an empty string, not null, when no stream is selected.
                if (this.paragraphStreamSelector.SelectedParagraphStream != null)
                    return this.paragraphStreamSelector.SelectedParagraphStream.ObjectUID;
                else
                    return "";
            }
            set
            {
                paragraphStreamUID = value;
                Load();
            }
        }

        /// <summary>
        /// The selected paragraph stream
        /// </summary>
        public NGParagraphStream SelectedParagraphStream
        {
            get { return this.paragraphStreamSelector.SelectedParagraphStream;  }
        }

        private void Load()
        {
            // A null UID means it was never set, so nothing happens; an empty string skips loading
            // but still wires up the current tree and list selection.
            if (Session != null && paragraphStreamUID != null)
            {
                if (paragraphStreamUID != string.Empty)
                {
                    Session.ParagraphStreamController.QueueLoadAncestorsAndItem(paragraphStreamUID,
                        delegate(NGItemListController<NGParagraphStream>.LoadAncestorsAndItemResult r)
                        {
                            // The page comes from the second-to-last ancestor and its folder from
                            // the one before it; for example, with 5 ancestors these are indexes 3
                            // and 2.
                            NGFolder f = Session.FolderController.GetFolder(r.Ancestors[r.Ancestors.Count - 3].ObjectUID);
                            NGPluginPage p = Session.PageController.GetItem(r.Ancestors[r.Ancestors.Count - 2].ObjectUID);
                            this.treeViewFolder.MarkItem(f);
                            this.listViewPages.ParentFolder = f;
                            // Selecting and scrolling to the page shows the pre-selection in the
                            // list; the page goes to the stream selector before the stream itself
                            // is set.
                            this.listViewPages.innerListBox.SelectedItem = p;
                            this.listViewPages.innerListBox.ScrollIntoView(p);
                            paragraphStreamSelector.Page = p;
                            paragraphStreamSelector.SelectedParagraphStream = r.Item;
                            // Selection handlers are attached only after the folder, page and
                            // stream have been set.
                            AttachSelectionChangedHandler();
                        },
                        delegate(Exception ex)
                        {
                            // When the load fails, falls back to the tree's and list's current
                            // selection, the same as for an empty UID.
                            this.listViewPages.ParentFolder = (NGFolder)this.treeViewFolder.InnerTreeView.SelectedItem;
                            paragraphStreamSelector.Page = (NGPluginPage)this.listViewPages.innerListBox.SelectedItem;
                            AttachSelectionChangedHandler();
                        }
                        );
                }
                else
                {
                    this.listViewPages.ParentFolder = (NGFolder)this.treeViewFolder.InnerTreeView.SelectedItem;
                    paragraphStreamSelector.Page = (NGPluginPage)this.listViewPages.innerListBox.SelectedItem;
                    AttachSelectionChangedHandler();
                }
            }
        }

        private void AttachSelectionChangedHandler()
        {
            treeViewFolder.treeViewFolders.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(treeViewFolders_SelectedItemChanged);
            listViewPages.innerListBox.SelectionChanged += new SelectionChangedEventHandler(innerListBox_SelectionChanged);
        }

        private void innerListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With nothing selected, or an item that is not a page, "as" gives null, which is
            // passed to the stream selector.
            paragraphStreamSelector.Page = listViewPages.innerListBox.SelectedItem as NGPluginPage;
        }

        private void treeViewFolders_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A non-folder or missing selection passes null as the page list's parent folder.
            listViewPages.ParentFolder = treeViewFolder.InnerTreeView.SelectedItem as NGFolder;
        }
    }
}
