/*
 * Shows or collapses the preview's sample panels from PreviewData, which is parsed as a count
 * clamped to 1–5 with 3 as fallback, rerun from the constructor and whenever PreviewData changes.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;

namespace NGPluginParagraphFactsNS
{
  /// <summary>
  /// Interaction logic for Preview.xaml
  /// </summary>
  public partial class Preview : UserControl
  {
    public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview),
      new UIPropertyMetadata("", (s , e)=> { ((Preview)s).Update(); }));

    public string PreviewData
    {
      get { return (string)GetValue(PreviewDataProperty); }
      set { SetValue(PreviewDataProperty, value); }
    }

    private void Update()
    {
      int iMaxElements = 3;
      // A failed parse sets iMaxElements to 0, so the check below turns it back to 3; "abc" gives
      // 3, "7" gives 5, and "2" shows the first two panels.
      int.TryParse(PreviewData, out iMaxElements);
      if (iMaxElements < 1) iMaxElements = 3;
      if (iMaxElements > 5) iMaxElements = 5;

      int iCounter = 1;
      foreach (StackPanel stackPanel in grid.Children)
      {
        stackPanel.Visibility = iCounter > iMaxElements ? Visibility.Collapsed : Visibility.Visible;
        iCounter++;
      }
    }

    public Preview()
    {
      InitializeComponent();
      Update();
    }
  }
}
