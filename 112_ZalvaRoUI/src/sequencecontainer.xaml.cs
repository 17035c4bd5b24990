/*
 * A content control that centres its content and adds a ContainerStyle property with a Default
 * value. The static constructor registers that property and sets the default style key to the
 * control's own type, so a theme style keyed by SequenceItemContainer is applied.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public class SequenceItemContainer : ContentControl
	{
		public static readonly DependencyProperty ContainerStyleProperty;

		static SequenceItemContainer()
		{
			ContainerStyleProperty = DependencyProperty.Register(
				"ContainerStyle",
				typeof(SequenceItemContainerStyles),
				typeof(SequenceItemContainer),
				new UIPropertyMetadata(SequenceItemContainerStyles.Default));

			// Without this override the control would take the plain ContentControl style.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(SequenceItemContainer), new FrameworkPropertyMetadata(typeof(SequenceItemContainer)));
		}

		public SequenceItemContainer()
		{
			HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
			VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
		}

		[System.ComponentModel.Category("Common Properties")]
		public SequenceItemContainerStyles ContainerStyle
		{
			get { return (SequenceItemContainerStyles)GetValue(ContainerStyleProperty); }
			set { SetValue(ContainerStyleProperty, value); }
		}
	}
}
