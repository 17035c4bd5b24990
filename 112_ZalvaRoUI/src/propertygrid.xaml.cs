/*
 * Lists property editors grouped under collapsible category headers, with a button that resets
 * every editor after the user confirms. AddPropertyItem appends items in call order. Whenever an
 * item's category differs from the previous item's, it adds a header and a new panel, so only
 * consecutive items share a group. Clear empties the grid and resets the grouping state to an
 * empty category and the top-level panel. Headers act as an accordion: opening one closes all the
 * others.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZalvaRo.UI
{
	public partial class PropertyGrid : UserControl
	{
		string currentCategory;
		StackPanel currentPanel;

		public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(PropertyGrid), new UIPropertyMetadata(""));
		public static readonly DependencyProperty BackgroundColorEvenRowsProperty = DependencyProperty.Register("BackgroundColorEvenRows", typeof(Brush), typeof(PropertyGrid), new UIPropertyMetadata(Brushes.White));
		public static readonly DependencyProperty BackgroundColorOddRowsProperty = DependencyProperty.Register("BackgroundColorOddRows", typeof(Brush), typeof(PropertyGrid), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(245, 245, 245))));

		public PropertyGrid()
		{
			InitializeComponent();
		}
				
		[System.ComponentModel.Category("Common Properties")]
		public string Caption
		{
			get { return (string)GetValue(CaptionProperty); }
			set { SetValue(CaptionProperty, value); }
		}

		[System.ComponentModel.Category("Common Properties")]
		public UIElementCollection PropertyItems
		{
			get { return (stackPanelItems.Children); }
		}

		[System.ComponentModel.Category("Common Properties")]
		public Brush BackgroundColorEvenRows
		{
			get { return (Brush)GetValue(BackgroundColorEvenRowsProperty); }
			set { SetValue(BackgroundColorEvenRowsProperty, value); }
		}

		public Brush BackgroundColorOddRows
		{
			get { return (Brush)GetValue(BackgroundColorOddRowsProperty); }
			set { SetValue(BackgroundColorOddRowsProperty, value); }
		}

		void buttonReset_Click(object sender, RoutedEventArgs e)
		{
			if (System.Windows.MessageBox.Show((string)FindResource("resetAllText"), (string)FindResource("resetAllTitle"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
				ResetAll();
		}

		void ResetAll()
		{
			// Editors sit either directly in the top-level panel, as with empty-category items
			// added after Clear, or one level down inside a category panel; both levels are
			// searched, nothing deeper.
			foreach (UIElement element in PropertyItems)
			{
				IPropertyItemControl control = element as IPropertyItemControl;
				if(control!=null)
					control.Reset();

				StackPanel childPanel = element as StackPanel;
				if (childPanel != null)
				{
					foreach (UIElement childElement in childPanel.Children)
					{
						control = childElement as IPropertyItemControl;
						if (control != null)
							control.Reset();
					}
				}
			}
		}

		public void AddPropertyItem(PropertyItem propertyItem)
		{
			Control control = propertyItem.EditControl;

			if (propertyItem.Category != currentCategory)
			{
				// The second argument is true only while currentCategory is empty, as it is for
				// the first header after Clear.
				CategoryHeader header = new CategoryHeader(propertyItem.Category, currentCategory == "");
				stackPanelItems.Children.Add(header);
				currentPanel = new StackPanel();
                currentCategory = propertyItem.Category;
                
                header.BuddyPanel = currentPanel;

                stackPanelItems.Children.Add(currentPanel);

				header.MouseDown += header_MouseDown;
			}

			currentPanel.Children.Add(control);
			// Count includes the control just added, so the first row of each category gets the
			// odd-row brush and the second gets the even-row brush.
			control.Background = (currentPanel.Children.Count % 2) == 0 ? BackgroundColorEvenRows : BackgroundColorOddRows;			
		}

		private void header_MouseDown(object sender, MouseButtonEventArgs e)
		{
			CategoryHeader header = sender as CategoryHeader;

			if (header != null)
			{
				// Opening a closed header closes every other header; clicking an open header just
				// closes it, leaving none open.
				if (!header.IsOpen)
				{
					foreach (UIElement element in PropertyItems)
					{
						CategoryHeader head = element as CategoryHeader;
						if (head != null)
							head.IsOpen = head == header;
                    }
				}
				else
				{
					header.IsOpen = false;
				}
			}
		}

		public void Clear()
		{
			foreach (var element in PropertyItems)
			{
				// Category panels are emptied before they are removed, so their editors lose their
				// parent. EditControl is cached per item, and WPF lets an element have only one
				// parent, so this allows the same item's control to be added again.
				StackPanel panel = element as StackPanel;
				if(panel!=null)
					panel.Children.Clear();
			}
			currentCategory = "";
			currentPanel = stackPanelItems;

			PropertyItems.Clear();
			scrollViewer.ScrollToHome();
		}
	}
}
