/*
 * Defines four intro layouts and a preview control that shows one of them by moving a picture
 * border and a text border across grid columns 0 to 2. Setting IntroPosition runs the change
 * callback, which places both borders again.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphBlogHeadNS
{ 
	public enum IntroPositions
	{
		MarginLeft,
		MarginRight,
		MarginLeftAndRight,
		NoMargin
	}


	/// <summary>
	/// Interaction logic for PreviewIntroPosition.xaml
	/// </summary>
	public partial class PreviewIntroPosition : UserControl
	{
		public IntroPositions IntroPosition
		{
			get
			{
				return (IntroPositions)GetValue(PicturePositionProperty);
			}
			set
			{
				SetValue(PicturePositionProperty, value);
			}
		}

		/// <summary>
		/// The callback fires only when the value actually changes, so Update does not run for the
		/// MarginLeft default.
		/// </summary>
		public static readonly DependencyProperty PicturePositionProperty =
			DependencyProperty.Register("IntroPosition", typeof(IntroPositions), typeof(PreviewIntroPosition),
				new UIPropertyMetadata(IntroPositions.MarginLeft, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { (s as PreviewIntroPosition).Update((IntroPositions)e.NewValue); }));


		/// <summary>
		/// For example, MarginRight puts the picture in column 2 across two rows and the text in
		/// columns 0 and 1. NoMargin keeps the picture in one row of column 0 and stretches the
		/// text over all three columns.
		/// </summary>
		private void Update(IntroPositions introPosition)
		{
			switch (introPosition)
			{
				case IntroPositions.MarginLeft:
					Grid.SetRowSpan(borderPicture, 2);
					Grid.SetColumn(borderPicture, 0);
					Grid.SetColumn(borderText, 1);
					Grid.SetColumnSpan(borderText, 2);
					break;
				case IntroPositions.MarginRight:
					Grid.SetRowSpan(borderPicture, 2);
					Grid.SetColumn(borderPicture, 2);
					Grid.SetColumn(borderText, 0);
					Grid.SetColumnSpan(borderText, 2);
					break;
				// Same placement as MarginLeft, except that the text spans only column 1, which
				// leaves column 2 empty.
				case IntroPositions.MarginLeftAndRight:
					Grid.SetRowSpan(borderPicture, 2);
					Grid.SetColumn(borderPicture, 0);
					Grid.SetColumn(borderText, 1);
					Grid.SetColumnSpan(borderText, 1);
					break;
				case IntroPositions.NoMargin:
					Grid.SetRowSpan(borderPicture, 1);
					Grid.SetColumn(borderPicture, 0);
					Grid.SetColumn(borderText, 0);
					Grid.SetColumnSpan(borderText, 3);
					break;
			}
		}

		public PreviewIntroPosition()
		{
			this.InitializeComponent();
			
		}

	}
}
