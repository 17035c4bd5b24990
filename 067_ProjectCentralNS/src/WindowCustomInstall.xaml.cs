using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SoltaTia;
using SoltaTia.Reader;
using ZalvaRo.UI;
using System.Windows.Controls.Primitives;
using System.Threading.Tasks;

namespace ProjectCentralNS
{
	/// <summary>
	/// Interaction logic for WindowCustomInstall.xaml
	/// </summary>
	public partial class WindowCustomInstall : Window
	{
    private string packageIdsToSkip;
    private List<PackageToInstall> packagesToInstall;
    private bool busy;
    /// <summary>
    /// Setting Busy shows the wait overlay and disables OK and Cancel, so the dialog cannot close
    /// while packages are still being read in the background.
    /// </summary>
    private bool Busy
    {
      set
      {
        busy = value;

        waitMatte.Visibility = busy ? Visibility.Visible : Visibility.Collapsed;
        Cursor = busy ? Cursors.Wait : null;
        buttonOK.IsEnabled = !busy;
        buttonCancel.IsEnabled = !busy;
      }

      get
      {
        return busy;
      }
    }

		#region Public functions

		public WindowCustomInstall(string packageIdsToSkip)
    {
      this.packageIdsToSkip = packageIdsToSkip;
      packagesToInstall = new List<PackageToInstall>();

			InitializeComponent();
		}

    /// <summary>
    /// Unique window creator that launches an new window as dialog (without owner)
    /// </summary>
    /// <returns>The package ids to skip, or null if cancelled</returns>
    static public string Show(string packageIdsToSkip)
    {
      WindowCustomInstall window = new WindowCustomInstall(packageIdsToSkip);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

      if (window.ShowDialog() != true)
      {
        return null;
      }

      return window.packageIdsToSkip;
    }

    /// <summary>
    /// Public window creator that launches an new window as dialog
    /// </summary>
    /// <param name="owner">Window that opens this one</param>
    /// <returns>The package ids to skip, or null if cancelled</returns>
    static public string Show(string packageIdsToSkip, Window owner)
    {
      WindowCustomInstall window = new WindowCustomInstall(packageIdsToSkip);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      if (window.ShowDialog() != true)
      {
        return null;
      }

      return window.packageIdsToSkip;
    }

    /// <summary>
    /// Public window creator that launches an new window as dialog
    /// </summary>
    /// <param name="owner">Control that opens this window</param>
    /// <returns>The package ids to skip, or null if cancelled</returns>
    static public string Show(string packageIdsToSkip, Control owner)
    {
      return Show(packageIdsToSkip, owner.GetParentWindow());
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
      // The incoming list is split on ';'; an empty string yields one empty entry, which matches
      // no id, so every package starts ticked.
      string[] packagesToSkip = packageIdsToSkip.Split(new char[] { ';' });

      Busy = true;

      // Package files are read on a worker thread so the window stays responsive; every control
      // update is marshalled back through the Dispatcher.
      Task.Factory.StartNew(() =>
      {
        try
        {
          Dictionary<string, string> captionsById = new Dictionary<string, string>();

          // Search all packages in packages folder (and subfolders)

          foreach (string file in Directory.GetFiles(WindowMain.PackagesFolder, "*.drabetec", SearchOption.AllDirectories))
          {
            DrabeTecReader drabeTecReader = new DrabeTecReader();

            drabeTecReader.Open(file);

            // Only packages whose Optional value is not empty are offered for choice.
            if (drabeTecReader.PackageInfo.Optional != "")
            {
              // Dictionary.Add throws on a repeated package id, which aborts the whole scan and
              // lands in the catch below. The key is the id and the value the caption.
              captionsById.Add(drabeTecReader.PackageInfo.Id, drabeTecReader.PackageInfo.Caption);
            }

            drabeTecReader.Close();
          }

          Dispatcher.BeginInvoke(new Action(() =>
          {
            foreach (KeyValuePair<string, string> idAndCaption in captionsById)
            {
              // A package starts ticked unless its id appears in the skip list passed in.
              packagesToInstall.Add(new PackageToInstall() { Caption = idAndCaption.Value, Id = idAndCaption.Key, Install = Array.IndexOf(packagesToSkip, idAndCaption.Key) == -1 });
            }

            packagesToInstall.Sort(
              delegate (PackageToInstall first, PackageToInstall second)
              {
                // Sorted by caption for display; a null caption would throw here.
                return first.Caption.CompareTo(second.Caption);
              }
            );

            listBoxPackagesToInstall.ItemsSource = packagesToInstall;

            textBlockNoDesigns.Visibility = packagesToInstall.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

            Busy = false;
          }));
        }
        catch (Exception ex)
        {
          // Busy is cleared before the error is shown, so the dialog can be cancelled afterwards.
          Dispatcher.BeginInvoke(new Action(() =>
          {
            Busy = false;
            NGUI.HandleException(ex);
          }));
        }
      });
    }

    /// <summary>
    /// Reads data from controls
    /// </summary>
    private void ReadFromControls()
    {
      List<string> skips = new List<string>();

      // Collect the ids of all packages not to install

      foreach (PackageToInstall packageToInstall in packagesToInstall)
      {
        if (!packageToInstall.Install)
        {
          skips.Add(packageToInstall.Id);
        }
      }

      // Only unticked packages are recorded; with none unticked the result is an empty string
      // rather than null, which the Show methods use to tell OK apart from Cancel.
      packageIdsToSkip = String.Join(";", skips);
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

    private void CommandBindingSelectall_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // Selection is rebuilt item by item so that the Install commands then act on every package.
      listBoxPackagesToInstall.SelectedItems.Clear();

      foreach (PackageToInstall packageToInstall in packagesToInstall)
      {
        listBoxPackagesToInstall.SelectedItems.Add(packageToInstall);
      }
    }

    private void CommandBindingInstallAll_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // Only the selected rows are changed; the bound checkboxes update through the Install
      // dependency property.
      foreach (object packageToInstall in listBoxPackagesToInstall.SelectedItems)
      {
        ((PackageToInstall)packageToInstall).Install = true;
      }
    }

    private void CommandBindingInstallNone_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      foreach (object packageToInstall in listBoxPackagesToInstall.SelectedItems)
      {
        ((PackageToInstall)packageToInstall).Install = false;
      }
    }

    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.ShowHelpForWindow(App.HelpFile, this);
    }

    #endregion
  }

  /// <summary>
  /// Install is a dependency property so that ticking via the context menu commands refreshes the
  /// bound checkboxes; Caption and Id are plain properties and are set once.
  /// </summary>
  public class PackageToInstall : DependencyObject
  {
    /// <summary>
    /// Advanced data binding to track the install state
    /// </summary>
    public static readonly DependencyProperty InstallProperty =
      DependencyProperty.Register("Install", typeof(bool), typeof(PackageToInstall), new UIPropertyMetadata(false));

    public bool Install
    {
      get
      {
        return (bool)GetValue(InstallProperty);
      }
      set
      {
        SetValue(InstallProperty, value);
      }
    }

    public string Caption { get; set; }
    public string Id { get; set; }
  }

  public static class WindowCustomInstallCommands
  {
    public static readonly RoutedUICommand InstallAll = new RoutedUICommand("InstallAll", "InstallAll", typeof(WindowCustomInstallCommands));
    public static readonly RoutedUICommand InstallNone = new RoutedUICommand("InstallNone", "InstallNone", typeof(WindowCustomInstallCommands));
  }
}
