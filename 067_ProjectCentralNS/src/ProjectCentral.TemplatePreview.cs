/*
 * A templated control exposing one ProjectTemplate dependency property, defaulting to null, for
 * its style to show; it takes its default look from a style keyed to its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProjectCentralNS
{
	public class TemplatePreview : Control
	{
		static TemplatePreview()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TemplatePreview), new FrameworkPropertyMetadata(typeof(TemplatePreview)));
		}

		public static readonly DependencyProperty ProjectTemplateProperty = DependencyProperty.Register("ProjectTemplate", typeof(ZalvaRo.UI.Project.NGProjectTemplate), typeof(TemplatePreview), new UIPropertyMetadata(null));
		public ZalvaRo.UI.Project.NGProjectTemplate ProjectTemplate
		{
			get { return (ZalvaRo.UI.Project.NGProjectTemplate)GetValue(ProjectTemplateProperty); }
			set { SetValue(ProjectTemplateProperty, value); }
		}
	}
}
