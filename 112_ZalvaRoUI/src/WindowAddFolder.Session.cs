using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace ZalvaRo.UI
{
  /// <summary>
  /// Window for creating a new folder
  /// </summary>
  public partial class WindowAddFolder : Window
  {
    /// <summary>
    /// The NGSession to access all data
    /// </summary>
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowAddFolder), new UIPropertyMetadata(null));
    /// <summary>
    /// The NGSession to access all data
    /// </summary>
    [Category("Common Properties")]
    public NGSession Session
    {
      // The value lives in the dependency property store, so bindings and styles on Session see
      // the same value the constructor assigns.
      get { return (NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }
  }
}
