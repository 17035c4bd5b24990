using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace LegacyImporter
{
	/// <summary>
	/// The importer's wizard, opened by App.StartupUri. ProjectCentral starts the program with the
	/// project's URL as first argument; the user signs in to it, picks the folder of a legacy project
	/// and the project is imported into the signed-in project.
	/// </summary>
	public partial class MainWindow : Window
	{
		NGSession session;
		CancellationTokenSource cancellation;
		bool importing = false;

		public ObservableCollection<Step> Steps { get; private set; }
		public ObservableCollection<string> Messages { get; private set; }

		public MainWindow()
		{
			Steps = new ObservableCollection<Step>()
			{
				new Step() { Caption = "Select project" },
				new Step() { Caption = "Import" }
			};
			Messages = new ObservableCollection<string>();

			InitializeComponent();

			DataContext = this;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// args[0] is the program path, args[1] the project URL given by ProjectCentral.
			string[] args = Environment.GetCommandLineArgs();
			session = WindowLogin.StartSession(args.Length >= 2 ? args[1] : "");

			if (session == null)
				Close();
		}

		private void buttonNext_Click(object sender, RoutedEventArgs e)
		{
			// FolderSelector only takes folders that hold main.mdb.
			if (folderSelector.SelectedFolder == "")
				return;

			// The import writes into the signed-in project, so the user confirms that first.
			if (!WindowWarningOverwrite.ShowWarning(session.ServerURL, this))
				return;

			Steps[0].Finished = true;
			stepsControl.SelectedIndex = 1;
			buttonNext.IsEnabled = false;

			Import(folderSelector.SelectedFolder);
		}

		/// <summary>
		/// Reads the legacy project and imports it on a worker thread; the importer's notices are
		/// listed as they come. Cancel stops it between two import steps.
		/// </summary>
		private async void Import(string folder)
		{
			importing = true;
			cancellation = new CancellationTokenSource();

			LegacyProjectImporter importer = new LegacyProjectImporter(session);
			importer.Message += message => AddMessage(message);
			importer.ObjectImportFailed += exception => AddMessage(exception.Message);
			importer.ObsoletePlugin += (objectUid, pluginUid) => AddMessage(string.Format("{0}: the plug-in \"{1}\" is not available; the paragraph is not imported.", objectUid, pluginUid));

			try
			{
				await Task.Run(() =>
				{
					LegacyProjectController controller = new LegacyProjectController() { Folder = folder };
					controller.Load();
					importer.ImportProject(controller.Project, cancellation.Token);
				});

				if (cancellation.IsCancellationRequested)
					AddMessage("The import was cancelled.");
				else
				{
					Steps[1].Finished = true;
					AddMessage("The import is complete.");
				}
			}
			catch (Exception exception)
			{
				AddMessage(exception.Message);
			}

			importing = false;
			progressBar.IsIndeterminate = false;
			buttonCancel.Content = "Close";
		}

		/// <summary>
		/// The importer raises its events on the worker thread.
		/// </summary>
		private void AddMessage(string message)
		{
			Dispatcher.BeginInvoke((Action)(() => Messages.Add(message)));
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			if (importing)
				cancellation.Cancel();
			else
				Close();
		}

		private void buttonAbout_Click(object sender, RoutedEventArgs e)
		{
			WindowAbout.ShowAbout(this);
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// A running import is asked to stop and the window stays open until it has.
			if (importing)
			{
				cancellation.Cancel();
				e.Cancel = true;
				return;
			}

			if (session != null)
				NGSessionController.Logout(session);
		}
	}
}
