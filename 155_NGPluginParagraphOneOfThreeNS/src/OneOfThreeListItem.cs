/*
 * Holds one list entry's HTML text as a dependency property that defaults to an empty string and
 * has no XML mapping of its own.
 */
namespace NGPluginParagraphOneOfThreeNS
{
  using System.Windows;

  public class OneOfThreeListItem : System.Windows.DependencyObject {
 
    public string HTML {
      get { return (string)GetValue(HTMLProperty); }
      set { SetValue(HTMLProperty, value); }
    }
    public static readonly DependencyProperty HTMLProperty =
        DependencyProperty.Register("HTML", typeof(string),
        typeof(OneOfThreeListItem), new UIPropertyMetadata(""));
  }
}
