using System;
using System.Windows;
using ZalvaRo.UI;
using ZalvaRo.UI.Project;

namespace ProjectCentralNS
{
	/// <summary>
	/// Interaction logic for WindowAskForSystem.xaml
	/// </summary>
	public partial class WindowAskForSystem : Window
	{
    private NGProject project;

		#region Public functions

		public WindowAskForSystem(NGProject project)
    {
      this.project = project;

			InitializeComponent();
		}

    /// <summary>
    /// Unique window creator that launches an new window as dialog
    /// </summary>
    /// <returns>True if the action has performed</returns>
    static public bool Show(NGProject project)
    {
      // When the project does not require the system password, the dialog is skipped and the call
      // counts as confirmed.
      if (!project.AskForSystem)
      {
        return true;
      }

      WindowAskForSystem window = new WindowAskForSystem(project);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

      return window.ShowDialog() == true;
    }

    /// <summary>
    /// Unique window creator that launches an new window as dialog
    /// </summary>
    /// <returns>True if the action has performed</returns>
    static public bool Show(NGProject project, Window owner)
    {
      if (!project.AskForSystem)
      {
        return true;
      }

      WindowAskForSystem window = new WindowAskForSystem(project);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      return window.ShowDialog() == true;
    }

    /// <summary>
    /// Unique window creator that launches an new window as dialog
    /// </summary>
    /// <returns>True if the action has performed</returns>
    static public bool Show(NGProject project, System.Windows.Controls.Control owner)
    {
      // The owner window is resolved from the control so that the dialog centres on it; the flag
      // check then runs in the overload that takes a Window.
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
      // The XAML text holds {0}, which receives the project caption; formatting overwrites the
      // template, so this must run once only.
      textBlockInfo.Text = String.Format(textBlockInfo.Text, project.DisplayCaption);

      passwordBoxSystem.Focus();
    }

    /// <summary>
    /// Reads data from controls
    /// </summary>
    private void ReadFromControls()
		{
		}

    /// <summary>
    /// Validates the entered/edited data
    /// </summary>
    /// <returns>True if data is valid</returns>
    private bool Validate()
    {
      // The password is compared as plain text with exact case; on mismatch the dialog stays open
      // and focus returns to the box for another try.
      if (passwordBoxSystem.Password != project.SystemPassword)
      {
        MessageBox.Show((string)FindResource("illegalCredentials"), this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
        passwordBoxSystem.Focus();

        return false;
      }

      return true;
    }

		#endregion

		#region Event handlers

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

		#endregion
	}
}
