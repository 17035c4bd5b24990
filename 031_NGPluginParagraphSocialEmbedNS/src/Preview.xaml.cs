/*
 * User control that shows a paragraph's preview. Its PreviewData dependency property, with a
 * default of "", is the target that NGPluginParagraphSocialEmbed binds to, and it receives the
 * network id.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphSocialEmbedNS
{
  /// <summary>
  /// Interaction logic for Preview.xaml
  /// </summary>
  public partial class Preview : UserControl
  {
    public static readonly DependencyProperty PreviewDataProperty =
        DependencyProperty.Register("PreviewData", typeof(string),
        typeof(Preview), new PropertyMetadata(""));

    public string PreviewData {
      get { return (string)GetValue(PreviewDataProperty); }
      set { SetValue(PreviewDataProperty, value); }
    }

    public Preview ()
    {
      InitializeComponent ();
    }
  }
}
