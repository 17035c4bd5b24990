using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using ZalvaRo.UI;

namespace ProjectCentralNS
{
	/// <summary>
	/// Interaction logic for WindowBackup.xaml
	/// </summary>
	public partial class WindowBackup : Window
	{
    /// <summary>
    /// The project is edited in place: on OK its backup folder and mode are written back directly,
    /// and Cancel leaves it untouched.
    /// </summary>
    private ZalvaRo.UI.Project.NGProject project;

    #region Public functions

		public WindowBackup(ZalvaRo.UI.Project.NGProject project)
    {
      this.project = project;

			InitializeComponent();
		}

    /// <summary>
    /// Unique window creator that launches an new window as dialog (without owner)
    /// </summary>
    /// <returns>True if the action has performed</returns>
    static public bool Show(ZalvaRo.UI.Project.NGProject project)
    {
      WindowBackup window = new WindowBackup(project);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

      return window.ShowDialog() == true;
    }

    /// <summary>
    /// Public window creator that launches an new window as dialog
    /// </summary>
    /// <param name="owner">Window that opens this one</param>
    /// <returns>True if the action has performed</returns>
    static public bool Show(ZalvaRo.UI.Project.NGProject project, Window owner)
    {
      WindowBackup window = new WindowBackup(project);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      return window.ShowDialog() == true;
    }

    /// <summary>
    /// Public window creator that launches an new window as dialog
    /// </summary>
    /// <param name="owner">Control that opens this window</param>
    /// <returns>True if the action has performed</returns>
    static public bool Show(ZalvaRo.UI.Project.NGProject project, System.Windows.Controls.Control owner)
    {
      return Show(project, owner.GetParentWindow());
    }

		#endregion

		#region Private functions

		/// <summary>
		/// Performs the data validation to accept the current data
		/// </summary>
		/// <returns>True if accepted correctly</returns>
		private bool Accept()
		{
      if (Validate())
      {
        ReadFromControls();

        return true;
      }

      return false;
		}

		/// <summary>
		/// Writes data into controls
		/// </summary>
		private void WriteToControls()
		{
      // Initial folder

      pathSelector.SelectedPath = project.BackupFolder;

      checkBoxDifferential.IsChecked = project.DifferentialBackup;
    }

    /// <summary>
    /// Reads data from controls
    /// </summary>
    private void ReadFromControls()
		{
      // Written only after Validate passes, so a cancelled dialog never changes the project.
      project.BackupFolder = pathSelector.SelectedPath;

      // IsChecked is a nullable bool; an indeterminate state counts as false.
      project.DifferentialBackup = checkBoxDifferential.IsChecked == true;
		}

    /// <summary>
    /// Validates the entered/edited data
    /// </summary>
    /// <returns>True if data is valid</returns>
    private bool Validate()
    {
      // Default is Valid

      return true;
    }

    #endregion

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept())
			{
				DialogResult = true;
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

    private void pathSelector_SelectingPath(object sender, RoutedEventArgs e)
    {
      PathSelector selector = sender as PathSelector;

      if (selector != null)
      {
        // Only an empty path gets the default; a path the user already chose is left as it is.
        if (selector.SelectedPath == "")
        {
          // Default folder is a named subfolder, taken from a resource, under the user's Documents
          // folder.
          string backupFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), (string)FindResource("backupFolder"));
          DirectoryInfo backupPath = new DirectoryInfo(backupFolder);

          // Create if not exists

          if (!backupPath.Exists)
          {
            // The folder is created before it is offered so the selector can open on a path that
            // exists.
            backupPath.Create();
          }

          selector.SelectedPath = backupPath.FullName;
        }
      }
    }

    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.ShowHelpForWindow(App.HelpFile, this);
    }
  }
}
