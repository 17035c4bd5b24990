/*
 * Text box whose template button and Return key both raise one bubbling Click event, with this
 * control as source. OnApplyTemplate finds PART_Button in the template and hooks its click.
 * OnTextChanged then keeps that button enabled only while Text is non-empty, so both ways of
 * raising Click need text.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// TextBox with button
    /// </summary>
    public class TextBoxSearch : TextBox
    {
        // CLICK EVENT
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TextBoxSearch));
        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        // SEARCH Button ToolTip
        public static readonly DependencyProperty ButtonToolTipTextProperty = DependencyProperty.Register
                (nameof(ButtonToolTipText), typeof(string), typeof(TextBoxSearch), new UIPropertyMetadata(null));
        /// <summary>
        /// Tooltip for the button
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public string ButtonToolTipText
        {
            get { return (string)GetValue(ButtonToolTipTextProperty); }
            set { SetValue(ButtonToolTipTextProperty, value); }
        }

        static TextBoxSearch()
        {
            // Makes WPF look up a theme style keyed by TextBoxSearch. That template must contain a
            // Button named PART_Button for the button path to work.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxSearch), new FrameworkPropertyMetadata(typeof(TextBoxSearch)));
        }

        private Button button;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            button = GetTemplateChild("PART_Button") as Button;
            if (button != null)
            {
                button.Click += button_Click;
                // Sets the starting enabled state here, because text set before the template was
                // applied found button null in OnTextChanged and did not update it.
                button.IsEnabled = Text != "";
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            if (button != null)
            {
                button.IsEnabled = Text != "";
            }
        }


        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Return raises Click only for non-empty text, matching the button's enabled state.
            // base.OnKeyDown is skipped for it, so the TextBox's own Return handling in this
            // method does not run.
            if (e.Key == Key.Return || e.Key ==Key.Return)
            {
                if (Text != "")
                    this.RaiseEvent(new RoutedEventArgs(ClickEvent, this));
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(ClickEvent, this));
        }
    }
}
