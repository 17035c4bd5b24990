/*
 * A list box that reports which string item was pressed by raising the bubbling CategoryClicked
 * routed event, whose NGCategoryEventArgs carry that string to handlers such as the one in
 * TemplatePicker.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ProjectCentralNS
{
	public class ListBoxCategories : ListBox
	{
		public delegate void CategoryClickedEventHandler(object sender, NGCategoryEventArgs e);

		public event CategoryClickedEventHandler CategoryClicked
		{
			add { AddHandler(CategoryClickedEvent, value); }
			remove { RemoveHandler(CategoryClickedEvent, value); }
		}

		public static readonly RoutedEvent CategoryClickedEvent = EventManager.RegisterRoutedEvent("CategoryClicked", RoutingStrategy.Bubble, typeof(CategoryClickedEventHandler), typeof(ListBoxCategories));

		static ListBoxCategories()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ListBoxCategories), new FrameworkPropertyMetadata(typeof(ListBoxCategories)));
		}

		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			// Runs in the preview phase and raises the event before the base preview handling;
			// items whose content is not a string raise nothing.
			if (ContainerFromElement(this, e.OriginalSource as DependencyObject) is ListBoxItem container && container.Content is string str)
			{
				RaiseEvent(new NGCategoryEventArgs(CategoryClickedEvent, str));
			}

			base.OnPreviewMouseLeftButtonDown(e);
		}
	}

	public class NGCategoryEventArgs : RoutedEventArgs
	{
		public string Category { get; private set; }

		public NGCategoryEventArgs(RoutedEvent routedEvent, string category) : base(routedEvent)
		{
			Category = category;
		}
	}
}
