/*
 * Lays out its children in a grid of one or two columns and rows chosen by TileMode. The first
 * children fill the cells row by row, and the rest are measured and arranged at zero size.
 * GetItemCount sets how many cells a mode has, and Columns and Rows give its shape, so the two
 * must agree.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphCollageNS
{
    /// <summary>
    /// Lays out the slots of one collage tile: one slot, two side by side (Vertical), two stacked
    /// (Horizontal) or two by two (Four). Children beyond the mode's slot count get no space.
    /// </summary>
    public class TilePanel : Panel
    {
        public enum TileModes { One, Vertical, Horizontal, Four }

        public static readonly DependencyProperty TileModeProperty = DependencyProperty.Register("TileMode", typeof(TileModes), typeof(TilePanel),
            new FrameworkPropertyMetadata(TileModes.One, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));
        public TileModes TileMode { get { return (TileModes)GetValue(TileModeProperty); } set { SetValue(TileModeProperty, value); } }

        /// <summary>
        /// Number of slots a tile of this mode shows, e.g. 2 for Vertical.
        /// </summary>
        public static int GetItemCount(TileModes mode)
        {
            switch (mode)
            {
                case TileModes.Vertical:
                case TileModes.Horizontal:
                    return 2;
                case TileModes.Four:
                    return 4;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Vertical splits the tile into columns, Horizontal into rows, and Four into both.
        /// </summary>
        private int Columns { get { return (TileMode == TileModes.Vertical || TileMode == TileModes.Four) ? 2 : 1; } }
        private int Rows { get { return (TileMode == TileModes.Horizontal || TileMode == TileModes.Four) ? 2 : 1; } }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Each shown child is offered one cell, e.g. 200 by 160 in Four mode gives 100 by 80.
            Size cell = new Size(availableSize.Width / Columns, availableSize.Height / Rows);
            double width = 0, height = 0;
            int count = GetItemCount(TileMode);
            for (int i = 0; i < InternalChildren.Count; i++)
            {
                UIElement child = InternalChildren[i];
                // Children past the count are measured with zero space, so they ask for no room.
                child.Measure(i < count ? cell : new Size(0, 0));
                width = Math.Max(width, child.DesiredSize.Width);
                height = Math.Max(height, child.DesiredSize.Height);
            }
            // The largest child's size times the grid's shape, so all cells can be equal.
            return new Size(width * Columns, height * Rows);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double cellWidth = finalSize.Width / Columns;
            double cellHeight = finalSize.Height / Rows;
            int count = GetItemCount(TileMode);
            for (int i = 0; i < InternalChildren.Count; i++)
            {
                if (i < count)
                {
                    // Index i goes to column i % Columns and row i / Columns, e.g. in Four mode
                    // index 3 lands at column 1, row 1.
                    InternalChildren[i].Arrange(new Rect((i % Columns) * cellWidth, (i / Columns) * cellHeight, cellWidth, cellHeight));
                }
                else
                {
                    // Hidden children are still arranged, at zero size, so they do not keep their
                    // place from an earlier mode.
                    InternalChildren[i].Arrange(new Rect(0, 0, 0, 0));
                }
            }
            return finalSize;
        }
    }
}
