/*
 * A button restyled by a style keyed to its own type, adding an Image dependency property that
 * defaults to null; clicking keeps the standard Button behaviour.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace ProjectCentralNS
{
	public class WarningBar : Button
	{
		static WarningBar()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(WarningBar), new FrameworkPropertyMetadata(typeof(WarningBar)));
		}

		public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(ImageSource), typeof(WarningBar), new UIPropertyMetadata(null));
		[System.ComponentModel.Category("Common Properties")]
		public ImageSource Image
		{
			get { return (ImageSource)GetValue(ImageProperty); }
			set { SetValue(ImageProperty, value); }
		}
	}
}
