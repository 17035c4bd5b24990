/*
 * Shows a modal notice that plays the system exclamation sound on load and closes with a true
 * result when OK is clicked. The ShowWindow overloads differ only in placement: centred on the
 * screen, on a given owner window, or on the window that contains a given control.
 */
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI;

/// <summary>
/// Interaction logic for WindowNotFound.xaml
/// </summary>
public partial class WindowNotFound : Window {
    public WindowNotFound() {
		this.InitializeComponent();
	}

	public static void ShowWindow() {
		WindowNotFound window = new WindowNotFound();
		window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
		window.ShowDialog();
	}

	public static void ShowWindow(Window owner) {
		WindowNotFound window = new WindowNotFound();
		window.Owner = owner;
		window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
		window.ShowDialog();
	}

	public static void ShowWindow(Control owner) {
		// Looks up the window that contains the control and reuses the owner overload.
		WindowNotFound.ShowWindow(NGUI.GetParentWindow(owner));
	}

	private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
		NGUI.ShowHelpForWindow(this, false);
	}

	private void Window_Loaded(object sender, RoutedEventArgs e) {
		SystemSounds.Exclamation.Play();
	}

	private void buttonOK_Click(object sender, RoutedEventArgs e) {
		DialogResult = true;
	}
}
