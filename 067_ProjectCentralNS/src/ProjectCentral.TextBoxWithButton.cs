/*
 * A text box whose template can add a button; pressing the template's PART_Button raises the
 * bubbling Click routed event with the text box as source. ButtonImage and ButtonToolTipText hold
 * an image and tooltip text for that button, both defaulting to null.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace ProjectCentralNS
{
	public class TextBoxWithButton : TextBox
	{
		private Button button;

		public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TextBoxWithButton));

		public event RoutedEventHandler Click
		{
			add { AddHandler(ClickEvent, value); }
			remove { RemoveHandler(ClickEvent, value); }
		}

		static TextBoxWithButton()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxWithButton), new FrameworkPropertyMetadata(typeof(TextBoxWithButton)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			button = GetTemplateChild("PART_Button") as Button;

			// A template without a Button named PART_Button is accepted; Click is then never
			// raised.
			if (button != null)
			{
				button.Click += new RoutedEventHandler(button_Click);
			}
		}

		private void button_Click(object sender, RoutedEventArgs e)
		{
			// Re-raises the inner button's click as this control's own Click, so handlers attach
			// to the text box rather than to the template part.
			RaiseEvent(new RoutedEventArgs(ClickEvent, this));
		}

		public static readonly DependencyProperty ButtonImageProperty = DependencyProperty.Register("ButtonImage", typeof(ImageSource), typeof(TextBoxWithButton), new UIPropertyMetadata(null));
		[System.ComponentModel.Category("Common Properties")]
		public ImageSource ButtonImage
		{
			get { return (ImageSource)GetValue(ButtonImageProperty); }
			set { SetValue(ButtonImageProperty, value); }
		}

		public static readonly DependencyProperty ButtonToolTipTextProperty = DependencyProperty.Register("ButtonToolTipText", typeof(string), typeof(TextBoxWithButton), new UIPropertyMetadata(null));
		[System.ComponentModel.Category("Common Properties")]
		public string ButtonToolTipText
		{
			get { return (string)GetValue(ButtonToolTipTextProperty); }
			set { SetValue(ButtonToolTipTextProperty, value); }
		}
	}
}
