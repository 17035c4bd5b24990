using System.Windows.Controls;

namespace NGPluginParagraphLiquidGalleryNS
{
  /// <summary>
  /// Interaction logic for Preview.xaml: two rows of pictures of different widths.
  /// </summary>
  public partial class Preview : UserControl
  {
    public Preview()
    {
      InitializeComponent();
    }
  }
}
