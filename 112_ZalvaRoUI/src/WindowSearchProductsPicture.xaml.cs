/*
 * User control that shows a product picture image while PictureUID is non-empty; double-clicking
 * it opens a picture picker. PictureUID and Session are dependency properties. Any change to
 * PictureUID, whether from a binding or from the picker, runs UpdateUID to set the image's
 * visibility.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ZalvaRo.UI;

namespace ZalvaRo.UI
{
	public partial class WindowSearchProductsPicture : UserControl
	{
		public static readonly DependencyProperty PictureUIDProperty =
			DependencyProperty.Register(
				"PictureUID",
				typeof(string),
				typeof(WindowSearchProductsPicture),
				new PropertyMetadata(
					"",
					(s, e) => 
					{
						((WindowSearchProductsPicture)s).UpdateUID();
					}
				)
			);

		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register(
				"Session",
				typeof(NGSession),
				typeof(WindowSearchProductsPicture),
				new PropertyMetadata()
			);

		public string PictureUID
		{
			get { return (string)GetValue(PictureUIDProperty); }
			set { SetValue(PictureUIDProperty, value); }
		}

		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// An empty UID hides the image with Hidden, so the image still keeps its space in the
		/// layout.
		/// </summary>
		void UpdateUID()
		{
			if (PictureUID == "")
				picturePicture.Visibility = Visibility.Hidden;
			else
				picturePicture.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// The change callback does not run for the default value "", so the initial visibility is
		/// set here.
		/// </summary>
		public WindowSearchProductsPicture()
		{
			this.InitializeComponent();
			UpdateUID();
		}

		private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount == 2)
			{
				// The picker receives the session and the current UID. A null result leaves the
				// UID as it was; any other value is assigned and updates the visibility through
				// the change callback.
				string result = WindowSelectPicture.SelectPictureUIDOrNone(Session, PictureUID);
				if (result != null)
					PictureUID = result;
			}
		}
	}
}
