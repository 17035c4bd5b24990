/*
 * Text box for an optional number. Reading Value parses Text at the given Precision and falls back
 * to ValueWhenEmpty. Writing Value formats the number back, or leaves the box blank when the
 * number equals ValueWhenEmpty.
 */
using ZalvaRo;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public class TextBoxDouble : TextBox
	{
		public TextBoxDouble()
		{
			Style = (Style)FindResource("flatTextBox");
			MaxLength = 12;
		}


		public static readonly DependencyProperty ValueWhenEmptyProperty = DependencyProperty.Register("ValueWhenEmpty", typeof(double?), typeof(TextBoxDouble), new UIPropertyMetadata(null));

		public double? ValueWhenEmpty
		{
			get { return (double?)GetValue(ValueWhenEmptyProperty); }
			set { SetValue(ValueWhenEmptyProperty, value); }
		}


		public static readonly DependencyProperty PrecisionProperty = DependencyProperty.Register("Precision", typeof(int), typeof(TextBoxDouble), new UIPropertyMetadata(2));

		public int Precision
		{
			get { return (int)GetValue(PrecisionProperty); }
			set { SetValue(PrecisionProperty, value); }
		}

		
		public double? Value { 
			get
			{
				double? d = Text.StringToDoubleUI(Precision);

				if (d == null)
					return ValueWhenEmpty;

				return d;
			}
			set
			{
				// With ValueWhenEmpty set to 0, assigning 0 shows an empty box. With
				// ValueWhenEmpty null, every value is formatted.
				if (ValueWhenEmpty == null || value != ValueWhenEmpty)
					Text = value.DoubleToStringUI(Precision);
				else
					Text = "";
			}
		}


		protected override void OnGotFocus(RoutedEventArgs e)
		{
			SelectAll();
            base.OnGotFocus(e);
        }

		protected override void OnLostFocus(RoutedEventArgs e)
		{
			// Reading the value and writing it back reformats whatever was typed into the standard
			// format once editing ends.
			Value = Value;
			base.OnLostFocus(e);
        }
	}
}
