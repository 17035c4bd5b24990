/*
 * A templated tag label: pressing the template's PART_Border raises the bubbling Click routed
 * event, whose ClickRoutedEventArgs carry the current Text. WrapPanelTags creates one per tag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ProjectCentralNS
{
	public class TagBubble : Control
	{
		public delegate void ClickRoutedEventHandler(object sender, ClickRoutedEventArgs e);

		public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(ClickRoutedEventHandler), typeof(TagBubble));

		private Border border;

		static TagBubble()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TagBubble), new FrameworkPropertyMetadata(typeof(TagBubble)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// The template must supply a Border named PART_Border; the handler is attached each
			// time a template is applied.
			border = GetTemplateChild("PART_Border") as Border;
			border.MouseLeftButtonDown += Border_MouseLeftButtonDown;
		}

		private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			RaiseEvent(new ClickRoutedEventArgs(ClickEvent, Text));
		}

		/// <summary>
		/// Defaults to an empty string, so the raised event carries "" when Text was never set.
		/// </summary>
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TagBubble), new PropertyMetadata(""));

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public class ClickRoutedEventArgs : RoutedEventArgs
		{
			public string Text { get; private set; }

			public ClickRoutedEventArgs(RoutedEvent routedEvent, string text) : base(routedEvent)
			{
				Text = text;
			}
		}

	}
}
