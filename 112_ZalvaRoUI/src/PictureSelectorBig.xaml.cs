/*
 * Picks a picture by pairing a folder tree with a list of the pictures in the selected folder,
 * plus an optional preview. Setting Session or PictureUID calls Load. For a non-empty UID, Load
 * asks the picture controller for the item's ancestors, marks the parent folder in the tree, and
 * selects the picture. An empty UID shows the tree's current folder. Selection handlers are
 * attached only after Load finishes, whether it succeeds or fails. From then on, tree selection
 * changes the list's folder and list selection drives the preview. Update rebuilds the grid for
 * the current Orientation and ShowPreview.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public partial class PictureSelectorBig
	{
		/// <summary>
		/// Load returns early until both Session and PictureUID are set, so either can be assigned
		/// first.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(PictureSelectorBig), new UIPropertyMetadata(null, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((PictureSelectorBig)s).Load(); }));
		/// <summary>
		/// No change callback is registered, so changing ViewMode does not run Update.
		/// </summary>
		public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewMode", typeof(ListBoxEditablePictures.ViewModes), typeof(PictureSelectorBig), new UIPropertyMetadata(ListBoxEditablePictures.ViewModes.Details));
		/// <summary>
		/// ShowPreview and Orientation both rebuild the layout through Update.
		/// </summary>
		public static readonly DependencyProperty ShowPreviewProperty = DependencyProperty.Register("ShowPreview", typeof(bool), typeof(PictureSelectorBig), new UIPropertyMetadata(true, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((PictureSelectorBig)s).Update(); }));
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(PictureSelectorBig), new UIPropertyMetadata(Orientation.Horizontal, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((PictureSelectorBig)s).Update(); }));
		/// <summary>
		/// UID requested by the caller; null means nothing has been requested yet, and Load does
		/// nothing.
		/// </summary>
		private string pictureUID;

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public string PictureUID
		{
			// Returns the list's current selection, not the stored pictureUID, and "" when nothing
			// is selected, so reading it before an asynchronous load finishes does not echo the
			// value just set.
			get { if (listBoxPictures.innerListBox.SelectedItem != null) return ((NGPicture)listBoxPictures.innerListBox.SelectedItem).ObjectUID; else return ""; }
			set { pictureUID = value; Load(); }
		}

		public NGPicture SelectedPicture
		{
			get { return listBoxPictures.innerListBox.SelectedItem as NGPicture; }
		}

		[System.ComponentModel.Category("Common Properties")]
		public ListBoxEditablePictures.ViewModes ViewMode
		{
			get { return (ListBoxEditablePictures.ViewModes)GetValue(ViewModeProperty); }
			set { SetValue(ViewModeProperty, value); }
		}

		[System.ComponentModel.Category("Common Properties")]
		public bool ShowPreview
		{
			get { return (bool)GetValue(ShowPreviewProperty); }
			set { SetValue(ShowPreviewProperty, value); }
		}

		[System.ComponentModel.Category("Common Properties")]
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// Horizontal uses two star columns. Column 0 holds the folder label and the tree, and
		/// column 1 holds the picture label and the list. Preview rows 2–3 go under the tree.
		/// Vertical stacks up to six rows in one column: folder label, tree, picture label, list,
		/// preview label, viewer.
		/// </summary>
		private void Update()
		{
			switch (Orientation)
			{
				case Orientation.Horizontal:
					gridMain.ColumnDefinitions.Clear();
					gridMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
					gridMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

					gridMain.RowDefinitions.Clear();
					gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
					// The right margin of 12 separates column 0 from column 1.
					labelFolder.Margin = new Thickness(0, 0, 12, 0);
					gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
					treeViewFolder.Margin = new Thickness(0, 6, 12, 0);
					Grid.SetRow(labelPictures, 0);
					Grid.SetColumn(labelPictures, 1);
					labelPictures.Margin = new Thickness(0);
					Grid.SetRow(listBoxPictures, 1);
					Grid.SetColumn(listBoxPictures, 1);
					listBoxPictures.Margin = new Thickness(0, 6, 0, 0);
					if (ShowPreview)
					{
						gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
						Grid.SetRow(labelPreview, 2);
						Grid.SetColumn(labelPreview, 0);
						labelPreview.Visibility = System.Windows.Visibility.Visible;
						labelPreview.Margin = new Thickness(0, 6, 12, 0);
						gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
						Grid.SetRow(pictureViewer, 3);
						Grid.SetColumn(pictureViewer, 0);
						pictureViewer.Visibility = System.Windows.Visibility.Visible;
						pictureViewer.Margin = new Thickness(0, 6, 12, 0);
						// With preview, the list spans rows 1–3, running alongside the tree, the
						// preview label and the viewer.
						Grid.SetRowSpan(listBoxPictures, 3);
					}
					else
					{
						pictureViewer.Visibility = System.Windows.Visibility.Collapsed;
						labelPreview.Visibility = System.Windows.Visibility.Collapsed;
						// Cleared here because UpdatePreview leaves the viewer alone while it is
						// collapsed.
						pictureViewer.Picture = null;
						Grid.SetRowSpan(listBoxPictures, 1);
					}
					splitter.Visibility = System.Windows.Visibility.Visible;
					// Runs after the viewer's visibility is set, so UpdatePreview sees the new
					// visibility.
					UpdatePreview();
					break;
				case Orientation.Vertical:
					gridMain.ColumnDefinitions.Clear();
					gridMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

					labelFolder.Margin = new Thickness(0);
					gridMain.RowDefinitions.Clear();
					gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
					gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
					treeViewFolder.Margin = new Thickness(0, 6, 0, 0);
					gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
					Grid.SetRow(labelPictures, 2);
					Grid.SetColumn(labelPictures, 0);
					labelPictures.Margin = new Thickness(0, 6, 0, 0);
					gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
					Grid.SetRow(listBoxPictures, 3);
					Grid.SetColumn(listBoxPictures, 0);
					// Resets the span of 3 that a horizontal layout with preview may have left
					// behind.
					Grid.SetRowSpan(listBoxPictures, 1);
					listBoxPictures.Margin = new Thickness(0, 6, 0, 0);
					if (ShowPreview)
					{
						gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
						Grid.SetRow(labelPreview, 4);
						Grid.SetColumn(labelPreview, 0);
						labelPreview.Visibility = System.Windows.Visibility.Visible;
						labelPreview.Margin = new Thickness(0, 6, 0, 0);
						gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
						Grid.SetRow(pictureViewer, 5);
						Grid.SetColumn(pictureViewer, 0);
						pictureViewer.Visibility = System.Windows.Visibility.Visible;
						pictureViewer.Margin = new Thickness(0, 6, 0, 0);
					}
					else
					{
						pictureViewer.Visibility = System.Windows.Visibility.Collapsed;
						labelPreview.Visibility = System.Windows.Visibility.Collapsed;
						pictureViewer.Picture = null;
					}
					UpdatePreview();
					splitter.Visibility = System.Windows.Visibility.Collapsed;
					break;
			}
		}

		private void Load()
		{
			if (Session == null)
				return;
			if (pictureUID == null)
				return;
			// Empty UID: no picture to locate, so the list just shows the tree's currently
			// selected folder.
			if (pictureUID == string.Empty)
			{
				listBoxPictures.ParentFolder = (NGFolder)treeViewFolder.InnerTreeView.SelectedItem;
				AttachSelectionChangedHandler();
				return;
			}
			Session.PictureController.QueueLoadAncestorsAndItem(pictureUID, delegate(NGItemListController<NGPicture>.LoadAncestorsAndItemResult r)
			{
				// Takes the ancestor just before the last one as the folder to mark; with 4
				// ancestors that is index 2.
				NGFolder parentFolder = Session.FolderController.GetFolder(r.Ancestors[r.Ancestors.Count - 2].ObjectUID);
				treeViewFolder.MarkItem(parentFolder);
				// Reads the folder back from the tree after MarkItem, so the list and tree agree.
				listBoxPictures.ParentFolder = (NGFolder)treeViewFolder.InnerTreeView.SelectedItem;
				listBoxPictures.innerListBox.SelectedItem = r.Item;
				AttachSelectionChangedHandler();
				listBoxPictures.innerListBox.ScrollIntoView(r.Item);
			},
			delegate(Exception x)
			{
				// On failure the selector still shows the tree's current folder and becomes
				// interactive.
				listBoxPictures.ParentFolder = (NGFolder)treeViewFolder.InnerTreeView.SelectedItem;
				AttachSelectionChangedHandler();
			});
		}

		private void AttachSelectionChangedHandler()
		{
			treeViewFolder.treeViewFolders.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(treeViewFolders_SelectedItemChanged);
			listBoxPictures.innerListBox.SelectionChanged += new SelectionChangedEventHandler(InnerListBox_SelectionChanged);
			// Shows a preview for whatever selection Load left in the list.
			UpdatePreview();
		}

		private void UpdatePreview()
		{
			// Only a visible viewer is refreshed; Update clears it when it is hidden.
			if (pictureViewer.Visibility == System.Windows.Visibility.Visible)
			{
				NGPicture p = listBoxPictures.innerListBox.SelectedItem as NGPicture;
				if (p != null)
					pictureViewer.Picture = p.FileWeb;
				else
					pictureViewer.Picture = null;
			}
		}

		public PictureSelectorBig()
		{
			InitializeComponent();
		}

		private void treeViewFolders_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// Points the list at the newly selected folder.
			listBoxPictures.ParentFolder = (NGFolder)treeViewFolder.InnerTreeView.SelectedItem;
		}

		private void InnerListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			UpdatePreview();
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Update runs here because default property values do not raise the change callbacks
			// that would otherwise lay out the grid.
			Update();
		}
	}
}
