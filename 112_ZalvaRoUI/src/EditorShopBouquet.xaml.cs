/*
 * Edits an NGBouquet through three tabs, one for each item source: child pages, child products or
 * a manual list. Setting Bouquet or Session runs WriteToControls, which selects and fills the tab
 * for the bouquet's ItemSource once both values are present. Reading Bouquet runs
 * ReadFromControls, which copies the selected tab's controls back into the same bouquet object
 * before returning it. Folder selector IDs are applied at idle dispatcher priority rather than
 * immediately.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public partial class EditorShopBouquet : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The bouquet being edited. The getter writes control values into this same instance, so
        /// callers get back the object they set, updated in place.
        /// </summary>
        NGBouquet bouquet;

        /// <summary>
        /// Changing Session reruns WriteToControls, so Session and Bouquet may be set in either
        /// order; whichever arrives second fills the controls.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SessionProperty = System.Windows.DependencyProperty.Register("Session", typeof(NGSession), typeof(EditorShopBouquet), new UIPropertyMetadata(null, (s, e) => ((EditorShopBouquet)s).WriteToControls()));

        public NGBouquet Bouquet
        {
            get
            {
                // Syncs the controls into the bouquet on every read, so the returned value
                // reflects edits the user has made in the controls.
                ReadFromControls();
                return bouquet;
            }
            set
            {
                bouquet = value;
                WriteToControls();
            }
        }

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public EditorShopBouquet()
        {
            InitializeComponent();
            // Starts on the current-page option, whose Checked handler hides the user folder
            // selector.
            RadioButtonPagesCurrent.IsChecked = true;
        }

        void RadioButtonPagesCurrent_Checked(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            FolderSelectorPagesUser.Visibility = System.Windows.Visibility.Hidden;
        }

        void RadioButtonPagesUser_Checked(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            FolderSelectorPagesUser.Visibility = System.Windows.Visibility.Visible;
        }

        void WriteToControls()
        {
            if ((bouquet != null) && (Session != null))
            {
                switch (bouquet.ItemSource)
                {
                    case NGBouquet.ItemSources.ChildPages:
                        {
                            TabItemPages.IsSelected = true;
                            // An empty ParentUID selects the current-page option. Any other value
                            // selects the user option and loads that folder into the selector.
                            if (bouquet.ParentUID == "")
                            {
                                RadioButtonPagesCurrent.IsChecked = true;
                            }
                            else
                            {
                                RadioButtonPagesUser.IsChecked = true;
                                // The UID assignment is queued at SystemIdle priority, so it runs
                                // after pending higher-priority dispatcher work such as layout and
                                // loading.
                                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new System.Action(() =>
                                {
                                    FolderSelectorPagesUser.ObjectUID = bouquet.ParentUID;
                                }));
                            }
                            ComboBoxSortModePages.SortMode = bouquet.SortMode;
                            buttonFilterPages.SkipItems = bouquet.SkipItems;
                            buttonFilterPages.MaxItems = bouquet.MaxItems;
                        }
                        break;
                    case NGBouquet.ItemSources.ChildProducts:
                        {
                            TabItemProducts.IsSelected = true;
                            buttonFilterProducts.SkipItems = bouquet.SkipItems;
                            buttonFilterProducts.MaxItems = bouquet.MaxItems;
                            ComboBoxSortModeProducts.SortMode = bouquet.SortMode;
                            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new System.Action(() =>
                            {
                                folderSelectorProductsRoot.ObjectUID = bouquet.ParentUID;
                            }));
                        }
                        break;
                    case NGBouquet.ItemSources.Manual:
                        {
                            TabItemManual.IsSelected = true;
                            // Manual items are handed over as XML to the nested list box's own
                            // bouquet.
                            listBoxShopBouquet.Bouquet.ItemsXML = bouquet.ItemsXML;
                        }
                        break;
                }
            }
        }

        void ReadFromControls()
        {
            // Only a tab that is both loaded and selected is read, and the first matching branch
            // wins. On the products tab with no folder selected, no branch matches and the bouquet
            // keeps its earlier values.
            if (TabItemPages.IsLoaded && TabItemPages.IsSelected)
            {
                bouquet.ItemSource = NGBouquet.ItemSources.ChildPages;
                // The folder-based sources clear ItemsXML, so earlier manual items are not kept
                // alongside a folder source.
                bouquet.ItemsXML = "";
                if (RadioButtonPagesCurrent.IsChecked == true)
                {
                    bouquet.ParentUID = "";
                }
                else
                {
                    bouquet.ParentUID = FolderSelectorPagesUser.ObjectUID;
                }
                bouquet.SortMode = ComboBoxSortModePages.SortMode;
                bouquet.MaxItems = buttonFilterPages.MaxItems;
                bouquet.SkipItems = buttonFilterPages.SkipItems;
            }
            else if (TabItemProducts.IsLoaded && TabItemProducts.IsSelected && folderSelectorProductsRoot.SelectedFolder != null)
            {
                bouquet.ItemSource = NGBouquet.ItemSources.ChildProducts;
                bouquet.ItemsXML = "";
                bouquet.ParentUID = folderSelectorProductsRoot.SelectedFolder.ObjectUID;
                bouquet.MaxItems = buttonFilterProducts.MaxItems;
                bouquet.SkipItems = buttonFilterProducts.SkipItems;
                bouquet.SortMode = ComboBoxSortModeProducts.SortMode;
            }
            else if (TabItemManual.IsLoaded && TabItemManual.IsSelected)
            {
                bouquet.ItemSource = NGBouquet.ItemSources.Manual;
                bouquet.ItemsXML = listBoxShopBouquet.Bouquet.ItemsXML;
                bouquet.ParentUID = "";
                // Manual lists always use natural order. MaxItems and SkipItems are left as they
                // were.
                bouquet.SortMode = NGBouquet.SortModes.Natural;
            }
        }
    }
}
