/*
 * A TextBox subclass that adds a Caption string, empty by default, and looks up its default style
 * by its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public class TextBoxCaptioned : TextBox
    {
        /// <summary>
        /// Overriding the style key makes WPF look for a theme style keyed to TextBoxCaptioned
        /// instead of using TextBox's.
        /// </summary>
        static TextBoxCaptioned()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxCaptioned), new FrameworkPropertyMetadata(typeof(TextBoxCaptioned)));
        }

        [System.ComponentModel.Category("Common Properties")]
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(TextBoxCaptioned), new UIPropertyMetadata(""));

    }
}
