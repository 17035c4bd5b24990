/*
 * A control that lets the user pick a project folder and stores the path in the SelectedFolder
 * dependency property. Clicking the template's main border runs the Open command, and
 * OpenCommandExecuted handles it. That handler opens a WinForms folder dialog owned by the hosting
 * WPF window, starting from the current selection or a default folder. A chosen path is kept only
 * when IsProjectFolder finds main.mdb in it; otherwise a localized warning is shown and the old
 * value stays.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Windows.Interop;

namespace LegacyImporter
{
	/// <summary>
	/// Control for selecting a project folder
	/// </summary>
	public class FolderSelector : Control
	{
		private Border borderMain;

		public static readonly DependencyProperty SelectedFolderProperty;

		static FolderSelector()
		{
			// The empty-string default means nothing is selected yet; OpenCommandExecuted relies
			// on this to fall back to DefaultFolder.
			SelectedFolderProperty = DependencyProperty.Register("SelectedFolder", typeof(string), typeof(FolderSelector), new UIPropertyMetadata(""));

			DefaultStyleKeyProperty.OverrideMetadata(typeof(FolderSelector), new FrameworkPropertyMetadata(typeof(FolderSelector)));
		}

		public FolderSelector()
		{
			this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, OpenCommandExecuted));
		}

		public void OpenCommandExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			string folder = SelectedFolder;
			if (folder == "") folder = DefaultFolder;

			// The control must be displayed in a window, because the dialog owner is built from
			// the hosting HwndSource's native handle.
			OldWindow oldWindow = new OldWindow(((PresentationSource.FromVisual(this) as HwndSource).Handle));
			System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog
			{
				SelectedPath = folder,
				Description = LanguageResources.Instance["selectFolder"] as string,
			};

			if (dlg.ShowDialog(oldWindow) == System.Windows.Forms.DialogResult.OK)
			{
				// An OK click alone does not change the selection; the folder must also pass
				// IsProjectFolder.
				if (IsProjectFolder(dlg.SelectedPath)) SelectedFolder = dlg.SelectedPath;
				else MessageBox.Show(string.Format((string)LanguageResources.Instance["noValidProject"], dlg.SelectedPath), (string)LanguageResources.Instance["noValidProjectTitle"], MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		private string FolderLegacyProjects
		{
			get
			{
				return System.IO.Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.Personal),
					(string)LanguageResources.Instance["folderLegacyProjects"]);
			}
		}

		private string FolderProjects
		{
			get
			{
				return System.IO.Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.Personal),
					(string)LanguageResources.Instance["folderProjects"]);
			}
		}

		private string DefaultFolder
		{
			get
			{
				// Falls back in order: the localized projects folder under Documents, then the
				// localized legacy folder, then Documents itself.
				if (System.IO.Directory.Exists(FolderProjects)) return FolderProjects;
				if (System.IO.Directory.Exists(FolderLegacyProjects)) return FolderLegacyProjects;

				return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}
		}

		/// <summary>
		/// Gets/sets the selected folder. This is a dependency property.
		/// </summary>
		public string SelectedFolder
		{
			get
			{
				return (string)GetValue(SelectedFolderProperty);
			}
			set
			{
				SetValue(SelectedFolderProperty, value);
			}
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The template must provide a Border named PART_BorderMain, or subscribing to its
			// click fails.
			borderMain = (Border)GetTemplateChild("PART_BorderMain");
			borderMain.MouseLeftButtonDown += borderMain_MouseLeftButtonDown;
		}

		private void borderMain_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Routes the click through the command so it reaches the CommandBinding registered in
			// the constructor.
			ApplicationCommands.Open.Execute(null, this);
		}

		/// <summary>
		/// Checks, if the folder contains a project.
		/// </summary>
		/// <param name="folder">Path of the folder.</param>
		/// <returns>Indicates, if the folder contains a project or not.</returns>
		public static bool IsProjectFolder(string folder)
		{
			// A folder counts as a project only if a file named main.mdb sits directly inside it.
			return File.Exists(Path.Combine(folder, "main.mdb"));
		}
	}
}
