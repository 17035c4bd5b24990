/*
 * Numeric text box like TextBoxDouble that writes Value through DoubleToStringFixedUI instead of
 * DoubleToStringUI. ValueWhenEmpty does two jobs: it is the value read back when parsing the text
 * yields null, and it is the value that displays as a blank box.
 */
using ZalvaRo;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public class TextBoxDoubleFixed : TextBox
    {
        public TextBoxDoubleFixed()
        {
            Style = (Style)FindResource("flatTextBox");
            MaxLength = 12;
        }


        /// <summary>
        /// Defaults to null, in which case no value is shown as an empty box.
        /// </summary>
        public static readonly DependencyProperty ValueWhenEmptyProperty = DependencyProperty.Register("ValueWhenEmpty", typeof(double?), typeof(TextBoxDoubleFixed), new UIPropertyMetadata(null));

        public double? ValueWhenEmpty
        {
            get { return (double?)GetValue(ValueWhenEmptyProperty); }
            set { SetValue(ValueWhenEmptyProperty, value); }
        }


        /// <summary>
        /// Number of digits passed to both parsing and formatting; defaults to 2.
        /// </summary>
        public static readonly DependencyProperty PrecisionProperty = DependencyProperty.Register("Precision", typeof(int), typeof(TextBoxDoubleFixed), new UIPropertyMetadata(2));

        public int Precision
        {
            get { return (int)GetValue(PrecisionProperty); }
            set { SetValue(PrecisionProperty, value); }
        }
        

        public double? Value
        {
            get
            {
                double? d = Text.StringToDoubleUI(Precision);

                if (d == null)
                    return ValueWhenEmpty;

                return d;
            }
            set
            {
                if (ValueWhenEmpty == null || value != ValueWhenEmpty)
                    Text = value.DoubleToStringFixedUI(Precision);
                else
                    Text = "";
            }
        }


        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Selecting all on focus lets the first keystroke replace the whole number.
            SelectAll();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Writes the parsed value back so typed text is reformatted, or cleared when it
            // matches ValueWhenEmpty, as the box loses focus.
            Value = Value;
            base.OnLostFocus(e);
        }
    }
}
