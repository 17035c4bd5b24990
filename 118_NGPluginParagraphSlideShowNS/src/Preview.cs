/*
 * A WPF user control that shows a small mock-up of the slide show layout for the navigation style
 * named by the string PreviewData. Each change of PreviewData runs Update, which shows or hides
 * the bullet, side, prev and next parts. Update also moves partImage between grid rows.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphSlideShowNS
{
	/// <summary>
	/// Interaction logic for Preview.xaml
	/// </summary>
	public partial class Preview : UserControl
	{
		public Preview()
		{
			InitializeComponent();
			// The preview opens in the bullet layout while PreviewData stays at its "" default, so
			// a later setting of "" does not fire the callback and the bullet layout remains.
			Update("", "Bullet");
		}

		#region PreviewDataDependencyProperty
		[System.ComponentModel.Category("Common Properties")]
		public string PreviewData
		{
			get { return (string)GetValue(PreviewDataProperty); }
			set { SetValue(PreviewDataProperty, value); }
		}

		public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview), new UIPropertyMetadata("", new PropertyChangedCallback((s, e) =>
		{
			Preview control = (Preview)s;
			control.Update((string)e.OldValue, (string)e.NewValue);
			return;
		})));
		#endregion  PreviewDataDependencyProperty

		private void Update(string oldValue, string newValue)
		{
			// Matching is exact and case-sensitive, so "bullet" or any unknown name falls to
			// default and hides every part.
			switch (newValue)
			{
				case "Bullet":
					partBullet.Visibility = Visibility.Visible;
					partSide.Visibility = Visibility.Hidden;
					partNext.Visibility = Visibility.Hidden;
					partPrev.Visibility = Visibility.Hidden;
					// In the bullet layout the image spans rows 0 to 2 and fills the grid; the
					// other layouts keep it in row 1.
					Grid.SetRow(partImage, 0);
					Grid.SetRowSpan(partImage, 3);
					break;
				case "Caption":
				// Caption and Thumbnail share one layout that shows only the side part.
				case "Thumbnail":
					partBullet.Visibility = Visibility.Hidden;
					partSide.Visibility = Visibility.Visible;
					partNext.Visibility = Visibility.Hidden;
					partPrev.Visibility = Visibility.Hidden;
					Grid.SetRow(partImage, 1);
					Grid.SetRowSpan(partImage, 1);
					break;
				case "PrevNext":
					partBullet.Visibility = Visibility.Hidden;
					partSide.Visibility = Visibility.Hidden;
					partNext.Visibility = Visibility.Visible;
					partPrev.Visibility = Visibility.Visible;
					Grid.SetRow(partImage, 1);
					Grid.SetRowSpan(partImage, 1);
					break;
				default:
					partBullet.Visibility = Visibility.Hidden;
					partSide.Visibility = Visibility.Hidden;
					partNext.Visibility = Visibility.Hidden;
					partPrev.Visibility = Visibility.Hidden;
					Grid.SetRow(partImage, 1);
					Grid.SetRowSpan(partImage, 1);
					break;
			}
		}
	}
}
