/*
 * A TextBox whose template carries an inner Button. Clicks on that button are raised again as the
 * control's own bubbling Click routed event, so handlers attach to the text box and not to the
 * inner button. The button's image and tooltip text are kept as dependency properties with a null
 * default. The template must be applied before clicks can be forwarded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginUnderConstructionNS
{
    public class TextBoxWithButton : TextBox
    {
        private Button button;

        /// <summary>
        /// Bubbling, so a handler on any ancestor element also receives the Click that button_Click
        /// raises.
        /// </summary>
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TextBoxWithButton));
        public static readonly DependencyProperty ButtonImageProperty =
            DependencyProperty.Register("ButtonImage", typeof(ImageSource), typeof(TextBoxWithButton), new UIPropertyMetadata(null));
        public static readonly DependencyProperty ButtonToolTipTextProperty =
            DependencyProperty.Register("ButtonToolTipText", typeof(String), typeof(TextBoxWithButton), new UIPropertyMetadata(null));

        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        static TextBoxWithButton()
        {
            // Makes WPF look up the default style keyed by this type instead of TextBox's, so the
            // control gets its own template holding PART_Button.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxWithButton), new FrameworkPropertyMetadata(typeof(TextBoxWithButton)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The applied template must contain a Button named PART_Button; an element of another
            // type with that name makes the cast throw.
            button = (Button)this.GetTemplateChild("PART_Button");
            button.Click += new RoutedEventHandler(button_Click);
        }

        void button_Click(object sender, RoutedEventArgs e)
        {
            // The source is this control, so handlers see the text box as the sender of the routed
            // event and not the inner button.
            this.RaiseEvent(new RoutedEventArgs(ClickEvent, this));
        }

        [System.ComponentModel.Category("Common Properties")]
        public ImageSource ButtonImage
        {
            get { return (ImageSource)GetValue(ButtonImageProperty); }
            set { SetValue(ButtonImageProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public String ButtonToolTipText
        {

            get { return (String)GetValue(ButtonToolTipTextProperty); }
            set { SetValue(ButtonToolTipTextProperty, value); }
        }
    }
}
