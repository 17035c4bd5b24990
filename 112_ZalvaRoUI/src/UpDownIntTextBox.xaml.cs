/*
 * An integer entry made of a text box plus decrease and increase controls. The buttons and the Up
 * and Down arrow keys step the parsed number by one and clamp it to MinValue..MaxValue. Every text
 * change, whether typed or stepped, raises the bubbling ValueChanged routed event. Value reads the
 * text back as a number only when it parses and lies within the bounds; otherwise it gives null.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ZalvaRo.UI
{
	public partial class UpDownIntTextBox : UserControl
	{
		#region Constructor

		public UpDownIntTextBox()
		{
			InitializeComponent();
		}

		#endregion
		#region Enumerations

		public enum UpDownStyles
		{
			LeftRight,
			UpDown,
		}

		#endregion
		#region Events

		public event RoutedEventHandler ValueChanged
		{
			// Passes the EventHandlers to the internal event object
			add { this.AddHandler(ValueChangedEvent, value); }
			remove { this.RemoveHandler(ValueChangedEvent, value); }
		}

		#endregion
		#region Fields

		/// <summary>
		/// Because the event bubbles, handlers on ancestor elements also receive it.
		/// </summary>
		public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UpDownIntTextBox));

		public static readonly DependencyProperty UpDownStyleProperty = DependencyProperty.Register("UpDownStyle", typeof(UpDownStyles), typeof(UpDownIntTextBox), new UIPropertyMetadata(UpDownStyles.LeftRight));
		/// <summary>
		/// Together with MinValue's default, this gives the full int range, so nothing is clamped
		/// until the bounds are set.
		/// </summary>
		public static readonly DependencyProperty MaxValueProperty    = DependencyProperty.Register("MaxValue",    typeof(int),        typeof(UpDownIntTextBox), new UIPropertyMetadata(int.MaxValue));
		public static readonly DependencyProperty MinValueProperty    = DependencyProperty.Register("MinValue",    typeof(int),        typeof(UpDownIntTextBox), new UIPropertyMetadata(int.MinValue));

		#endregion
		#region Properties

		[System.ComponentModel.Category("Common Properties")]
		public UpDownStyles UpDownStyle
		{
			get { return (UpDownStyles)GetValue(UpDownStyleProperty); }
			set { SetValue(UpDownStyleProperty, value); }
		}

		[System.ComponentModel.Category("Common Properties")]
		public int MaxValue
		{
			get { return (int)GetValue(MaxValueProperty); }
			set { SetValue(MaxValueProperty, value); }
		}

		[System.ComponentModel.Category("Common Properties")]
		public int MinValue
		{
			get { return (int)GetValue(MinValueProperty); }
			set { SetValue(MinValueProperty, value); }
		}

		[System.ComponentModel.Category("Common Properties")]
		public int? Value
		{
			get
			{
				int result;

				if (int.TryParse(textBoxValue.Text, out result))
				{
					// For example, with MinValue 1 and MaxValue 10, "12" gives null, as do "abc"
					// and empty text.
					if ((result >= this.MinValue) && (result <= this.MaxValue)) return result;
					else return null;
				}
				else return null;
			}
			set
			{
				// A null value sets empty text, since a Nullable without a value formats as an
				// empty string. The setter does not check the bounds, so an out-of-range number is
				// written but reads back as null. Setting the text also raises ValueChanged
				// through TextChanged.
				textBoxValue.Text = value.ToString();
			}
		}

		#endregion
		#region Methods

		private void buttonDecrease_Click(object sender, RoutedEventArgs e)
		{
			ManipulateTextBoxValue(-1);
		}

		private void buttonIncrease_Click(object sender, RoutedEventArgs e)
		{
			ManipulateTextBoxValue( 1);
		}

		private void ManipulateTextBoxValue(int offset)
		{
			int result;

			// Text that cannot be parsed, including empty text, is left untouched.
			if (int.TryParse(textBoxValue.Text, out result))
			{
				result += offset;

				// Clamping also pulls a typed out-of-range number back into range. For example, 50
				// stepped down with MaxValue 10 becomes 49 and is then clamped to 10.
				if (result < this.MinValue) result = this.MinValue;
				if (result > this.MaxValue) result = this.MaxValue;

				this.textBoxValue.Text = result.ToString();
				// Selecting all the text and focusing the box means the next keystroke replaces
				// the number.
				this.textBoxValue.SelectAll();
				this.textBoxValue.Focus();
			}
		}

		public void FocusEx()
		{
			textBoxValue.Focus();
		}

		private void OnValueChanged()
		{
			// Raise the ValueChanged event so applications can be alerted
			this.RaiseEvent(new RoutedEventArgs(UpDownIntTextBox.ValueChangedEvent, this));
		}

		private void textBoxValue_TextChanged(object sender, TextChangedEventArgs e)
		{
			OnValueChanged();
		}

		private void textBoxValue_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Down)
			{
				ManipulateTextBoxValue(-1);
				// Marking the key handled stops the text box from also treating Up or Down as
				// caret movement.
				e.Handled = true;
			}

			if (e.Key == Key.Up)
			{
				ManipulateTextBoxValue(1);
				e.Handled = true;
			}
		}

		#endregion
	}
}
