/*
 * Text box with a Watermark string property, empty by default, that a style can bind to.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public class TextBoxWatermarked : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty;

        static TextBoxWatermarked()
        {
            WatermarkProperty = DependencyProperty.Register("Watermark", typeof(string), typeof(TextBoxWatermarked), new UIPropertyMetadata(""));
            // Makes the control look up a default style keyed by its own type instead of
            // TextBox's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxWatermarked), new FrameworkPropertyMetadata(typeof(TextBoxWatermarked)));
        }

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }
    }
}
