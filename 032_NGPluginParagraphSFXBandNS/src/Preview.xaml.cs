/*
 * Preview control that shows a left arrow, a right arrow or neither, chosen by the PreviewData
 * dependency property; each change of that property calls Update to set the visibility of the two
 * arrows.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphSFXBandNS
{
	/// <summary>
	/// Interaktionslogik für Preview.xaml
	/// </summary>
	public partial class Preview : UserControl
	{
		public Preview()
		{
			InitializeComponent();
		}

		#region Dependency Property PreviewData

		public string PreviewData
		{
			get { return (String)GetValue(PreviewDataProperty); }
			set { SetValue(PreviewDataProperty, value); }
		}

		// The DependencyProperty
		public static readonly DependencyProperty PreviewDataProperty =
			DependencyProperty.Register(
				"PreviewData",
				typeof(String),
				typeof(Preview),
				new UIPropertyMetadata(
					"l",
					new PropertyChangedCallback((s, e) => ((Preview)s).Update((String)e.OldValue, (String)e.NewValue))));


		private void Update(String oldValue, String newValue)
		{
			// Only the exact strings "r" and "l" show an arrow; null, empty or any other text
			// hides both.
			if (newValue == "r")
			{
				this.arrowLeft.Visibility = Visibility.Hidden;
				this.arrowRight.Visibility = Visibility.Visible;
			}
			else if (newValue == "l")
			{
				this.arrowLeft.Visibility = Visibility.Visible;
				this.arrowRight.Visibility = Visibility.Hidden;
			}
			else
			{
				this.arrowLeft.Visibility = Visibility.Hidden;
				this.arrowRight.Visibility = Visibility.Hidden;
			}
		} 
		#endregion Dependency Property PreviewData
	}
}
