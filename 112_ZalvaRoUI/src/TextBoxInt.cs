/*
 * An integer text box that parses Value from Text and reports ValueWhenEmpty when the parse yields
 * null. Focusing selects all the text. Losing focus writes Value back to itself, which reformats
 * the text.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public class TextBoxInt : TextBox
	{
		public static readonly DependencyProperty ValueWhenEmptyProperty = DependencyProperty.Register(
			"ValueWhenEmpty",
			typeof(int?),
			typeof(TextBoxInt),
			new UIPropertyMetadata(null));

		public TextBoxInt()
		{
			Style = (Style)FindResource("flatTextBox");
			MaxLength = 12;
		}

		public int? ValueWhenEmpty
		{
			get { return (int?)GetValue(ValueWhenEmptyProperty); }
			set { SetValue(ValueWhenEmptyProperty, value); }
		}

		public int? Value
		{
			get
			{
				int? value = NGUI.StringToIntUI(Text);
				if (value == null) return ValueWhenEmpty;
				return value;
			}
			set
			{
				// With ValueWhenEmpty set to 0, assigning 0 shows an empty box rather than "0".
				if (ValueWhenEmpty != null && value == ValueWhenEmpty)
					Text = "";
				else
					Text = NGUI.IntToStringUI(value);
			}
		}

		protected override void OnGotFocus(RoutedEventArgs e)
		{
			SelectAll();
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(RoutedEventArgs e)
		{
			// This runs before the base handler, so the text is already reformatted when
			// focus-lost handling continues.
			Value = Value;
			base.OnLostFocus(e);
		}
	}
}
