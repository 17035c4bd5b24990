/*
 * Text box with a template button whose clicks are raised again as the control's own bubbling
 * Click event, with the text box as source. The static constructor sets the default style key, so
 * a theme style for this type supplies the template, and OnApplyTemplate hooks PART_Button when it
 * exists. Unlike TextBoxSearch, the button is never disabled because of empty text, and the Return
 * key is not handled.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.CodeDom;

namespace ZalvaRo.UI
{
    /// <summary>
    /// TextBox with button
    /// </summary>
    public class TextBoxWithButton : TextBox
    {
        // CLICK EVENT
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TextBoxWithButton));
        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        // BUTTONIMAGE
        public static readonly DependencyProperty ButtonImageProperty = DependencyProperty.Register
                (nameof(ButtonImage), typeof(ImageSource), typeof(TextBoxWithButton), new UIPropertyMetadata(null));
        /// <summary>
        /// Image source for Button
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public ImageSource ButtonImage
        {
            get { return (ImageSource)GetValue(ButtonImageProperty); }
            set { SetValue(ButtonImageProperty, value); }
        }

        // BUTTONTOOLTIP
        public static readonly DependencyProperty ButtonToolTipTextProperty = DependencyProperty.Register
                (nameof(ButtonToolTipText), typeof(string), typeof(TextBoxWithButton), new UIPropertyMetadata(null));
        /// <summary>
        /// Tooltip for the button
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public string ButtonToolTipText
        {
            get { return (string)GetValue(ButtonToolTipTextProperty); }
            set { SetValue(ButtonToolTipTextProperty, value); }
        }

        static TextBoxWithButton()
        {
            // Without this override the control would use the plain TextBox style, and no
            // PART_Button would be found.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxWithButton), new FrameworkPropertyMetadata(typeof(TextBoxWithButton)));
        }

        private Button button;

        /// <summary>
        /// Apply template
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as-cast gives null when the template has no element named PART_Button or that
            // element is not a Button. In that case the control behaves as a plain TextBox and
            // Click is never raised.
            button = GetTemplateChild("PART_Button") as Button;
            if (button != null)
            {
                button.Click += button_Click;
            }
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Handlers see this text box as Source, not the inner button. The button's own Click
            // event still bubbles separately, as a different routed event.
            this.RaiseEvent(new RoutedEventArgs(ClickEvent, this));
        }
    }
}
