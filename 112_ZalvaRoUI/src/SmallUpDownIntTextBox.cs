/*
 * A text box for integers, with up and down repeat buttons taken from its template. Text is the
 * only storage: Value parses it on read and clamps it to MinValue..MaxValue, and on write clamps
 * it and formats it with NumberFormat. The buttons, the plus and minus keys and the mouse wheel
 * each step Value by one and reselect the text. Losing focus rewrites the text in normalised form.
 */
namespace ZalvaRo.UI
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    public class SmallUpDownIntTextBox : TextBox
    {
        RepeatButton buttonUp;
        RepeatButton buttonDown;

        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(int), typeof(SmallUpDownIntTextBox), new UIPropertyMetadata(int.MinValue));

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(int), typeof(SmallUpDownIntTextBox), new UIPropertyMetadata(Int32.MaxValue));

        /// <summary>
        /// The default format "00" pads to two digits, so 7 is shown as "07".
        /// </summary>
        public static readonly DependencyProperty NumberFormatProperty =
            DependencyProperty.Register("NumberFormat", typeof(string), typeof(SmallUpDownIntTextBox), new UIPropertyMetadata("00"));

        public int MinValue
        {
            get { return (int)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public int MaxValue
        {
            get { return (int)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public string NumberFormat
        {
            get { return (string)GetValue(NumberFormatProperty); }
            set { SetValue(NumberFormatProperty, value); }
        }

        static SmallUpDownIntTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SmallUpDownIntTextBox),
                new FrameworkPropertyMetadata(typeof(SmallUpDownIntTextBox)));
        }

        public int Value
        {
            get
            {
                // Text that does not parse, including empty text, counts as 0 before clamping.
                // With MinValue 1 and MaxValue 12, "abc" reads as 1 and "40" reads as 12.
                int i = 0;
                if (!int.TryParse(this.Text, out i))
                {
                    i = 0;
                }
                i = Math.Max(i, this.MinValue);
                i = Math.Min(i, this.MaxValue);
                return i;
            }
            set
            {
                int tvalue = value;
                tvalue = Math.Max(tvalue, this.MinValue);
                tvalue = Math.Min(tvalue, this.MaxValue);
                // Setting Value rewrites Text, which is how steps and clamping become visible.
                this.Text = tvalue.ToString(this.NumberFormat);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            buttonUp = (RepeatButton)this.Template.FindName("PART_ButtonUp", this);
            buttonDown = (RepeatButton)this.Template.FindName("PART_ButtonDown", this);
            buttonUp.Click += new RoutedEventHandler(buttonUp_Click);
            buttonDown.Click += new RoutedEventHandler(buttonDown_Click);
        }

        void buttonDown_Click(object sender, RoutedEventArgs e)
        {
            // Reselecting and refocusing after a click returns keyboard focus to the box. Typing
            // then replaces the whole value, and keys and the wheel act on this box.
            Value--;
            this.SelectAll();
            this.Focus();
        }

        void buttonUp_Click(object sender, RoutedEventArgs e)
        {
            Value++;
            this.SelectAll();
            this.Focus();
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            this.SelectAll();
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // Reading and then writing Value normalises whatever was typed: with the defaults,
            // "5x" becomes "00" and "3" becomes "03".
            this.Value = this.Value;
            this.SelectAll();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // The plus and minus keys on both the main keyboard and the numeric keypad step the
            // value and are marked handled. Other keys are left to the base text box.
            switch (e.Key)
            {
                case Key.OemMinus:
                case Key.Subtract:
                    e.Handled = true;
                    Value--;
                    this.SelectAll();
                    break;
                case Key.OemPlus:
                case Key.Add:
                    e.Handled = true;
                    Value++;
                    this.SelectAll();
                    break;
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            // Each wheel event makes one step whatever the size of Delta, and a Delta of zero
            // changes nothing.
            if (e.Delta > 0)
            {
                e.Handled = true;
                Value++;
                this.SelectAll();
            }
            if (e.Delta < 0)
            {
                e.Handled = true;
                Value--;
                this.SelectAll();
            }
        }
    }
}
