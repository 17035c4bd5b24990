/*
 * Modal dialog that applies a layout style change, given by a style, substyle, style type and
 * palette id, through an NGLayoutStyleImporter. OK queues the import. While the import runs, the
 * Running property shows the progress bar and stage text, disables the accept panel, sets the wait
 * cursor and blocks closing. Success closes the dialog with true; on error the exception is
 * reported and the window becomes usable again.
 */
using System;
using System.Windows;

namespace ZalvaRo.UI
{
	public partial class WindowLayoutChanged : Window
	{
		NGSession session;
		string layoutStyleId;
		string layoutSubstyleId;
		string layoutStyleType;
		string paletteId;
		NGLayoutStyleImporter layoutStyleImporter;
		/// <summary>
		/// Change this only through Running, so that the progress display and the enabled state of
		/// the buttons stay in step with it.
		/// </summary>
		bool running = false;
		
		bool Running
		{
			get
			{
				return running;
			}
			set
			{
				running = value;

				progressBar.Visibility = running ? Visibility.Visible : Visibility.Hidden;
				textBlockProgress.Visibility = running ? Visibility.Visible : Visibility.Hidden;
				stackPanelAccept.IsEnabled = !running;
				Cursor = running ? System.Windows.Input.Cursors.Wait : null;
			}
		}

		public WindowLayoutChanged(NGSession session, string layoutStyleId, string layoutSubstyleId, string layoutStyleType, string paletteId)
		{
			this.session = session;
			this.layoutStyleId = layoutStyleId;
			this.layoutSubstyleId = layoutSubstyleId;
			this.layoutStyleType = layoutStyleType;
			this.paletteId = paletteId;

			layoutStyleImporter = new NGLayoutStyleImporter(session);
			layoutStyleImporter.ProgressChanged += new NGLayoutStyleImporter.ProgressChangedDelegate(layoutStyleImporter_ProgressChanged);

			InitializeComponent();
		}

		void layoutStyleImporter_ProgressChanged(int current, NGLayoutStyleImporter.ImportStages importStage)
		{
			progressBar.Value = current;
			// The stage text comes from a resource keyed by the enum member's name; FindResource
			// throws when no such resource exists.
			textBlockProgress.Text = (string)FindResource(importStage.ToString());
		}

		public static bool Show(NGSession session, string layoutStyleId, string layoutSubstyleId, string layoutStyleType, string paletteId)
		{
			WindowLayoutChanged window = new WindowLayoutChanged(session, layoutStyleId, layoutSubstyleId, layoutStyleType, paletteId)
			{
				WindowStartupLocation = WindowStartupLocation.CenterScreen
			};

			return window.ShowDialog() == true;
		}

		public static bool Show(NGSession session, string layoutStyleId, string layoutSubstyleId, string layoutStyleType, string paletteId, Window owner)
		{
			WindowLayoutChanged window = new WindowLayoutChanged(session, layoutStyleId, layoutSubstyleId, layoutStyleType, paletteId)
			{
				Owner = owner,
				WindowStartupLocation = WindowStartupLocation.CenterOwner
			};

			return window.ShowDialog() == true;
		}

		public static bool Show(NGSession session, string layoutStyleId, string layoutSubstyleId, string layoutStyleType, string paletteId, System.Windows.Controls.Control owner)
		{
			return Show(session, layoutStyleId, layoutSubstyleId, layoutStyleType, paletteId, NGUI.GetParentWindow(owner));
		}

		private void Accept()
		{
			Running = true;

			// The importer takes the palette id before the style type, unlike the constructor's
			// parameter order.
			layoutStyleImporter.QueueImportLayoutStyle(layoutStyleId, layoutSubstyleId, paletteId, layoutStyleType, HandleSuccess, HandleError);
		}

		private void HandleSuccess()
		{
			Running = false;

			DialogResult = true;
		}

		private void HandleError(Exception ex)
		{
			// The error is reported with this window as owner, and the dialog stays open for
			// another try.
			NGUI.HandleException(ex, this);

			Running = false;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			Accept();
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Reads the field directly; any attempt to close, including the title bar button, is
			// cancelled while the import runs.
			if (running)
			{
				e.Cancel = true;
			}
		}
	}
}
