/*
 * A Grid that draws a sketch of a form layout from a "left,right" string giving how many rows sit
 * in a left and a right column pair. When PreviewData changes, the grid is rebuilt only if the
 * parsed counts differ from those of the old value. Each row gets a filled gray block next to an
 * outlined white block, in two columns, or four when the right count is nonzero.
 */
using ZalvaRo;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;


namespace NGPluginParagraphFormNS
{
  public class Preview : Grid
  {
    public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview), new UIPropertyMetadata("", (s, e) => 
    {
      ((Preview)s).Update((string)e.OldValue, (string)e.NewValue);
    }));

    class FormSize
    {
      public int Left;
      public int Right;
    }

    class PreviewRow : Grid
    {
      public PreviewRow()
      {
      }
    }

    public string PreviewData
    {
      get { return (string)GetValue(PreviewDataProperty); }
      set { SetValue(PreviewDataProperty, value); }
    }
    
    private void Update(string oldData, string newData)
    {
      FormSize oldColumnCount = PreviewDataToRowCount(oldData);
      FormSize newColumnCount = PreviewDataToRowCount(newData);

      if(oldColumnCount.Left != newColumnCount.Left || oldColumnCount.Right != newColumnCount.Right)
      {
        Children.Clear();
        ColumnDefinitions.Clear();
        RowDefinitions.Clear();
        // Two columns for a left-only layout, four when a right part exists.
        for(int i = 0; i < (newColumnCount.Right == 0 ? 2 : 4); i++)
        {
          this.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
        }

        // There are as many rows as the taller side, e.g. "3,5" gives five rows.
        for (int i = 0; i < Math.Max(newColumnCount.Left, newColumnCount.Right); i++)
        {
          RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
        }

        for (int i = 0; i < newColumnCount.Left; i++)
        {
          AddBlock(i, 0, true);
          AddBlock(i, 1, false);
        }
        for (int i = 0; i < newColumnCount.Right; i++)
        {
          AddBlock(i, 2, true);
          AddBlock(i, 3, false);
        }
      }
    }

    private void AddBlock(int row, int column, bool fill)
    {
      Rectangle item = new Rectangle() { Height = 12, Margin = new Thickness(2) };
      if(fill)
      {
        // FindResource throws if the brush key cannot be resolved.
        item.Fill = (Brush)FindResource("genericGrayLight");
      }
      else
      { 
        item.Fill = Brushes.White;
        item.Stroke = (Brush)FindResource("genericGrayDark");
        item.StrokeThickness = 1;
      }
      Grid.SetColumn(item, column);
      Grid.SetRow(item, row);
      Children.Add(item);
    }
    
    /// <summary>
    /// Anything not of the form a,b yields 1,0. An unparsable part becomes 0 through TryParse, so
    /// "x,2" gives 0,2. A result of 0,0 is raised to 1,0 so at least one row is drawn.
    /// </summary>
    private FormSize PreviewDataToRowCount(string previewData)
    {
      FormSize n = new FormSize() { Left = 1, Right = 0 };
      string[] c = previewData.Split(new char[] { ',' });
      if(c.Length == 2)
      {
        int.TryParse(c[0], out n.Left);
        int.TryParse(c[1], out n.Right);
      }
      if(n.Left == 0 && n.Right == 0) n.Left = 1;
      return n;
    }

    public Preview()
    {
      // "10,0" and "1,0" differ, so the one-row layout is built at once. The property default ""
      // also parses to 1,0 and so matches what is drawn.
      Update("10,0", "1,0");
    }
  }
}
