using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Extended textbox wth navigation buttons.
    /// </summary>
    [TemplatePart(Name = "PART_ButtonUp", Type = typeof(Button))]
    [TemplatePart(Name = "PART_ButtonDown", Type = typeof(Button))]
    public class TextBoxFilter : TextBox
    {
        /// <summary>
        /// Moving up event.
        /// </summary>
        public static readonly RoutedEvent MoveUpEvent =
            EventManager.RegisterRoutedEvent("MoveUp", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TextBoxFilter));

        /// <summary>
        /// Moving down event.
        /// </summary>
        public static readonly RoutedEvent MoveDownEvent =
            EventManager.RegisterRoutedEvent("MoveDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TextBoxFilter));

        /// <summary>
        /// Kept so the handlers can be detached when a new template is applied.
        /// </summary>
        private Button buttonUp;
        private Button buttonDown;

        /// <summary>
        /// Textbox supports directly a watermark.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark", typeof(string), typeof(TextBoxFilter), new UIPropertyMetadata(""));

        /// <summary>
        /// Defines what happens when you click the up button
        /// </summary>
        public event RoutedEventHandler MoveUp
        {
            add { AddHandler(MoveUpEvent, value); }
            remove { RemoveHandler(MoveUpEvent, value); }
        }

        /// <summary>
        /// Defines what happens when you click the down button
        /// </summary>
        public event RoutedEventHandler MoveDown
        {
            add { AddHandler(MoveDownEvent, value); }
            remove { RemoveHandler(MoveDownEvent, value); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        static TextBoxFilter()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxFilter), new FrameworkPropertyMetadata(typeof(TextBoxFilter)));
        }

        /// <summary>
        /// Watermark to work directly with wpf.
        /// </summary>
        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        /// <summary>
        /// Applies the template in the interface complies with the rules of the type
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Unhooks the buttons of the previous template before looking up the new ones, so a
            // re-applied template doesn't keep old buttons raising events.
            base.OnApplyTemplate();

            if (buttonUp != null)
            {
                buttonUp.Click -= new RoutedEventHandler(this.ButtonUp_Click);
            }
            if (buttonDown != null)
            {
                buttonDown.Click -= new RoutedEventHandler(this.ButtonDown_Click);
            }

            // Both parts are optional; a template without them still works, and only the keyboard
            // arrows then navigate.
            buttonUp = GetTemplateChild("PART_ButtonUp") as Button;
            buttonDown = GetTemplateChild("PART_ButtonDown") as Button;

            if (buttonUp != null)
            {
                buttonUp.Click += new RoutedEventHandler(this.ButtonUp_Click);
            }
            if (buttonDown != null)
            {
                buttonDown.Click += new RoutedEventHandler(this.ButtonDown_Click);
            }
        }

        /// <summary>
        /// Raise move down event.
        /// </summary>
        private void OnMoveDown()
        {
            // Bubbles up so a parent list can handle navigation without a reference to this box.
            RaiseEvent(new RoutedEventArgs(MoveDownEvent, this));
        }

        /// <summary>
        /// Raise move up event.
        /// </summary>
        private void OnMoveUp()
        {
            RaiseEvent(new RoutedEventArgs(MoveUpEvent, this));
        }

        /// <summary>
        /// Handling clicks on the down button
        /// </summary>
        private void ButtonDown_Click(object sender, RoutedEventArgs e)
        {
            OnMoveDown();
        }

        /// <summary>
        /// Handling clicks on the up button
        /// </summary>
        private void ButtonUp_Click(object sender, RoutedEventArgs e)
        {
            OnMoveUp();
        }

        /// <summary>
        /// Used for up and down arrows in textbox
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Marked handled in the preview phase so the TextBox doesn't move the caret as well;
            // Up and Down then only raise the navigation events.
            if (e.Key == Key.Down)
            {
                e.Handled = true;
                OnMoveDown();
            }
            if (e.Key == Key.Up)
            {
                e.Handled = true;
                OnMoveUp();
            }
        }



    }
}
