using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace ZalvaRo.UI
{
  /// <summary>
  /// Dialog for creating a new topic
  /// </summary>
  public partial class WindowAddTopic : Window
  {
    /// <summary>
    /// The NGSession to access all data
    /// </summary>
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowAddTopic), new UIPropertyMetadata(null));
    /// <summary>
    /// The NGSession to access all data
    /// </summary>
    [Category("Common Properties")]
    public NGSession Session
    {
      // The value lives in the dependency property store, so bindings to Session see the value the
      // constructor assigns.
      get { return (NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }
  }
}
