/*
 * Draws small schematic pictures of the tile paragraphs from a comma-separated PreviewData string.
 * PreviewOne, PreviewTwo and PreviewThree each split their string and turn each entry into a
 * layout with PreviewTile.Layout. They then pass the layouts and relative column widths to
 * PreviewTile.Fill, which rebuilds the grid with one tile from Create per column. Update runs from
 * the constructor and again whenever PreviewData changes, so the grid follows the current string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using ZalvaRo;

namespace NGPluginParagraphTileNS
{
    /// <summary>
    /// Draws one tile of the paragraph previews: a picture block and text bars placed as the
    /// layout says (the same placement EditorTile uses for its picture and text areas).
    /// </summary>
    internal static class PreviewTile
    {
        public static FrameworkElement Create(NGPluginParagraphTileOne.Layouts layout)
        {
            // A 2 by 2 grid lets each layout give the picture and the text half of the tile or all
            // of it through row and column spans.
            Grid grid = new Grid { Margin = new Thickness(2) };
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            Rectangle picture = new Rectangle { RadiusX = 3, RadiusY = 3 };
            // The fill is a resource reference, so the colour comes from the brush with this key
            // wherever the preview is shown and follows changes to it.
            picture.SetResourceReference(Shape.FillProperty, "genericGrayMedium");

            StackPanel text = new StackPanel { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(3) };
            // Three bars stand for text: a 5-high heading bar, then two 3-high lines, the last one
            // shortened by a right margin of 8.
            for (int i = 0; i < 3; i++)
            {
                Rectangle bar = new Rectangle { Height = i == 0 ? 5 : 3, Margin = new Thickness(0, 1, i == 2 ? 8 : 0, 1) };
                bar.SetResourceReference(Shape.FillProperty, "genericGrayDark");
                text.Children.Add(bar);
            }

            // The background spans all four cells and is added before picture and text, so both
            // are drawn on top of it.
            Rectangle background = new Rectangle { RadiusX = 3, RadiusY = 3 };
            background.SetResourceReference(Shape.FillProperty, "genericGrayLight");
            Grid.SetRowSpan(background, 2);
            Grid.SetColumnSpan(background, 2);
            grid.Children.Add(background);

            // A layout value not listed here leaves only the background.
            switch (layout)
            {
                case NGPluginParagraphTileOne.Layouts.Text:
                    Place(grid, text, 0, 0, 2, 2);
                    break;
                case NGPluginParagraphTileOne.Layouts.Picture:
                    Place(grid, picture, 0, 0, 2, 2);
                    break;
                case NGPluginParagraphTileOne.Layouts.PictureLeftTextRight:
                    Place(grid, picture, 0, 0, 2, 1);
                    Place(grid, text, 0, 1, 2, 1);
                    break;
                case NGPluginParagraphTileOne.Layouts.TextLeftPictureRight:
                    Place(grid, text, 0, 0, 2, 1);
                    Place(grid, picture, 0, 1, 2, 1);
                    break;
                case NGPluginParagraphTileOne.Layouts.PictureTopTextBottom:
                    Place(grid, picture, 0, 0, 1, 2);
                    Place(grid, text, 1, 0, 1, 2);
                    break;
                case NGPluginParagraphTileOne.Layouts.TextTopPictureBottom:
                    Place(grid, text, 0, 0, 1, 2);
                    Place(grid, picture, 1, 0, 1, 2);
                    break;
            }
            return grid;
        }

        /// <summary>
        /// Sets position and spans before adding, e.g. row 0, column 1 with spans 2 and 1 fills the
        /// right half.
        /// </summary>
        private static void Place(Grid grid, FrameworkElement element, int row, int column, int rowSpan, int columnSpan)
        {
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            Grid.SetRowSpan(element, rowSpan);
            Grid.SetColumnSpan(element, columnSpan);
            grid.Children.Add(element);
        }

        /// <summary>
        /// Reads entry <paramref name="index"/> of the comma-separated preview data as a layout;
        /// a missing or unknown entry gives Text.
        /// </summary>
        public static NGPluginParagraphTileOne.Layouts Layout(string[] parts, int index)
        {
            // The fallback handed to StringToEnum is Text; a short array also gives Text, e.g.
            // "Picture" read at index 1.
            return NG.StringToEnum(parts.Length > index ? parts[index] : "", NGPluginParagraphTileOne.Layouts.Text);
        }

        /// <summary>
        /// Fills <paramref name="grid"/> with one tile per layout, in columns of the given widths.
        /// </summary>
        public static void Fill(Grid grid, NGPluginParagraphTileOne.Layouts[] layouts, double[] widths)
        {
            // Clearing both children and columns lets Fill run again on the same grid without
            // tiles or columns piling up.
            grid.Children.Clear();
            grid.ColumnDefinitions.Clear();
            // widths needs at least as many entries as layouts.
            for (int i = 0; i < layouts.Length; i++)
            {
                // Star widths are relative, e.g. widths 2 and 1 give the first tile two thirds of
                // the row.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(widths[i], GridUnitType.Star) });
                FrameworkElement tile = Create(layouts[i]);
                Grid.SetColumn(tile, i);
                grid.Children.Add(tile);
            }
        }
    }

    /// <summary>
    /// Preview of the one-tile paragraph; PreviewData holds the layout name, e.g. "Picture".
    /// </summary>
    public class PreviewOne : UserControl
    {
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(string), typeof(PreviewOne),
            new UIPropertyMetadata("", (s, e) => ((PreviewOne)s).Update()));

        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        /// <summary>
        /// The preview is 48 high; its width follows the host.
        /// </summary>
        private readonly Grid grid = new Grid { Height = 48 };

        public PreviewOne()
        {
            Content = grid;
            // Draws the default Text tile at once, because the change callback does not run while
            // PreviewData keeps its default "".
            Update();
        }

        private void Update()
        {
            // The ?? covers a null PreviewData; "" splits into one empty entry, which Layout turns
            // into Text.
            string[] parts = (PreviewData ?? "").Split(',');
            PreviewTile.Fill(grid, new[] { PreviewTile.Layout(parts, 0) }, new[] { 1.0 });
        }
    }

    /// <summary>
    /// Preview of the two-tile paragraph; PreviewData is "layoutOne,layoutTwo,columnRatio", e.g.
    /// "Text,Picture,LeftWider".
    /// </summary>
    public class PreviewTwo : UserControl
    {
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(string), typeof(PreviewTwo),
            new UIPropertyMetadata("", (s, e) => ((PreviewTwo)s).Update()));

        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        private readonly Grid grid = new Grid { Height = 48 };

        public PreviewTwo()
        {
            Content = grid;
            Update();
        }

        private void Update()
        {
            string[] parts = (PreviewData ?? "").Split(',');
            // The third entry picks the column split and falls back to Equal, e.g.
            // "Text,Picture,LeftWider" gives widths 2 and 1.
            NGPluginParagraphTileTwo.ColumnRatios ratio = NG.StringToEnum(parts.Length > 2 ? parts[2] : "", NGPluginParagraphTileTwo.ColumnRatios.Equal);
            double[] widths;
            switch (ratio)
            {
                case NGPluginParagraphTileTwo.ColumnRatios.LeftWider:
                    widths = new[] { 2.0, 1.0 };
                    break;
                case NGPluginParagraphTileTwo.ColumnRatios.RightWider:
                    widths = new[] { 1.0, 2.0 };
                    break;
                // Equal and any other ratio split the row evenly.
                default:
                    widths = new[] { 1.0, 1.0 };
                    break;
            }
            PreviewTile.Fill(grid, new[] { PreviewTile.Layout(parts, 0), PreviewTile.Layout(parts, 1) }, widths);
        }
    }

    /// <summary>
    /// Preview of the three-tile paragraph; PreviewData is "layoutOne,layoutTwo,layoutThree".
    /// </summary>
    public class PreviewThree : UserControl
    {
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(string), typeof(PreviewThree),
            new UIPropertyMetadata("", (s, e) => ((PreviewThree)s).Update()));

        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        private readonly Grid grid = new Grid { Height = 48 };

        public PreviewThree()
        {
            Content = grid;
            Update();
        }

        private void Update()
        {
            string[] parts = (PreviewData ?? "").Split(',');
            // Three equal columns; entries missing from the string become Text tiles.
            PreviewTile.Fill(grid, new[] { PreviewTile.Layout(parts, 0), PreviewTile.Layout(parts, 1), PreviewTile.Layout(parts, 2) }, new[] { 1.0, 1.0, 1.0 });
        }
    }
}
