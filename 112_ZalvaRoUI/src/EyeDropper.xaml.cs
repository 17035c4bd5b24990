/*
 * A colour picker. Pressing the mouse captures it and swaps in the eyedropper cursor. While the
 * mouse is captured, each move copies the one screen pixel under the pointer into a 1x1 bitmap and
 * paints borderMain with that colour. Releasing the mouse restores the cursor and raises
 * ColorPicked with the colour last shown. The bitmap and its Graphics are created once, reused for
 * every sample, and disposed in the finalizer.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZalvaRo.UI
{
	public partial class EyeDropper : UserControl
	{
		#region Delegates

		public delegate void ColorPickedDelegate(object sender, Color color);

		#endregion
		#region Constructor

		public EyeDropper()
		{
			bitmap = new System.Drawing.Bitmap(1, 1);
			graphics = System.Drawing.Graphics.FromImage(bitmap);

			InitializeComponent();
		}

		~EyeDropper()
		{
			graphics.Dispose();
			bitmap.Dispose();
		}

		#endregion
		#region Events

		public event ColorPickedDelegate ColorPicked;

		#endregion
		#region Fields

		private System.Drawing.Bitmap    bitmap;
		private System.Drawing.Graphics graphics;

		#endregion
		#region Methods

		private void OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			Mouse.Capture(this);
			Mouse.OverrideCursor = new Cursor(Application.GetResourceStream(new Uri("pack://application:,,,/ZalvaRoConnectorUI;component/src/Images/Cursors/Eyedropper.cur", UriKind.Absolute)).Stream, true);
			// The eyedropper image is hidden while picking and shown again on release.
			imageEyedropper.Visibility = Visibility.Hidden;
		}

		private void OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			Mouse.OverrideCursor = null;
			ReleaseMouseCapture();
			imageEyedropper.Visibility = Visibility.Visible;

			// The reported colour is read back from the border, so it is the last sample taken.
			// The background must be a SolidColorBrush for this cast to succeed.
			if (ColorPicked != null) ColorPicked(this, ((SolidColorBrush)borderMain.Background).Color);
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			// Moves without capture, such as plain hovering, take no sample.
			if (Mouse.Captured == this)
			{
				System.Drawing.Point position = System.Windows.Forms.Control.MousePosition;

				// Copies one pixel at the screen position of the pointer into pixel (0,0) of the
				// reused bitmap.
				graphics.CopyFromScreen(new System.Drawing.Point(position.X, position.Y), new System.Drawing.Point(0, 0), new System.Drawing.Size(1, 1));

				System.Drawing.Color background = bitmap.GetPixel(0, 0);

				// Only R, G and B are carried over, so the shown colour is always opaque.
				borderMain.Background = new SolidColorBrush(Color.FromRgb(background.R, background.G, background.B));
			}
		}

		#endregion
	}
}
