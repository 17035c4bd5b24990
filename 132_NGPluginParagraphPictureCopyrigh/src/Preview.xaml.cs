using System;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphPictureCopyrightsNS
{
  public partial class Preview : UserControl
  {
    /// <summary>
    /// The default "2" matches the paragraph's default Columns.
    /// </summary>
    public static readonly DependencyProperty PreviewDataProperty =
        DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview), new PropertyMetadata("2", (s, e) =>
        {
          ((Preview)s).Update((string)e.NewValue, (string)e.OldValue);
        }));

    public string PreviewData
    {
      get => (string)GetValue(PreviewDataProperty);
      set => SetValue(PreviewDataProperty, value);
    }

    private void Update(string newValue, string oldValue)
    {
      if (newValue != oldValue)
      {
        int columns = 2;
        // On unparsable text TryParse sets columns to 0, not the 2 assigned above.
        int.TryParse(newValue, out columns);
        this.gridMain.Columns = columns;
        for (int i = 0; i < this.gridMain.Children.Count; i++)
        {
          // The number of visible children is columns squared, with a floor of 4: 1 or 2 columns
          // show 4, 3 show 9 and 4 show 16.
          this.gridMain.Children[i].Visibility = (i < Math.Max(columns * columns, 4)) ? Visibility.Visible : Visibility.Collapsed;
        }
      }
    }

    public Preview()
    {
      InitializeComponent();
    }
  }
}
