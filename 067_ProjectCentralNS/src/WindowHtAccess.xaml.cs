using System.Windows;
using ZalvaRo.UI;

namespace ProjectCentralNS
{
	/// <summary>
	/// Interaction logic for WindowHtAccess.xaml
	/// </summary>
	public partial class WindowHtAccess : Window
	{
    /// <summary>
    /// Holds the text passed in until OK, when it is replaced by the edited text; it is returned
    /// only if the dialog was confirmed.
    /// </summary>
    private string htAccess = "";

		#region Public functions

		public WindowHtAccess(string htAccess)
    {
      this.htAccess = htAccess;

			InitializeComponent();
		}

    /// <summary>
    /// Unique window creator that launches an new window as dialog (without owner)
    /// </summary>
    /// <returns>The edited content, or null if cancelled</returns>
    static public string Show(string htAccess)
    {
      WindowHtAccess window = new WindowHtAccess(htAccess);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

      // Any result other than OK, including closing the window, returns null, so callers can tell
      // a cancel apart from content cleared to an empty string.
      if (window.ShowDialog() != true)
      {
        return null;
      }

      return window.htAccess;
    }

    /// <summary>
    /// Public window creator that launches an new window as dialog
    /// </summary>
    /// <param name="owner">Window that opens this one</param>
    /// <returns>The edited content, or null if cancelled</returns>
    static public string Show(string htAccess, Window owner)
    {
      WindowHtAccess window = new WindowHtAccess(htAccess);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      if (window.ShowDialog() != true)
      {
        return null;
      }

      return window.htAccess;
    }

    /// <summary>
    /// Public window creator that launches an new window as dialog
    /// </summary>
    /// <param name="owner">Control that opens this window</param>
    /// <returns>The edited content, or null if cancelled</returns>
    static public string Show(string htAccess, System.Windows.Controls.Control owner)
    {
      return Show(htAccess, owner.GetParentWindow());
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
      // A null argument leaves the box empty; the text is then read back as an empty string on OK.
      textBoxHtAccess.Text = htAccess;
      textBoxHtAccess.Focus();
    }

    /// <summary>
    /// Reads data from controls
    /// </summary>
    private void ReadFromControls()
		{
      // The text is taken as typed, tabs and line breaks included, with no checks on content.
      htAccess = textBoxHtAccess.Text;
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

    #region Command handlers

    private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      NGUI.ShowHelpForWindow(App.HelpFile, this);
    }

    #endregion
  }
}
