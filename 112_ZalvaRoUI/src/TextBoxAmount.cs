/*
 * A text box that holds an amount only as its Text, converting through NGUI on every read and
 * write of Value. Losing focus writes Value back to itself, which reformats whatever was typed. A
 * button from the control template opens an amount editor, and a non-null result replaces the
 * value. Session is only handed on to that editor.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public class TextBoxAmount : TextBox
    {
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session",
            typeof(NGSession), typeof(TextBoxAmount),  new UIPropertyMetadata((PropertyChangedCallback)null));

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        static TextBoxAmount()
        {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxAmount), new FrameworkPropertyMetadata(typeof(TextBoxAmount)));
        }

        public TextBoxAmount()
            : base()
        {
            Value = NGAmount.Keep;
        }

        Button buttonEdit;

        public override void OnApplyTemplate()
        {
            // Unhook the button from any earlier template so that applying a new template does not
            // leave the old button subscribed.
            if (buttonEdit != null)
                buttonEdit.Click -= new RoutedEventHandler(buttonEdit_Click);

            base.OnApplyTemplate();

            buttonEdit = GetTemplateChild("PART_buttonEdit") as Button;
            if (buttonEdit != null)
                buttonEdit.Click += new RoutedEventHandler(buttonEdit_Click);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);

            // The round trip through StringToAmount and AmountToString replaces the typed text
            // with its formatted form.
            Value = Value;
        }

        void buttonEdit_Click(object sender, RoutedEventArgs e)
        {
            NGAmount? showValue = WindowEditAmount.Show(Session, Value);
            if (showValue != null)
                Value = (NGAmount)showValue;
        }

        public NGAmount Value
        {
            get
            {
                // No amount is stored, so each read parses the current Text again.
                return NGUI.StringToAmount(Text);
            }
            set
            {
                Text = NGUI.AmountToString(value);
            }
        }

    }
}
