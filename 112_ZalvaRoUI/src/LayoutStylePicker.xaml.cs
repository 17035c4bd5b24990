/*
 * Hosts a filterable grid of layout-style tiles and keeps a style, substyle and palette selection
 * in step with the tile panel. Setting Session queues a style load, and a successful load stores
 * the styles and builds the tiles through UpdateTiles. Changing any filter first captures the
 * current selection into the private fields, rebuilds the tiles, and then reapplies that selection
 * if the style is still shown. The tile panel owns the live selection, and each NGLayoutStyle
 * remembers its own substyle and palette. A shared LayoutStyleInfo always sits as the panel's
 * first child, ahead of the tiles.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaction logic for LayoutStylePicker.xaml
	/// </summary>
	public partial class LayoutStylePicker : UserControl
	{
		//_/_/_/_/_/_/_/_/_/_/ Constructor _/_/_/_/_/_/_/_/_/_/

		public LayoutStylePicker()
		{
			InitializeComponent();
		}

		//_/_/_/_/_/_/_/_/_/_/ Private properties _/_/_/_/_/_/_/_/_/_/
		
		private LayoutStyleInfo inlineInfo = null;

		/// <summary>
		/// Both filters start at All, which hides no style; only the Desktop, Responsive, Flex and
		/// Pro values remove styles in UpdateTiles.
		/// </summary>
		private FilterLayoutResponsive showLayoutResponsive = FilterLayoutResponsive.All;
		private FilterLayoutType showLayoutType = FilterLayoutType.All;

		/// <summary>
		/// Loaded styles keyed by style id; while this is null, UpdateTiles does nothing and
		/// SetSelectedStyle cannot apply a selection.
		/// </summary>
		Dictionary<string, NGLayoutStyle> styles = null;

		//_/_/_/_/_/_/_/_/_/_/ Public properties _/_/_/_/_/_/_/_/_/_/

		//_/_/ Filter results _/_/

		public FilterLayoutResponsive ShowLayoutResponsive
		{
			get
			{
				return this.showLayoutResponsive; 
			}
			set
			{
				if (value != this.showLayoutResponsive)
				{
					this.showLayoutResponsive = value;

					// Assigning each selection property to itself copies the panel's live
					// selection into the private fields, because the getters prefer the panel,
					// before UpdateTiles rebuilds the children and calls SetSelectedStyle to
					// restore it.
					this.SelectedStyleId = this.SelectedStyleId;
					this.SelectedSubstyleId = this.SelectedSubstyleId;
					this.SelectedPaletteId = this.SelectedPaletteId;

					this.UpdateTiles();
				}
			}
		}

		public FilterLayoutType ShowLayoutType
		{
			get
			{
				return this.showLayoutType;
			}
			set
			{
				if (value != this.showLayoutType)
				{
					this.showLayoutType = value;

					this.SelectedStyleId = this.SelectedStyleId;
					this.SelectedSubstyleId = this.SelectedSubstyleId;
					this.SelectedPaletteId = this.SelectedPaletteId;

					this.UpdateTiles();
				}
			}
		}

		/// <summary>
		/// An empty string turns the version filter off; any other value keeps only styles whose
		/// InitialVersion equals it exactly.
		/// </summary>
		private string showLayoutInitialVersion = "";
		public string ShowLayoutInitialVersion
		{
			get
			{
				return this.showLayoutInitialVersion; 
			}
			set
			{
				if (value != this.showLayoutInitialVersion)
				{
					this.showLayoutInitialVersion = value;

					this.SelectedStyleId = this.SelectedStyleId;
					this.SelectedSubstyleId = this.SelectedSubstyleId;
					this.SelectedPaletteId = this.SelectedPaletteId;

					this.UpdateTiles();
				}
			}
		}

		/// <summary>
		/// Created once, on first use, with the Session current at that moment, and reused by every
		/// UpdateTiles call, so the panel always gets the same info instance back as child 0.
		/// </summary>
		private LayoutStyleInfo InlineInfo
		{
			get
			{
				if (this.inlineInfo == null)
				{
					this.inlineInfo = new LayoutStyleInfo(this.Session);
				}
				return this.inlineInfo;
			}
		}

		//_/_/ The Session property _/_/

		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		 // Using a DependencyProperty as the backing store for Session.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession), typeof(LayoutStylePicker), new UIPropertyMetadata(null,
				(s, e) =>
				{
					((LayoutStylePicker) s).LoadStyles();
				}));

		//_/_/ Selection _/_/

		private string selectedStyleId = "";
		public string SelectedStyleId
		{
			get
			{
				// The panel's selection wins whenever a tile is selected; the stored field is the
				// answer only when nothing is selected, for example before the styles arrive.
				if (this.tilePanel.SelectedStyleId != "")
				{
					return this.tilePanel.SelectedStyleId;
				}
				else
				{
					return this.selectedStyleId;
				}
			}
			set
			{
				// Setting the same value again does nothing, which is why the self-assignments in
				// the filter setters only store a selection that differs from the stored one.
				if (this.selectedStyleId != value)
				{
					this.selectedStyleId = value;
					this.SetSelectedStyle();
				}
			}
		}

		public string SelecteStyleType
		{
			get
			{
				return this.tilePanel.SelectedStyleType;
			}
		}

		private string selectedSubstyleId = "";
		public string SelectedSubstyleId
		{
			get
			{
				// The substyle comes from the NGLayoutStyle of the selected tile, because each
				// style keeps its own substyle and palette choice.
				if (this.tilePanel.SelectedStyleId != "" 
					&& this.styles != null && this.styles.ContainsKey(this.tilePanel.SelectedStyleId))
				{
					return this.styles[this.tilePanel.SelectedStyleId].SelectedSubstyleId;
				}
				else
				{
					return this.selectedSubstyleId;
				}
			}
			set
			{
				if (this.selectedSubstyleId != value)
				{
					this.selectedSubstyleId = value;
					this.SetSelectedStyle();
				}
			}
		}

		private string selectedPaletteId = "";
		public string SelectedPaletteId
		{
			get
			{
				if (this.tilePanel.SelectedStyleId != ""
					&& this.styles != null && this.styles.ContainsKey(this.tilePanel.SelectedStyleId))
				{
					return this.styles[this.tilePanel.SelectedStyleId].SelectedPaletteId;
				}
				else
				{
					return this.selectedPaletteId;
				}
			}
			set
			{
				if (this.selectedPaletteId != value)
				{
					this.selectedPaletteId = value;
					this.SetSelectedStyle();
				}
			}
		}

		/// <summary>
		/// Applies the stored selection only when all three ids are non-empty and the style id is
		/// among the loaded styles; otherwise the panel is left as it is. The ids are written to
		/// the style before the panel is selected, so the info view shows the chosen substyle and
		/// palette.
		/// </summary>
		private void SetSelectedStyle()
		{
			if (this.selectedStyleId != "" 
				&& this.selectedSubstyleId != "" && this.selectedPaletteId != "" 
				&& this.styles != null && this.styles.ContainsKey(this.selectedStyleId))
			{
				this.styles[this.selectedStyleId].SelectedSubstyleId = this.selectedSubstyleId;
				this.styles[this.selectedStyleId].SelectedPaletteId = this.selectedPaletteId;
				this.tilePanel.SelectedStyleId = this.selectedStyleId;
			}
		}

		//_/_/_/_/_/_/_/_/_/_/ Load data _/_/_/_/_/_/_/_/_/_/

		private void LoadStyles()
		{
			// Runs each time Session changes and needs a non-null Session; the result comes back
			// through HandleLoadSuccess or HandleLoadError.
			this.Session.LayoutStyleController.QueueLoadStylesFromServer(this.HandleLoadSuccess, this.HandleLoadError);
		}

		private void HandleLoadSuccess(Dictionary<string, NGLayoutStyle> loadedStyles)
		{
			this.styles = loadedStyles;
			this.UpdateTiles();
		}

		/// <summary>
		/// Rebuilds the panel from scratch: the info view goes first, then one new tile for each
		/// style that passes every filter, in the dictionary's enumeration order.
		/// </summary>
		private void UpdateTiles()
		{
			if (this.styles == null)
			{
				return;
			}

			this.tilePanel.Children.Clear();
			this.tilePanel.Children.Add(this.InlineInfo);

			bool noMatchesFound = true;

			foreach (NGLayoutStyle style in this.styles.Values)
			{
				bool display = true;

				// Desktop hides responsive styles and Responsive hides the others; a style must
				// pass the responsive, type and version checks together to be shown.
				if (this.showLayoutResponsive == FilterLayoutResponsive.Desktop && style.Responsive)
				{
					display = false;
				}
				if (this.showLayoutResponsive == FilterLayoutResponsive.Responsive && !style.Responsive)
				{
					display = false;
				}

				// Flex keeps the two Flex plugin types and Pro keeps only the Pro type; a style of
				// any other type is hidden under either setting.
				if (this.showLayoutType == FilterLayoutType.Flex && style.LayoutType != "NGPluginLayoutFlex" && style.LayoutType != "NGPluginLayoutFlexR")
				{
					display = false;
				}
				if (this.showLayoutType == FilterLayoutType.Pro && style.LayoutType != "NGPluginLayoutPro")
				{
					display = false;
				}

				if (this.showLayoutInitialVersion != "")
				{
					if (style.InitialVersion != this.showLayoutInitialVersion)
					{
						display = false;
					}
				}

				if (display)
				{
					this.tilePanel.Children.Add(new LayoutStyleTile(this.Session, style));
					noMatchesFound = false;
				}
			}

			this.textBlockNoMatch.Visibility = noMatchesFound ? Visibility.Visible : Visibility.Collapsed;

			// Runs last, after the new tiles exist, so that the panel can find the stored style id
			// among them.
			this.SetSelectedStyle();
		}

		private void HandleLoadError(Exception ex)
		{
		}

		//_/_/_/_/_/_/_/_/_/_/ Interactions _/_/_/_/_/_/_/_/_/_/

		private void tilePanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Clicking the selected tile clears the selection, and clicking another tile selects
			// it; a click for which no tile is found changes nothing.
			LayoutStyleTile tile = NGUI.GetParent<LayoutStyleTile>((DependencyObject)e.OriginalSource);
			if (tile != null)
			{
				// Toogle selection: if clicking on the currently selecte tile, deselect it
				if (this.tilePanel.SelectedItem == tile)
				{
					this.tilePanel.SelectedItem = null;
				}
				// Selecte the clicked title
				else
				{
					this.tilePanel.SelectedItem = tile;
				}
			}
		}

		//_/_/ Events _/_/

		public static readonly RoutedEvent ResetFilterEvent = EventManager.RegisterRoutedEvent("ResetFilter", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(LayoutStylePicker));
		/// <summary>
		/// A bubbling routed event raised when the reset link is clicked. The picker changes none
		/// of its own filters here, so handlers higher in the tree must reset them.
		/// </summary>
		public event RoutedEventHandler ResetFilter
		{
			add { AddHandler(ResetFilterEvent, value); }
			remove { RemoveHandler(ResetFilterEvent, value); }
		}
		private void hyperLinkResetFilter_Click(object sender, RoutedEventArgs e)
		{
			this.RaiseEvent(new RoutedEventArgs(LayoutStylePicker.ResetFilterEvent, this));
		}
	}
}
