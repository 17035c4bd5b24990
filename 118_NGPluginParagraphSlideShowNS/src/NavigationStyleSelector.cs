/*
 * A WPF user control that keeps a group of radio buttons in step with a NavigationStyle dependency
 * property. Setting the property from code or a binding runs its change callback, which checks the
 * matching radio button. Clicking a button works the other way: the handler finds the checked
 * button and writes the property. It then raises the bubbling NavigationStyleChanged routed event
 * so that parent elements can react.
 */
using System.Windows.Controls;
using System.Windows;
using static NGPluginParagraphSlideShowNS.NGPluginParagraphSlideShow;

namespace NGPluginParagraphSlideShowNS
{
  public partial class NavigationStyleSelector : UserControl
  {
    public NavigationStyleSelector()
    {
      InitializeComponent();
    }

    #region NavigationStyleChangedRoutingEvent
    public event RoutedEventHandler NavigationStyleChanged
    {
      add { AddHandler(NavigationStyleChangedEvent, value); }
      remove { RemoveHandler(NavigationStyleChangedEvent, value); }
    }

    /// <summary>
    /// Registered with the Bubble strategy, so a handler on any ancestor element receives the event
    /// that radioButtonStyleClick raises.
    /// </summary>
    public static readonly RoutedEvent NavigationStyleChangedEvent = EventManager.RegisterRoutedEvent("NavigationStyleChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NavigationStyleSelector));
    #endregion NavigationStyleChangedRoutingEvent

    #region NavigationStyleDependencyProperty
    [System.ComponentModel.Category("Common Properties")]
    public NavigationStyles NavigationStyle
    {
      get { return (NavigationStyles)GetValue(NavigationStyleProperty); }
      set { SetValue(NavigationStyleProperty, value); }
    }

    /// <summary>
    /// The default is None, and WPF runs the callback only when the value really changes, so
    /// setting the current value again does not touch the buttons.
    /// </summary>
    public static readonly DependencyProperty NavigationStyleProperty = DependencyProperty.Register("NavigationStyle", typeof(NavigationStyles), typeof(NavigationStyleSelector), new UIPropertyMetadata(NavigationStyles.None, new PropertyChangedCallback((s, e) =>
    {
      NavigationStyleSelector control = (NavigationStyleSelector)s;
      control.UpdateNavigationStyle((NavigationStyles)e.NewValue);
      return;
    })));
    #endregion NavigationStyleDependencyProperty

    #region NavigationStyle
    void UpdateNavigationStyle(NavigationStyles value)
    {
      // Any value outside the five named cases falls to default and checks the None button, while
      // the property keeps that other value.
      switch (value)
      {
        case NavigationStyles.None:
          radioButtonNavigationStyleNone.IsChecked = true;
          break;
        case NavigationStyles.Caption:
          radioButtonNavigationStyleCaption.IsChecked = true;
          break;
        case NavigationStyles.Thumbnail:
          radioButtonNavigationStyleThumbnail.IsChecked = true;
          break;
        case NavigationStyles.Bullet:
          radioButtonNavigationStyleBullet.IsChecked = true;
          break;
        case NavigationStyles.PrevNext:
          radioButtonNavigationStylePrevNext.IsChecked = true;
          break;
        default:
          radioButtonNavigationStyleNone.IsChecked = true;
          break;
      }
    }

    /// <summary>
    /// The buttons are tested in a fixed order, so if several were checked the last one tested
    /// would win. Writing NavigationStyle re-enters UpdateNavigationStyle through the property
    /// callback, which checks the same button again.
    /// </summary>
    private void radioButtonStyleClick(object sender, RoutedEventArgs e)
    {
      if (radioButtonNavigationStyleNone.IsChecked == true)
      {
        NavigationStyle = NavigationStyles.None;
      }
      if (radioButtonNavigationStyleCaption.IsChecked == true)
      {
        NavigationStyle = NavigationStyles.Caption;
      }
      if (radioButtonNavigationStyleThumbnail.IsChecked == true)
      {
        NavigationStyle = NavigationStyles.Thumbnail;
      }
      if (radioButtonNavigationStyleBullet.IsChecked == true)
      {
        NavigationStyle = NavigationStyles.Bullet;
      }
      if (radioButtonNavigationStylePrevNext.IsChecked == true)
      {
        NavigationStyle = NavigationStyles.PrevNext;
      }
      // Raised on every click after the property is written, even when the style did not change,
      // so handlers always read the new value.
      RaiseEvent(new RoutedEventArgs(NavigationStyleChangedEvent));
    }
    #endregion NavigationStyle
  }
}
