using System.Windows.Controls;

namespace NGPluginParagraphSFXStackNS {
  /// <summary>
  /// Interaction logic for Preview.xaml: a static picture stack sketch with no logic of its own.
  /// </summary>
  public partial class Preview: UserControl {
    public Preview() {
      InitializeComponent();
    }
  }
}
