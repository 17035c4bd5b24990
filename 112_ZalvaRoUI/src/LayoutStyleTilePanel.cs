/*
 * Lays out style tiles in a wrapping grid of equal columns and opens an inline info area under the
 * row of the selected tile. Child 0 must be the LayoutStyleInfo, and every later child is a tile;
 * all loops start at index 1 for this reason. SelectedIndex is the real selection, and
 * AnimatedSelectedIndex is the row that layout reserves space for. The two differ only while a
 * close animation runs, so the info keeps its place as it shrinks. AnimatedInlineInfoHeight is
 * animated toward InlineInfoHeight or toward 0, and each change re-runs measure and arrange, which
 * yields the open and close motion.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ZalvaRo.UI
{
	public class LayoutStyleTilePanel : Panel
	{
		//_/_/ Dependency properties _/_/

		//_/_/_/_/_/_/_/_/_/_/ TileWidth _/_/_/_/_/_/_/_/_/_/

		public double TileWidth
		{
			get { return (double)GetValue(TileWidthProperty); }
			set { SetValue(TileWidthProperty, value); }
		}

		/// <summary>
		/// Upper bound on tile width, 256 by default; the column count is rounded up, so real tiles
		/// are this wide or narrower.
		/// </summary>
		public static readonly DependencyProperty TileWidthProperty =
			DependencyProperty.Register("TileWidth", typeof(double), typeof(LayoutStyleTilePanel), new UIPropertyMetadata((double)256));

		//_/_/_/_/_/_/_/_/_/_/ SelectedIndex _/_/_/_/_/_/_/_/_/_/

		public int SelectedIndex
		{
			get { return (int)GetValue(SelectedIndexProperty); }
			set { SetValue(SelectedIndexProperty, value); }
		}

		/// <summary>
		/// -1 means no selection; any other value is a child index of 1 or more, and each change
		/// goes through SelectedIndexChanged.
		/// </summary>
		public static readonly DependencyProperty SelectedIndexProperty =
			DependencyProperty.Register("SelectedIndex", typeof(int), typeof(LayoutStyleTilePanel), new UIPropertyMetadata(-1,
				(s, e) =>
				{
					((LayoutStyleTilePanel)s).SelectedIndexChanged((int)e.NewValue, (int)e.OldValue);
				}));

		//_/_/_/_/_/_/_/_/_/_/ AnimatedSelectedIndex _/_/_/_/_/_/_/_/_/_/

		private int AnimatedSelectedIndex
		{
			get { return (int)GetValue(AnimatedSelectedIndexProperty); }
			set { SetValue(AnimatedSelectedIndexProperty, value); }
		}

		/// <summary>
		/// Copy of the selection that layout uses; when a tile is deselected it keeps the old index
		/// until the close animation completes, and only then drops to -1.
		/// </summary>
		public static readonly DependencyProperty AnimatedSelectedIndexProperty =
			DependencyProperty.Register("AnimatedSelectedIndex", typeof(int), typeof(LayoutStyleTilePanel), new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange,
				(s, e) =>
				{
					((LayoutStyleTilePanel)s).AnimatedSelectedIndexChanged();
				}));


		/// <summary>
		/// The first selection change skips animation and opens the info at full height at once.
		/// </summary>
		bool firstSelectionChanged = true;
		/// <summary>
		/// Built once and reused; its Completed handler syncs AnimatedSelectedIndex with
		/// SelectedIndex after each open or close.
		/// </summary>
		private DoubleAnimation InlineHeightAnimation
		{
			get 
			{
				if (this.inlineHeightAnimation == null)
				{
					this.inlineHeightAnimation = new DoubleAnimation();
					this.inlineHeightAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(250));
					this.inlineHeightAnimation.Completed += new EventHandler(inlineAnimation_Completed);
					this.inlineHeightAnimation.EasingFunction = new CubicEase();
				}
				return this.inlineHeightAnimation;
			}
		}

		private DoubleAnimation FadeAnimation
		{
			get
			{
				if (this.fadeAnimation == null)
				{
					this.fadeAnimation = new DoubleAnimation();
					this.fadeAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(150));
					this.fadeAnimation.EasingFunction = new CubicEase();
				}
				return this.fadeAnimation;
			}
		}

		/// <summary>
		/// Runs alongside the height animation so the info fades in as it opens and out as it
		/// closes.
		/// </summary>
		private DoubleAnimation InlineOpacityAnimation
		{
			get
			{
				if (this.inlineOpacityAnimation == null)
				{
					this.inlineOpacityAnimation = new DoubleAnimation();
					this.inlineOpacityAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(200));
				}
				return this.inlineOpacityAnimation;
			}
		}

		//_/_/_/_/_/_/_/_/_/_/ InlineInfoHeight _/_/_/_/_/_/_/_/_/_/

		public double InlineInfoHeight
		{
			get { return (double)GetValue(InlineInfoHeightProperty); }
			set { SetValue(InlineInfoHeightProperty, value); }
		}

		/// <summary>
		/// Height the info area opens to, 400 by default; it is read when an opening starts.
		/// </summary>
		public static readonly DependencyProperty InlineInfoHeightProperty =
			DependencyProperty.Register("InlineInfoHeight", typeof(double), typeof(LayoutStyleTilePanel), new UIPropertyMetadata((double)400));

		//_/_/_/_/_/_/_/_/_/_/ AnimatedInlineInfoHeight _/_/_/_/_/_/_/_/_/_/

		public double AnimatedInlineInfoHeight
		{
			get { return (double)GetValue(AnimatedInlineInfoHeightProperty); }
			set { SetValue(AnimatedInlineInfoHeightProperty, value); }
		}

		/// <summary>
		/// Current height of the info area, starting at 0. It affects this panel's and the parent's
		/// measure and arrange, so each animated frame moves the rows below the info.
		/// </summary>
		public static readonly DependencyProperty AnimatedInlineInfoHeightProperty =
			DependencyProperty.Register("AnimatedInlineInfoHeight", typeof(double), typeof(LayoutStyleTilePanel), new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange));

		//_/_/ Helper properties _/_/

		private LayoutStyleInfo InlineInfo
		{
			// Returns null when the panel is empty or child 0 is not a LayoutStyleInfo.
			get
			{
				if (this.Children.Count > 0)
				{
					return this.Children[0] as LayoutStyleInfo;
				}
				else
				{
					return null;
				}
			}
		}

		public LayoutStyleTile SelectedItem
		{
			get
			{
				if (this.SelectedIndex == -1)
				{
					return null;
				}
				else
				{
					return this.Children[this.SelectedIndex] as LayoutStyleTile;
				}
			}
			set
			{
				// Searches from index 1, so the info can never be selected; null or any value that
				// is not a tile child sets -1, which clears the selection.
				for (int index = 1; index < this.Children.Count; index++)
				{
					if (this.Children[index] == value)
					{
						this.SelectedIndex = index;
						return;
					}
				}
				this.SelectedIndex = -1;
			}
		}

		public string SelectedStyleId
		{
			get
			{
				if (this.SelectedIndex == -1)
				{
					return "";
				}
				else
				{
					return ((LayoutStyleTile)this.Children[this.SelectedIndex]).LayoutStyle.Id;
				}
			}
			set
			{
				// Casts every child from index 1 to LayoutStyleTile and selects the first whose
				// style id matches; no match, including an empty id, clears the selection.
				for (int index = 1; index < this.Children.Count; index++)
				{
					if (((LayoutStyleTile)this.Children[index]).LayoutStyle.Id == value)
					{
						this.SelectedIndex = index;
						return;
					}
				}
				this.SelectedIndex = -1;
			}
		}

		public string SelectedStyleType
		{
			get
			{
				if (this.SelectedIndex == -1)
				{
					return "";
				}
				else
				{
					return ((LayoutStyleTile)this.Children[this.SelectedIndex]).LayoutStyle.LayoutType;
				}
			}
		}

		//_/_/_/_/_/_/_/_/_/_/ Change handlers _/_/_/_/_/_/_/_/_/_/
		

		private void AnimatedSelectedIndexChanged()
		{
			// Shows the info only while layout reserves a row for it, so once a close animation
			// has finished the info is collapsed.
			if (this.AnimatedSelectedIndex == -1)
			{
				this.InlineInfo.Visibility = Visibility.Collapsed;
			}
			else
			{
				this.InlineInfo.Visibility = Visibility.Visible;
			}
		}

		private void SelectedIndexChanged(int newIndex, int oldIndex)
		{
			// Update tile states
			//_/_/ This member function should be called when SelectedIdexChanges, not from AnimatedSelectedIndexChanged _/_/

			for (int index = 1; index < this.Children.Count; index++)
			{
				LayoutStyleTile tile = this.Children[index] as LayoutStyleTile;
				if (tile != null)
				{
					tile.IsSelected = index == newIndex;
				}
			}

			// Points the info at the newly selected style before the open or move, so it shows the
			// right content; after a deselect it keeps the last style while it fades out.
			if (this.SelectedItem != null && this.InlineInfo != null)
			{
				this.InlineInfo.LayoutStyle = this.SelectedItem.LayoutStyle;
			}

			// Animate the opening/closing
			if (this.firstSelectionChanged)
			{
				// Sets the final height and opacity at once, with no animation, then marks the
				// first change as done.
				this.AnimatedInlineInfoHeight = this.InlineInfoHeight;
				this.InlineInfo.Opacity = 1;
				this.firstSelectionChanged = false;
				this.AnimatedSelectedIndex = newIndex;

				this.InlineInfo.BringIntoView();
			}
			else if (oldIndex == -1)
			{
				// Opening
				this.AnimatedSelectedIndex = newIndex;

				// Opening: the row is fixed first, then the height grows from its current value
				// toward InlineInfoHeight while the opacity rises to 1.
				this.InlineHeightAnimation.To = this.InlineInfoHeight;
				this.BeginAnimation(AnimatedInlineInfoHeightProperty, this.InlineHeightAnimation);

				this.InlineOpacityAnimation.To = 1;
				this.InlineInfo.BeginAnimation(OpacityProperty, this.InlineOpacityAnimation);
			}
			else if (newIndex == -1)
			{
				// Closing
				this.InlineHeightAnimation.To = 0;
				// Closing: AnimatedSelectedIndex is left at the old row so the info shrinks in
				// place; inlineAnimation_Completed then sets it to -1.
				this.BeginAnimation(AnimatedInlineInfoHeightProperty, this.InlineHeightAnimation);

				this.InlineOpacityAnimation.To = 0;
				this.InlineInfo.BeginAnimation(OpacityProperty, this.InlineOpacityAnimation);
			}
			else
			{
				// Moving from one selection to another 
				this.AnimatedSelectedIndex = newIndex;
				// Moving: no height animation, so the info jumps to the new tile's row at its
				// current height and is scrolled into view.
				this.InlineInfo.BringIntoView();
			}
		}

		private void inlineAnimation_Completed(object sender, EventArgs e)
		{
			// After an open, the info is scrolled into view; after a close, SelectedIndex is -1,
			// so the copy becomes -1 and the info collapses.
			if (this.SelectedIndex != -1)
			{
				this.InlineInfo.BringIntoView();
			}
			this.AnimatedSelectedIndex = this.SelectedIndex;
		}

		//_/_/_/_/_/_/_/_/_/_/ Constructor _/_/_/_/_/_/_/_/_/_/

		public LayoutStyleTilePanel()
		{
		}

		//_/_/_/_/_/_/_/_/_/_/ Layout _/_/_/_/_/_/_/_/_/_/

		private DoubleAnimation inlineHeightAnimation = null;
		private DoubleAnimation inlineOpacityAnimation = null;
		private DoubleAnimation fadeAnimation = null;


		protected override Size MeasureOverride(Size availableSize)
		{
			// For example, a width of 1000 with TileWidth 256 gives ceil(3.91) = 4 columns, tiles
			// 250 wide and 220 high (0.88 of the width). With 10 tiles after the info, there are
			// ceil(10 / 4) = 3 rows, so the height is 660 plus any inline height.
			int columnCount = Math.Max(1, (int)Math.Ceiling(availableSize.Width / this.TileWidth));
			double tileWidth = availableSize.Width / columnCount;
			double tileHeight = tileWidth * 0.88;
			int rowCount = (int)Math.Ceiling((decimal)(this.Children.Count - 1) / (decimal)columnCount);

			Size tileSize = new Size(tileWidth, tileWidth);

			if (this.InlineInfo != null)
			{
				this.InlineInfo.Measure(new Size(availableSize.Width, this.AnimatedInlineInfoHeight));
			}

			for (int index = 1; index < this.Children.Count; index++)
			{
				this.Children[index].Measure(tileSize);
			}

			double inlineInfoHeight = 0;
			// Space for the info is reserved only while layout has a row for it, so once a close
			// finishes the panel no longer counts the info's height.
			if (this.AnimatedSelectedIndex != -1)
			{
				inlineInfoHeight = this.AnimatedInlineInfoHeight;
			}

			return new Size(availableSize.Width, rowCount * tileHeight + inlineInfoHeight);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			int columnCount = Math.Max(1, (int)Math.Ceiling(finalSize.Width / this.TileWidth));
			double tileWidth = finalSize.Width / columnCount;
			double tileHeight = tileWidth * 0.88;

			double x = 0;
			double y = 0;

			bool inlineSelectedThisRow = false;
			for (int index = 1; index < this.Children.Count; index++)
			{
				// x counts columns, not pixels; PickerOffset is the pixel center of the selected
				// tile's column, for example column 2 of width 250 gives 625.
				if (index == this.AnimatedSelectedIndex)
				{
					inlineSelectedThisRow = true;
					this.InlineInfo.PickerOffset = x * tileWidth + 0.5 * tileWidth;
				}

				this.Children[index].Arrange(new Rect(x * tileWidth, y, tileWidth, tileHeight));

				x++;
				
				// Move to next row
				if (x >= columnCount)
				{
					x = 0;
					y += tileHeight;

					// Position the info below the selected tile
					if (inlineSelectedThisRow && this.InlineInfo != null)
					{
						// The info fills the full width just below the finished row, and every
						// later row starts lower by the current animated height. For example, with
						// 4 columns and index 6 selected, the info sits at y = 440, after the
						// second row.
						this.InlineInfo.Arrange(new Rect(0, y, finalSize.Width, this.AnimatedInlineInfoHeight));
						y += this.AnimatedInlineInfoHeight;
						inlineSelectedThisRow = false;
					}
				}
			}

			// Check if the last row contained the inline info (the selected index points to the last tile)
			if (inlineSelectedThisRow && this.InlineInfo != null)
			{
				// When the selected tile is in a final row that is not full, y still points at
				// that row's top, so one tile height is added first; if the final row was full,
				// the loop has already placed the info and cleared the flag.
				y += tileHeight;
				this.InlineInfo.Arrange(new Rect(0, y, finalSize.Width, this.AnimatedInlineInfoHeight));
				y += this.AnimatedInlineInfoHeight;
			}
			return finalSize;
		}
	}
}
