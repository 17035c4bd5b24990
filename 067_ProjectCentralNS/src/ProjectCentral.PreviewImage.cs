/*
 * A templated control that holds a project in the Project dependency property and, on a left mouse
 * press, raises the bubbling CreatePreview routed event with itself as source so an ancestor can
 * react.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ProjectCentralNS
{
	public class PreviewImage : Control
	{
		public static readonly RoutedEvent CreatePreviewEvent = EventManager.RegisterRoutedEvent("CreatePreview", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PreviewImage));

		public event RoutedEventHandler CreatePreview
		{
			add { AddHandler(CreatePreviewEvent, value); }
			remove { RemoveHandler(CreatePreviewEvent, value); }
		}

		static PreviewImage()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PreviewImage), new FrameworkPropertyMetadata(typeof(PreviewImage)));
		}

		public static readonly DependencyProperty ProjectProperty = DependencyProperty.Register("Project", typeof(ZalvaRo.UI.Project.NGProject), typeof(PreviewImage), new UIPropertyMetadata(null));
		[System.ComponentModel.Category("Common Properties")]
		public ZalvaRo.UI.Project.NGProject Project
		{
			get { return (ZalvaRo.UI.Project.NGProject)GetValue(ProjectProperty); }
			set { SetValue(ProjectProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
		}

		/// <summary>
		/// The base handler is not called, so the press is handled only by raising CreatePreview
		/// for handlers on its route.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			RaiseEvent(new RoutedEventArgs(CreatePreviewEvent, this));
		}
	}
}
