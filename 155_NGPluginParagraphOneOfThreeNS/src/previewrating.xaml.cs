/*
 * Shows a rating as a set of star-filled squares: setting Number clears stackPanel and adds one 16
 * by 16 Border per point, painted with the Star brush resource.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace NGPluginParagraphOneOfThreeNS
{
	public partial class PreviewRating : UserControl
	{

		/// <summary>
		/// The change callback rebuilds the stars. It does not fire for the default of 5, which is
		/// why the constructor draws five stars itself.
		/// </summary>
		public static readonly DependencyProperty NumberProperty = DependencyProperty.Register("Number", typeof(int), typeof(PreviewRating), new UIPropertyMetadata(5, (s,  e) => { (s as PreviewRating).UpdateRating((int)e.NewValue); }) );
		public int Number
		{
			get
			{
				return (int)this.GetValue(PreviewRating.NumberProperty);
			}
			set
			{
				this.SetValue(PreviewRating.NumberProperty, value);
			}
		}


		private void UpdateRating( int number)
		{
			this.stackPanel.Children.Clear();

			// Zero or a negative number leaves the panel empty; each star takes 22 units, counting
			// its 3-unit margin on both sides.
			for ( int n = 0; n < number; n++ )
			{
				Border border = new Border() { Width = 16, Height = 16, Margin = new Thickness(3), Background = (Brush)this.Resources["Star"] };

				this.stackPanel.Children.Add(border);
			}
		}


		public PreviewRating()
		{
			InitializeComponent();

			UpdateRating(5);
		}
	}
}
