/*
 * Lets the user pick plugin pages through a folder tree and a page list, and can preselect one
 * page by its UID. Setting Session or ObjectUID calls Load, which, once both are present, asks the
 * PageController for the page and its ancestors, marks the page's folder in the tree and then
 * selects and scrolls to the page in the list. The ObjectUID getter reads the current list
 * selection rather than the stored value, so a value set is only read back after the load has
 * selected it. Orientation rearranges the same grid into a side-by-side or a stacked layout.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for PageSelectorBig.xaml
    /// </summary>
    public partial class PageSelectorBig : UserControl
    {
        /// <summary>
        /// Either order of setting Session and ObjectUID works, because Load does nothing until
        /// both are present.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(PageSelectorBig), new UIPropertyMetadata(null, (s, e) => { ((PageSelectorBig)s).Load(); }));
        /// <summary>
        /// IsEditable and ShowPageEdit have no change callbacks; this class only stores them.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(PageSelectorBig), new UIPropertyMetadata(true));
        public static readonly DependencyProperty ShowPageEditProperty = DependencyProperty.Register("ShowPageEdit", typeof(bool), typeof(PageSelectorBig), new UIPropertyMetadata(false));
        /// <summary>
        /// A dependency property's default value does not raise its change callback, so the
        /// constructor calls OnOrientationChanged itself to apply the Horizontal layout.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(PageSelectorBig), new UIPropertyMetadata(Orientation.Horizontal, (s, e) => { ((PageSelectorBig)s).OnOrientationChanged(); }));

        /// <summary>
        /// The UID to preselect; an empty string means no preselection and makes Load skip the
        /// request.
        /// </summary>
        string objectUID = "";

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)this.GetValue(PageSelectorBig.SessionProperty); }
            set { this.SetValue(PageSelectorBig.SessionProperty, value); }
        }


        [System.ComponentModel.Category("Common Properties")]
        public bool IsEditable
        {
            get { return (bool)this.GetValue(PageSelectorBig.IsEditableProperty); }
            set { this.SetValue(PageSelectorBig.IsEditableProperty, value); }
        }
        [System.ComponentModel.Category("Common Properties")]
        public bool ShowPageEdit
        {
            get { return (bool)this.GetValue(PageSelectorBig.ShowPageEditProperty); }
            set { this.SetValue(PageSelectorBig.ShowPageEditProperty, value); }
        }
        [System.ComponentModel.Category("Common Properties")]
        public Orientation Orientation
        {
            get { return (Orientation)this.GetValue(PageSelectorBig.OrientationProperty); }
            set { this.SetValue(PageSelectorBig.OrientationProperty, value); }
        }
        [System.ComponentModel.Category("Common Properties")]
        public string ObjectUID
        {
            get
            {
                // Returns "" when nothing is selected, e.g. right after ObjectUID is set and
                // before the load has finished selecting the page.
                if (listViewPages.innerListBox.SelectedItem != null)
                    return ((NGPluginPage)listViewPages.innerListBox.SelectedItem).ObjectUID;
                return "";
            }
            set
            {
                objectUID = value;
                Load();
            }
        }
        [System.ComponentModel.Category("Common Properties")]
        public NGPluginPage SelectedObject
        {
            get { return (NGPluginPage)listViewPages.innerListBox.SelectedItem; }
        }

        [System.ComponentModel.Category("Common Properties")]
        public List<NGPluginPage> SelectedObjects
        {
            // Selection is read from SelectedItems, so items of a virtualizing list that were
            // never shown are still covered.
            get 
            {
                List<NGPluginPage> selectedObjects = new List<NGPluginPage>();
                // The result follows list order, not click order: selecting the fourth item and
                // then the second yields them as second, fourth.
                foreach (NGPluginPage item in listViewPages.innerListBox.Items)
                {
                    if (listViewPages.innerListBox.SelectedItems.Contains(item))
                        selectedObjects.Add(item);
                }
                return selectedObjects;
            }
        }

        public PageSelectorBig()
        {
            InitializeComponent();
            OnOrientationChanged();
        }

        public void Load()
        {
            if (Session != null)
            {
                if (objectUID != "")
                {
                    // The failure callback is null, so a failed load leaves tree and list
                    // unchanged.
                    Session.PageController.QueueLoadAncestorsAndItem(
                        objectUID,
                        (success) =>
                        {
                            // The folder is taken from the second-to-last ancestor entry, e.g.
                            // index 1 when Ancestors holds 3 entries, so the result must hold at
                            // least two.
                            NGFolder folder = Session.FolderController.GetFolder(success.Ancestors[success.Ancestors.Count - 2].ObjectUID);
                            treeViewFolderPage.MarkItem(folder);
                            listViewPages.innerListBox.SelectedItem = success.Item;
                            listViewPages.innerListBox.ScrollIntoView(success.Item);
                        },
                        null);
                }
            }
        }

        private void OnOrientationChanged()
        {
            // Horizontal puts the tree in column 0 and the list in column 1, both in row 1 under
            // their labels, with the splitter on the right edge of column 0 spanning rows 0 and 1;
            // rows 2 and 3 are Auto and left empty.
            switch (Orientation)
            {
                case Orientation.Horizontal:
                    gridMain.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Auto);
                    gridMain.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
                    gridMain.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Auto);
                    gridMain.RowDefinitions[3].Height = new GridLength(1, GridUnitType.Auto);
                    gridMain.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                    gridMain.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    Grid.SetColumn(labelFolder, 0);
                    Grid.SetRow(labelFolder, 0);
                    Grid.SetColumn(treeViewFolderPage, 0);
                    Grid.SetRow(treeViewFolderPage, 1);
                    Grid.SetColumn(labelPages, 1);
                    Grid.SetRow(labelPages, 0);
                    Grid.SetColumn(listViewPages, 1);
                    Grid.SetRow(listViewPages, 1);
                    Grid.SetColumn(gridSplitter, 0);
                    Grid.SetRow(gridSplitter, 0);
                    Grid.SetRowSpan(gridSplitter, 2);
                    Grid.SetColumnSpan(gridSplitter, 1);
                    gridSplitter.HorizontalAlignment = HorizontalAlignment.Right;
                    gridSplitter.VerticalAlignment = VerticalAlignment.Stretch;
                    // Double.NaN clears an explicit size, so the splitter stretches to the rows it
                    // spans instead of keeping the 12 set by the Vertical layout.
                    gridSplitter.Height = Double.NaN;
                    gridSplitter.Width = 12;
                    // CurrentAndNext resizes column 0, which holds the splitter, against column 1.
                    gridSplitter.ResizeBehavior = GridResizeBehavior.CurrentAndNext;
                    labelFolder.Margin = new Thickness(0, 0, 0, 6);
                    treeViewFolderPage.Margin = new Thickness(0, 0, 12, 0);
                    labelPages.Margin = new Thickness(0, 0, 0, 6);
                    listViewPages.Margin = new Thickness(0, 0, 0, 0);
                    break;
                // Vertical stacks everything in column 0: tree in rows 0 and 1, list in rows 2 and
                // 3, with the splitter at the top of row 2 spanning both columns; column 1 becomes
                // Auto and, being empty, takes no width.
                case Orientation.Vertical:
                    gridMain.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Auto);
                    gridMain.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
                    gridMain.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Auto);
                    gridMain.RowDefinitions[3].Height = new GridLength(1, GridUnitType.Star);
                    gridMain.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                    gridMain.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Auto);
                    Grid.SetColumn(labelFolder, 0);
                    Grid.SetRow(labelFolder, 0);
                    Grid.SetColumn(treeViewFolderPage, 0);
                    Grid.SetRow(treeViewFolderPage, 1);
                    Grid.SetColumn(labelPages, 0);
                    Grid.SetRow(labelPages, 2);
                    Grid.SetColumn(listViewPages, 0);
                    Grid.SetRow(listViewPages, 3);
                    Grid.SetColumn(gridSplitter, 0);
                    Grid.SetRow(gridSplitter, 2);
                    Grid.SetRowSpan(gridSplitter, 1);
                    Grid.SetColumnSpan(gridSplitter, 2);
                    gridSplitter.HorizontalAlignment = HorizontalAlignment.Stretch;
                    gridSplitter.VerticalAlignment = VerticalAlignment.Top;
                    gridSplitter.Height = 12;
                    gridSplitter.Width = Double.NaN;
                    // PreviousAndNext makes the splitter in row 2 resize the tree's row 1 against
                    // the list's row 3, both Star rows.
                    gridSplitter.ResizeBehavior = GridResizeBehavior.PreviousAndNext;
                    labelFolder.Margin = new Thickness(0, 0, 0, 6);
                    treeViewFolderPage.Margin = new Thickness(0, 0, 0, 0);
                    // The 12 top margin on labelPages leaves room for the 12-high splitter that
                    // shares row 2 and sits at its top.
                    labelPages.Margin = new Thickness(0, 12, 0, 6);
                    listViewPages.Margin = new Thickness(0, 0, 0, 0);
                    break;
            }
        }

    }
}
