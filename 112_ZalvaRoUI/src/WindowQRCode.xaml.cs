/*
 * Shows a URL as a QR code in a modal dialog. The code is drawn once, when the window loads, at
 * the size of the image control, and OK closes the dialog with a true result once Accept passes.
 */
using QRCoder;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZalvaRo.UI;

/// <summary>
/// Interaction logic for WindowQRCode.xaml
/// </summary>
public partial class WindowQRCode : Window {
	private string url;

    public WindowQRCode(string url) {
		this.url = url;
		this.InitializeComponent();
	}

	public static bool Show(string url) {
		WindowQRCode window = new WindowQRCode(url);
		window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
		return (bool)window.ShowDialog();
	}

	public static bool Show(string url, Window owner) {
		WindowQRCode window = new WindowQRCode(url);
		window.Owner = owner;
		window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
		return (bool)window.ShowDialog();
	}

	public static bool Show(string url, Control owner) {
		return WindowQRCode.Show(url, NGUI.GetParentWindow(owner));
	}

    /// <summary>
    /// The dialog may close only when Validate passes, and the values are read back from the
    /// controls before it does.
    /// </summary>
    private bool Accept() {
		if (Validate()) {
			ReadFromControls();
			return true;
		}
		return false;
	}

	private void WriteToControls() {
		QRCodeGenerator qrGenerator = new QRCodeGenerator();
		// Error-correction level M lets a reader still decode the code when part of it is damaged,
		// at the cost of a denser pattern.
		QRCode qrCode = new QRCode(qrGenerator.CreateQrCode(url, QRCodeGenerator.ECCLevel.M));
		// The size comes from the image control's Width and Height, so both must be set in the
		// markup; black modules are drawn on white, and the last argument keeps a quiet zone
		// around the code.
		DrawingImage image = qrCode.GetGraphic(new Size(imageQRCode.Width, imageQRCode.Height), Brushes.Black, Brushes.White, true);
		imageQRCode.Source = image;
	}

	private void ReadFromControls() {
	}

	private bool Validate() {
		return true;
	}

	private void buttonCancel_Click(object sender, RoutedEventArgs e) {
	}

	private void buttonOK_Click(object sender, RoutedEventArgs e) {
		if (Accept()) {
			DialogResult = true;
		}
	}

	private void Window_Loaded(object sender, RoutedEventArgs e) {
		WriteToControls();
	}

	private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
		NGUI.ShowHelpForWindow(this, false);
	}
}
