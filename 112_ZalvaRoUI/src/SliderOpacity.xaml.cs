/*
 * Exposes an integer SelectedOpacity, which defaults to 100, and Slider_ValueChanged raises a
 * bubbling Changed routed event for the control's users.
 */
namespace ZalvaRo.UI
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SliderOpacity.xaml
    /// </summary>
    public partial class SliderOpacity : UserControl
    {
        public static readonly RoutedEvent ChangedRoutedEvent = EventManager.RegisterRoutedEvent(
            "Changed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SliderOpacity));

        public event RoutedEventHandler Changed
        {
            add { AddHandler(ChangedRoutedEvent, value); }
            remove { RemoveHandler(ChangedRoutedEvent, value); }
        }

        public static readonly DependencyProperty SelectedOpacityProperty = DependencyProperty.Register(
            "SelectedOpacity", typeof(int), typeof(SliderOpacity),
            new UIPropertyMetadata(100));

        public SliderOpacity()
        {
            InitializeComponent();
            // Making the control its own data context lets bindings in its content resolve against
            // properties such as SelectedOpacity.
            DataContext = this;
        }

        [Category("Common Properties")]
        public int SelectedOpacity
        {
            get { return (int)GetValue(SelectedOpacityProperty); }
            set { SetValue(SelectedOpacityProperty, value); }
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The event carries no value, so handlers read the control's properties to get the
            // current setting. Because it bubbles, ancestors can handle it too.
            RaiseEvent(new RoutedEventArgs(ChangedRoutedEvent));
        }
    }
}
