using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ZalvaRo.UI;
using System.Windows.Input;
using ZalvaRo.UI.Project;

namespace ProjectCentralNS
{
  /// <summary>
  /// Interaction logic for WindowAbout.xaml
  /// </summary>
  public partial class WindowAbout : Window
  {
    public List<VersionInfo> LoadedAssemblies;

    #region Public functions

    public WindowAbout()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Unique window creator that launches an new window as dialog (without owner)
    /// </summary>
    /// <returns>True if the action has performed</returns>
    static public bool ShowAbout()
    {
      WindowAbout window = new WindowAbout();
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

      return window.ShowDialog() == true;
    }

    /// <summary>
    /// Public window creator that launches an new window as dialog
    /// </summary>
    /// <param name="owner">Window that opens this one</param>
    /// <returns>True if the action has performed</returns>
    static public bool ShowAbout(Window owner)
    {
      WindowAbout window = new WindowAbout();
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      return window.ShowDialog() == true;
    }

    /// <summary>
    /// Public window creator that launches an new window as dialog
    /// </summary>
    /// <param name="owner">Control that opens this window</param>
    /// <returns>True if the action has performed</returns>
    static public bool ShowAbout(Control owner)
    {
      return ShowAbout(owner.GetParentWindow());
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
      // Assemblies

      LoadedAssemblies = new List<VersionInfo>();

      // Only these file names are probed, and each is loaded by path relative to the current
      // directory, so a library missing from this list never appears in the version list.
      string[] checkedAssemblies = new string[]
      {
        "NGUpload.dll",
        "NGUploadConnectorSFTP.dll",
        "NGUploadConnectorFTP.dll",
        "NGUploadConnectorFile.dll",
        "SoltaTia.dll",
        "NGBackup.dll",
        "NGBackupConnectorServer.dll",
        "NGBackupConnectorFile.dll",
        "ZalvaRoAppPermissions.dll",
        "ZalvaRoConnector.dll",
        "ZalvaRoConnectorUI.dll",
      };

      foreach (string file in checkedAssemblies)
      {
        try
        {
          // Any load failure, missing file or bad image is swallowed by the empty catch below, so
          // one broken library only drops its own row instead of aborting the whole list.
          Assembly assembly = Assembly.LoadFrom(file);
          object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);

          // Check for our library
          if (attributes.Length == 1 && (attributes[0] as AssemblyProductAttribute).Product == "RALTAVIK Pro 8")
          {
            // Only assemblies carrying exactly one product attribute that equals the expected
            // product name are listed, so foreign libraries with the same file name are skipped.
            LoadedAssemblies.Add(new VersionInfo()
            {
              Name = assembly.GetName().Name,
              Version = String.Format("{0}.{1}.{2}.{3}", assembly.GetName().Version.Major, assembly.GetName().Version.Minor, assembly.GetName().Version.Build, assembly.GetName().Version.Revision)
            });
          }
        }
        catch (Exception)
        {
        }
      }

      // Sorting uses VersionInfo.CompareTo, which orders by Name only, so rows appear
      // alphabetically and the version string plays no part.
      LoadedAssemblies.Sort();

      listBoxVersions.ItemsSource = LoadedAssemblies;

      // Main assembly version

      Version version = Assembly.GetExecutingAssembly().GetName().Version;
      textBlockVersion.Text = String.Format(textBlockVersion.Text, version.Major, version.Minor, version.Build, version.Revision);
      if (Environment.Is64BitProcess)
      {
        // The suffix is appended after formatting so that it is never taken as part of the format
        // string.
        textBlockVersion.Text = textBlockVersion.Text + " (64 Bit)";
      }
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
      // Default is Valid

      return true;
    }

    /// <summary>
    /// Copy the config parameters to the system clip board
    /// </summary>
    private void CopyConfig()
    {
      // Assemblies

      StringBuilder sb = new StringBuilder();

      // LoadedAssemblies is only filled in WriteToControls on Loaded, so copying before that point
      // would hit a null list.
      foreach (var assemblyInfo in LoadedAssemblies)
      {
        // Tab-separated name and version, one library per line, matching the rows shown in the
        // list.
        sb.AppendLine(assemblyInfo.Name + "\t" + assemblyInfo.Version);
      }

      Clipboard.SetText(sb.ToString());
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

    private void hyperLinkPublisher_Click(object sender, RoutedEventArgs e)
    {
      NGUI.OpenUrl((string)FindResource("urlPublisher"));
    }

    private void hyperLinkAutor_Click(object sender, RoutedEventArgs e)
    {
      NGUI.OpenUrl((string)FindResource("urlAuthor"));
    }

    private void buttonSupport_Click(object sender, RoutedEventArgs e)
    {
      NGUI.OpenUrl((string)FindResource("urlSupport"));
    }

    #endregion

    #region Command handlers

    private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      CopyConfig();
    }

    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.ShowHelpForWindow("About/Legal", false);
    }

    #endregion

    #region Sorting classes

    /// <summary>
    /// Class for version
    /// </summary>
    public class VersionInfo : IComparable<VersionInfo>
    {
      public string Name { get; set; }
      public string Version { get; set; }

      public int CompareTo(VersionInfo other)
      {
        // Ordinal comparison is not used; string.CompareTo is culture-sensitive and throws if
        // other.Name is null is not guarded, so Name must be set for every item before sorting.
        return Name.CompareTo(other.Name);
      }

    }

    #endregion
  }
}
