/*
 * Lets the user pick products from a folder tree and a product list, and can preselect one product
 * by its UID. Setting Session or ObjectUID calls Load. Load asks the session's product controller
 * for the product's ancestors, then marks the parent folder in the tree and selects and scrolls to
 * the product in the list. Orientation places the same four controls and a splitter in one grid,
 * either side by side or stacked.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Collections.Generic;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaction logic for ProductSelectorBig.xaml
	/// </summary>
	public partial class ProductSelectorBig : UserControl
	{
		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession), typeof(ProductSelectorBig), new UIPropertyMetadata(null, (s, e) => ((ProductSelectorBig)s).Load()));

		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ProductSelectorBig), new UIPropertyMetadata(Orientation.Horizontal, (s, e) => ((ProductSelectorBig)s).OnOrientationChanged()));
		
		public static readonly DependencyProperty ProductPageUIDProperty =
			DependencyProperty.Register("ProductPageUID", typeof(string), typeof(ProductSelectorBig), new UIPropertyMetadata(""));

		/// <summary>
		/// The UID to preselect, which only Load reads. It is not what ObjectUID's getter returns.
		/// </summary>
		private string objectUID = "";

		public ProductSelectorBig()
		{
			InitializeComponent();

			// A dependency property's default value does not fire its change callback, so the
			// Horizontal layout is applied here once. This must run after InitializeComponent has
			// created the named grid and controls.
			OnOrientationChanged();
		}

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		[System.ComponentModel.Category("Common Properties")]
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		public string ProductPageUID
		{
			set { SetValue(ProductPageUIDProperty, value); }
			get { return (string)GetValue(ProductPageUIDProperty); }
		}

		[System.ComponentModel.Category("Common Properties")]
		public string ObjectUID
		{
			// Reads the list selection, not the stored field. Right after a set it still returns
			// the old selection, or an empty string when nothing is selected, until Load's
			// callback selects the item.
			get
			{
				if(listViewProducts.innerListBox.SelectedItem != null)
					return ((NGProduct)listViewProducts.innerListBox.SelectedItem).ObjectUID;

				return "";
			}

			set
			{
				objectUID = value;
				Load();
			}
		}

		[System.ComponentModel.Category("Common Properties")]
		public NGProduct SelectedObject
		{
			get
			{
				return (NGProduct)listViewProducts.innerListBox.SelectedItem;
			}
		}
		
		public List<NGProduct> SelectedProducts
		{
			get
			{
				// Copies the selection into a new list on each call, so later selection changes
				// leave the returned list as it was.
				List<NGProduct> selectedProducts = new List<NGProduct>();
				
				foreach(NGProduct product in listViewProducts.innerListBox.SelectedItems)
				{
					selectedProducts.Add(product);
				}
				
				return selectedProducts;
			}
		}
		
		public void Load()
		{
			// Does nothing until both a session and a non-empty UID are present; they may be set
			// in either order.
			if(Session != null && objectUID != "")
			{
				Session.ProductController.QueueLoadAncestorsAndItem(objectUID,
																	r =>
					{
						// The second-to-last ancestor is the folder that gets marked, so the
						// result needs at least two ancestors.
						NGFolder parentFolder = Session.FolderController.GetFolder(r.Ancestors[r.Ancestors.Count - 2].ObjectUID);
						
						treeViewFolderProduct.MarkItem(parentFolder);
						listViewProducts.innerListBox.SelectedItem = r.Item;
						listViewProducts.innerListBox.ScrollIntoView(r.Item);
					},
																	null);
			}
		}

		private void OnOrientationChanged()
		{
			switch(Orientation)
			{
			case Orientation.Horizontal:
				// Side by side: the folder column takes one quarter of the width and products take
				// three quarters. Rows 2 and 3 are Auto and stay empty.
				gridMain.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Auto);
				gridMain.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
				gridMain.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Auto);
				gridMain.RowDefinitions[3].Height = new GridLength(1, GridUnitType.Auto);
				gridMain.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
				gridMain.ColumnDefinitions[1].Width = new GridLength(3, GridUnitType.Star);
					
				Grid.SetColumn(labelFolder, 0);
				Grid.SetRow(labelFolder, 0);
				Grid.SetColumn(treeViewFolderProduct, 0);
				Grid.SetRow(treeViewFolderProduct, 1);
				Grid.SetColumn(labelProducts, 1);
				Grid.SetRow(labelProducts, 0);
				Grid.SetColumn(listViewProducts, 1);
				Grid.SetRow(listViewProducts, 1);
				// The splitter sits at the right edge of the folder column across rows 0 and 1.
				// CurrentAndNext resizes columns 0 and 1. The tree's right margin of 12 leaves
				// room for the splitter's width of 12, and a Height of NaN clears the fixed height
				// set by the stacked layout.
				Grid.SetColumn(gridSplitter, 0);
				Grid.SetRow(gridSplitter, 0);
				Grid.SetRowSpan(gridSplitter, 2);
				Grid.SetColumnSpan(gridSplitter, 1);
				gridSplitter.HorizontalAlignment = HorizontalAlignment.Right;
				gridSplitter.VerticalAlignment = VerticalAlignment.Stretch;
				gridSplitter.Height = double.NaN;
				gridSplitter.Width = 12;
				gridSplitter.ResizeBehavior = GridResizeBehavior.CurrentAndNext;
				
				labelFolder.Margin = new Thickness(0, 0, 0, 6);
				treeViewFolderProduct.Margin = new Thickness(0, 0, 12, 0);
				labelProducts.Margin = new Thickness(0, 0, 0, 6);
				listViewProducts.Margin = new Thickness(0, 0, 0, 0);
				
				break;
				
			case Orientation.Vertical:
				// Stacked: folders use rows 0 and 1 and products use rows 2 and 3, and the two
				// star rows share the height. Column 1 is Auto and empty.
				gridMain.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Auto);
				gridMain.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
				gridMain.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Auto);
				gridMain.RowDefinitions[3].Height = new GridLength(1, GridUnitType.Star);
				gridMain.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
				gridMain.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Auto);

				Grid.SetColumn(labelFolder, 0);
				Grid.SetRow(labelFolder, 0);
				Grid.SetColumn(treeViewFolderProduct, 0);
				Grid.SetRow(treeViewFolderProduct, 1);
				Grid.SetColumn(labelProducts, 0);
				Grid.SetRow(labelProducts, 2);
				Grid.SetColumn(listViewProducts, 0);
				Grid.SetRow(listViewProducts, 3); 
				Grid.SetColumn(gridSplitter, 0);
				// At the top of row 2 across both columns, PreviousAndNext resizes rows 1 and 3,
				// which hold the tree and the list. The products label's top margin of 12 keeps it
				// below the 12-high splitter.
				Grid.SetRow(gridSplitter, 2);
				Grid.SetRowSpan(gridSplitter, 1);
				Grid.SetColumnSpan(gridSplitter, 2);
				gridSplitter.HorizontalAlignment = HorizontalAlignment.Stretch;
				gridSplitter.VerticalAlignment = VerticalAlignment.Top;
				gridSplitter.Height = 12;
				gridSplitter.Width = double.NaN;
				gridSplitter.ResizeBehavior = GridResizeBehavior.PreviousAndNext;
				
				labelFolder.Margin = new Thickness(0, 0, 0, 6);
				treeViewFolderProduct.Margin = new Thickness(0, 0, 0, 0);
				labelProducts.Margin = new Thickness(0, 12, 0, 6);
				listViewProducts.Margin = new Thickness(0, 0, 0, 0);

				break;
			}
		}
	}
}
