/*
 * Draws a fixed 3 column by 5 row grid of toggle cells for picking a collage size. Clicking a cell
 * sets Size to the rectangle from the top-left cell to it and raises ItemClicked. A Size change
 * checks exactly the cells inside that rectangle, while hovering only highlights the rectangle up
 * to the hovered cell.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace NGPluginParagraphCollageNS
{
    public class SizeSelector : Grid
    {
        /// <summary>
        /// Upper bound of the picker and also the default Size, so all 15 cells start checked.
        /// </summary>
        private static readonly CollageSize maxSize = new CollageSize { Columns = 3, Rows = 5 };
        /// <summary>
        /// Bubbles, so containing elements can handle a size pick.
        /// </summary>
        public static readonly RoutedEvent ItemClickedEvent = EventManager.RegisterRoutedEvent("ItemCliked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SizeSelector));
        public event RoutedEventHandler ItemClicked { add { AddHandler(ItemClickedEvent, value); } remove { RemoveHandler(ItemClickedEvent, value); } }
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(CollageSize), typeof(SizeSelector), new UIPropertyMetadata(maxSize, (s, e) => (s as SizeSelector).UpdateSize()));
        public CollageSize Size { get { return (CollageSize)GetValue(SizeProperty); } set { SetValue(SizeProperty, value); } }

        private void UpdateSize()
        {
            // The foreach cast needs every child to be a ToggleButtonCell, as the constructor adds
            // only those.
            foreach (ToggleButtonCell button in Children)
            {
                // Cells whose zero-based row and column are below the counts are checked: Size 2×3
                // checks columns 0 to 1 of rows 0 to 2.
                button.IsChecked = (Grid.GetRow(button) < Size.Rows) && (Grid.GetColumn(button) < Size.Columns);
            }
        }

        public SizeSelector()
        {
            for (int i = 0; i < maxSize.Columns; i++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            }
            for (int i = 0; i < maxSize.Rows; i++)
            {
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            }
            for (int i = 0; i < maxSize.Columns; i++)
            {
                for (int j = 0; j < maxSize.Rows; j++)
                {
                    ToggleButtonCell button = new ToggleButtonCell();
                    Grid.SetColumn(button, i);
                    Grid.SetRow(button, j);
                    button.MouseEnter += button_MouseEnter;
                    button.Click += button_Click;
                    Children.Add(button);
                }
            }
            Background = System.Windows.Media.Brushes.Transparent;
            // The default Size does not fire the property callback, so the initial check state is
            // applied here.
            UpdateSize();
        }

        void button_Click(object sender, RoutedEventArgs e)
        {
            ToggleButtonCell button = sender as ToggleButtonCell;
            if (button != null)
            {
                // Grid positions are zero-based, so the cell in column 1, row 2 gives a 2 column
                // by 3 row size.
                Size = new CollageSize { Columns = Grid.GetColumn(button) + 1, Rows = Grid.GetRow(button) + 1 };
                RaiseEvent(new RoutedEventArgs(ItemClickedEvent, sender));
            }
        }
        void button_MouseEnter(object sender, MouseEventArgs e)
        {
            ToggleButtonCell button = sender as ToggleButtonCell;
            if (button != null)
            {
                SetHover(Grid.GetColumn(button), Grid.GetRow(button));
            }
        }

        private void SetHover(int col, int row)
        {
            foreach (ToggleButtonCell button in Children)
            {
                // Highlights every cell up to and including the hovered one in both directions.
                button.IsHover = ((Grid.GetRow(button) <= row) && (Grid.GetColumn(button) <= col));
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Negative bounds match no cell, clearing every highlight.
            SetHover(-1, -1);
        }
    }
}
