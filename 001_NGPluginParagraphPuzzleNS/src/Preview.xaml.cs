/*
 * Draws a small tile grid standing in for the puzzle. Preview parses its PreviewData string into a
 * size and hands it to the inner PuzzlePreview. PuzzlePreview rebuilds an N by N grid of bordered
 * tiles whenever its size changes, leaving the bottom-right cell empty. Tile colours and thickness
 * are bound rather than copied, so changing them restyles the tiles without a rebuild.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace NGPluginParagraphPuzzleNS
{
  /// <summary>
  /// Interaction logic for Preview.xaml
  /// </summary>
  public partial class Preview : UserControl
  {
    /// <summary>
    /// Every change, including one arriving through the binding made in CreatePreview, runs Update.
    /// </summary>
    public static readonly DependencyProperty PreviewDataProperty =
                 DependencyProperty.Register("PreviewData",
                                             typeof(string),
                                             typeof(Preview),
                                             new PropertyMetadata("", (s, e) => { ((Preview)s).Update(); }));

    public string PreviewData
    {
      get { return (string)GetValue(PreviewDataProperty); }
      set { SetValue(PreviewDataProperty, value); }
    }

    public Preview()
    {
      InitializeComponent();
    }

    private void Update()
    {
      // Text that is not a number falls back to 3. A number that parses is passed on unchecked,
      // and zero or a negative value yields an empty grid.
      if (int.TryParse(PreviewData, out int titleLength))
      {
        puzzleItem.PuzzleSize = titleLength;
      }
      else
      {
        puzzleItem.PuzzleSize = 3;
      }
    }
  }
  public class PuzzlePreview : Grid
  {
    /// <summary>
    /// Default tile border; with ItemBackground and ItemBorderThickness it styles every tile.
    /// </summary>
    public static readonly DependencyProperty ItemBorderProperty =
                 DependencyProperty.Register("ItemBorder",
                                             typeof(Brush),
                                             typeof(PuzzlePreview),
                                             new PropertyMetadata(Brushes.LightGray));
    public Brush ItemBorder
    {
      get { return (Brush)GetValue(ItemBorderProperty); }
      set { SetValue(ItemBorderProperty, value); }
    }
    public static readonly DependencyProperty ItemBackgroundProperty =
                 DependencyProperty.Register("ItemBackground",
                                             typeof(Brush),
                                             typeof(PuzzlePreview),
                                             new PropertyMetadata(Brushes.White));
    public Brush ItemBackground
    {
      get { return (Brush)GetValue(ItemBackgroundProperty); }
      set { SetValue(ItemBackgroundProperty, value); }
    }
    public static readonly DependencyProperty ItemBorderThicknessProperty =
                 DependencyProperty.Register("ItemBorderThickness",
                                             typeof(Thickness),
                                             typeof(PuzzlePreview),
                                             new PropertyMetadata(new Thickness (1)));
    public Thickness ItemBorderThickness
    {
      get { return (Thickness)GetValue(ItemBorderThicknessProperty); }
      set { SetValue(ItemBorderThicknessProperty, value); }
    }


    public static readonly DependencyProperty PuzzleSizeProperty =
                 DependencyProperty.Register("PuzzleSize",
                                             typeof(int),
                                             typeof(PuzzlePreview),
                                             new PropertyMetadata(3, (s, e) => { ((PuzzlePreview)s).Update(); }));
    public int PuzzleSize
    {
      get { return (int)GetValue(PuzzleSizeProperty); }
      set { SetValue(PuzzleSizeProperty, value); }
    }

    /// <summary>
    /// The change callback does not run for the default size of 3, so the initial grid is built
    /// here.
    /// </summary>
    public PuzzlePreview()
    {
      Update();
    }

    /// <summary>
    /// Clears the children and both definition lists first, so a new size fully replaces the old
    /// grid.
    /// </summary>
    private void Update()
    {
      this.Children.Clear();
      this.ColumnDefinitions.Clear();
      this.RowDefinitions.Clear();

      // Each pass adds one equal-star row and one equal-star column, giving a square N by N
      // layout.
      for (int y = 0; y < this.PuzzleSize; y++)
      {
        this.RowDefinitions.Add(new RowDefinition()
        {
          Height = new GridLength(1, GridUnitType.Star)
        });
        this.ColumnDefinitions.Add(new ColumnDefinition()
        {
          Width = new GridLength(1, GridUnitType.Star)
        });
      }

      // Add items
      for (int y = 0; y < PuzzleSize; y++)
      {
        for (int x = 0; x < PuzzleSize; x++)
        {
          // Skips only the cell where x and y are both PuzzleSize - 1. A size of 3 therefore has 9
          // cells and 8 tiles.
          if (x < (PuzzleSize - 1) || y < (PuzzleSize - 1))
          {
            Border border = new Border
            {
              Margin = new Thickness(1),
              CornerRadius = new CornerRadius(2),
            };
            border.SetBinding(Border.BorderBrushProperty, new Binding("ItemBorder") { Source = this });
            border.SetBinding(Border.BackgroundProperty, new Binding("ItemBackground") { Source = this });
            border.SetBinding(Border.BorderThicknessProperty, new Binding("ItemBorderThickness") { Source = this });

            Grid.SetColumn(border, x);
            Grid.SetRow(border, y);
            this.Children.Add(border);
          }
        }
      }
    }
  }
}
