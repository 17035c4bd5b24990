/*
 * Runs a queued optimization of the session's data in a modal dialog and reports the outcome as
 * the dialog result. On load it queues the job with callbacks for success, progress, error and
 * cancellation, and each callback that ends the job clears the busy flag and sets DialogResult,
 * which closes the window. While the job is busy, an attempt to close the window is refused and
 * turned into a cancel request. The next progress callback passes that request back to the
 * optimizer through its ref flag. Progress text, the progress bar and an optional taskbar
 * indicator follow the scan's two phases.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shell;

namespace ZalvaRo.UI;

/// <summary>
/// Interaction logic for WindowOptimize.xaml
/// </summary>
public partial class WindowOptimize : Window {
	public WindowOptimize(NGSession session) {
		Session = session;
		InitializeComponent();
	}

	/// <summary>Gets/sets whether to shutdown the PC when the optimization is done</summary>
	public static bool ShutdownWhenFinishedOptimize = false;	// static so it stays remembered while app is in memory

	[Category("Common Properties")]
	public NGSession Session {
		get { return (NGSession)GetValue(SessionProperty); }
		set { SetValue(SessionProperty, value); }
	}

	public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowOptimize), new UIPropertyMetadata(null));

	public static bool Show(NGSession session) {
		WindowOptimize window = new WindowOptimize(session);
		window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
		return (window.ShowDialog() == true);
	}

	public static bool Show(NGSession session, Window owner, TaskbarItemInfo taskBarItemInfo) {
		WindowOptimize window = new WindowOptimize(session);
		window.Owner = owner;
		// Optional: the overload that takes a Control passes null, and every taskbar update checks
		// for it first.
		window.taskbarItemInfo = taskBarItemInfo;
		window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
		return (window.ShowDialog() == true);
	}

	public static bool Show(NGSession session, Control owner) {
		return WindowOptimize.Show(session, NGUI.GetParentWindow(owner), null);
	}

	/// <summary>
	/// Set by requestCancel; the optimizer only sees it when the next progress callback copies it
	/// into its cancel flag.
	/// </summary>
	private bool cancelled = false;
	private bool busy = false;
	private TaskbarItemInfo taskbarItemInfo = null;

	private void HandleCancelled() {
		busy = false;
		DialogResult = false;
	}

	private void HandleError(Exception exception) {
		busy = false;
		NGUI.HandleException(exception);
		DialogResult = false;
	}

	/// <summary>
	/// While folders are scanned the total is still unknown, so the bar is indeterminate and the
	/// text counts folders and items, e.g. 3 folders and 1 item formats folderMore with 3, then
	/// appends itemOne. While items are scanned the percent is ItemsScanned over ItemsFound rounded
	/// to a whole number, e.g. 37 of 120 gives 30.83, shown as 31.
	/// </summary>
	private void HandleProgress(int progress, object additionalInfo, ref bool cancel) {
		NGOptimizer.NGOPtimizerProgress progressInfo = (NGOptimizer.NGOPtimizerProgress)additionalInfo;

		if (progressInfo.Phase == NGOptimizer.NGOPtimizerProgress.NGOPtimizerProgressPhases.ScanFolders) {
			StringBuilder sb = new StringBuilder();
			if (progressInfo.FoldersFound == 1) {
				sb.Append((string)Resources["folderOne"]);
			} else {
				sb.AppendFormat((string)Resources["folderMore"], progressInfo.FoldersFound);
			}
			if (progressInfo.ItemsFound > 0) {
				sb.Append(" ");
				if (progressInfo.ItemsFound == 1) {
					sb.Append((string)Resources["itemOne"]);
				} else {
					sb.AppendFormat((string)Resources["itemMore"], progressInfo.ItemsFound);
				}
			}
			textBlockTotal.Text = sb.ToString();
			progressBar.Maximum = progressInfo.ItemsFound;
			progressBar.IsIndeterminate = true;
			if (taskbarItemInfo != null) {
				taskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Indeterminate;
			}
		}

		if (progressInfo.Phase == NGOptimizer.NGOPtimizerProgress.NGOPtimizerProgressPhases.ScanItems) {
			textBlockTotal.Text = string.Format((string)Resources["progress"], progressInfo.ItemsScanned, progressInfo.ItemsFound);
			// Keeps the percent text from being computed for a zero item count.
			if (progressInfo.ItemsFound > 0) {
				textBlockPercent.Text = string.Format((string)Resources["percent"], Math.Round(100.0 * progressInfo.ItemsScanned / progressInfo.ItemsFound, 0));
			}
			progressBar.IsIndeterminate = false;
			progressBar.Value = progressInfo.ItemsScanned;
			if (taskbarItemInfo != null) {
				taskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Normal;
				taskbarItemInfo.ProgressValue = (double) progressInfo.ItemsScanned / progressInfo.ItemsFound;
			}
		}

		if (cancelled) {
			cancel = true;
		}
	}

	private void HandleSuccess(int result) {
		SystemSounds.Asterisk.Play();
		busy = false;
		DialogResult = true;
	}

	private void requestCancel() {
		cancelled = true;
		// Disabling the button stops the user from issuing the request twice.
		buttonCancel.IsEnabled = false;
	}

	private void Window_Loaded(object sender, RoutedEventArgs e) {
		busy = true;
		Session.Optimizer.QueueOptimize(true, Session.IsShop, HandleSuccess, HandleProgress, HandleError, HandleCancelled);
		checkBoxShutdownWhenFinishedOptimize.IsChecked = ShutdownWhenFinishedOptimize;
	}

	private void Window_Closing(object sender, CancelEventArgs e) {
		// The close is refused while the job runs; one of the ending callbacks later clears busy
		// and sets DialogResult, and that closes the window.
		if (busy) {
			e.Cancel = true;
			requestCancel();
		}
	}

	private void Window_Closed(object sender, EventArgs e) {
		ShutdownWhenFinishedOptimize = checkBoxShutdownWhenFinishedOptimize.IsChecked.Value;
		if (taskbarItemInfo != null) {
			taskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.None;
		}
	}
}
