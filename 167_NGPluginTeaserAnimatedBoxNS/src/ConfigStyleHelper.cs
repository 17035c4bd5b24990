using System.Windows;

namespace NGPluginTeaserAnimatedBoxNS
{
    /// <summary>
    /// Resource object of the settings window (key "configStyleHelper"): holds the size the
    /// value column of the configuration grid may use, bound to the window's width. A Freezable,
    /// so a binding on it in the window's resources finds the window.
    /// </summary>
    public class ConfigStyleHelper : Freezable
    {
        public static readonly DependencyProperty ValueSizeProperty =
            DependencyProperty.Register("ValueSize", typeof(double), typeof(ConfigStyleHelper), new PropertyMetadata(double.NaN));

        public double ValueSize
        {
            get { return (double)GetValue(ValueSizeProperty); }
            set { SetValue(ValueSizeProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new ConfigStyleHelper();
        }
    }
}
