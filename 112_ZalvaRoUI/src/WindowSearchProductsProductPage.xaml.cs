/*
 * User control that shows a product page image while ProductPageUID is non-empty; double-clicking
 * it opens a page picker. ProductPageUID and Session are dependency properties. Any change to
 * ProductPageUID, whether from a binding or from the picker, runs UpdateUID to show or hide the
 * image.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ZalvaRo.UI;

namespace ZalvaRo.UI
{
	public partial class WindowSearchProductsProductPage : UserControl
	{
		public static readonly DependencyProperty ProductPageUIDProperty =
			DependencyProperty.Register(
				"ProductPageUID",
				typeof(string),
				typeof(WindowSearchProductsProductPage),
				new PropertyMetadata(
					"",
					(s, e) =>
					{
						((WindowSearchProductsProductPage)s).UpdateUID();
					}
				)
			);

		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register(
				"Session",
				typeof(NGSession),
				typeof(WindowSearchProductsProductPage),
				new PropertyMetadata()
			);

		public string ProductPageUID
		{
			get { return (string)GetValue(ProductPageUIDProperty); }
			set { SetValue(ProductPageUIDProperty, value); }
		}

		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// An empty UID hides the image with Hidden rather than Collapsed, so the image keeps its
		/// space in the layout.
		/// </summary>
		void UpdateUID()
		{
			if (ProductPageUID == "")
				pictureProductPage.Visibility = Visibility.Hidden;
			else
				pictureProductPage.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// The change callback does not run for the default value "", so the initial visibility is
		/// set here.
		/// </summary>
		public WindowSearchProductsProductPage()
		{
			this.InitializeComponent();
			UpdateUID();
		}

		private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount == 2)
			{
				// The page picker receives the session and the current UID. A null result keeps
				// the current page; any other value is assigned and updates the visibility through
				// the change callback.
				string result = WindowSelectPage.SelectPageOrNone(Session, ProductPageUID);
				if (result != null)
					ProductPageUID = result;
			}
		}
	}
}
