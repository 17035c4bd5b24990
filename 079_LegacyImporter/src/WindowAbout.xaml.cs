using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Input;
using ZalvaRo.UI;

namespace LegacyImporter
{
	public partial class WindowAbout : Window
	{
		/// <summary>
		/// Information about all loaded assemblies
		/// </summary>
		public List<VersionInfo> LoadedAssemblies;

		/// <summary>
		/// Contains information about one version
		/// </summary>
		public class VersionInfo : IComparable<VersionInfo>
		{
			/// <summary>
			/// Gets or sets the assembly name
			/// </summary>
			public string Name { get; set; }

			/// <summary>
			/// Gets or sets the assembly version
			/// </summary>
			public string Version { get; set; }

			public int CompareTo(VersionInfo other)
			{
				// Sorts by assembly name using the current culture's ordering.
				return this.Name.CompareTo(other.Name);
			}
		}

		public WindowAbout()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Static function to show the Window as modal dialog.
		/// </summary>
		/// <returns>true if the user clicked OK, false if the user clicked Cancel.</returns>
		public static bool ShowAbout()
		{
			WindowAbout dlg = new WindowAbout() { WindowStartupLocation = WindowStartupLocation.CenterScreen };
			return dlg.ShowDialog() == true;
		}

		/// <summary>
		/// Static function to show the Window as modal dialog.
		/// <param name="owner">Owner window for this window.</param>
		/// </summary>
		/// <returns>true if the user clicked OK, false if the user clicked Cancel.</returns>
		public static bool ShowAbout(Window owner)
		{
			WindowAbout dlg = new WindowAbout() { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
			return dlg.ShowDialog() == true;
		}

		/// <summary>
		/// Static function to show the Window as modal dialog.
		/// <param name="owner">Owner control for this window.</param>
		/// </summary>
		/// <returns>true if the user clicked OK, false if the user clicked Cancel.</returns>
		public static bool ShowAbout(System.Windows.Controls.Control owner)
		{
			// The owner is resolved to its parent window so the dialog centres over it.
			return ShowAbout(NGUI.GetParentWindow(owner));
		}

		/// <summary>
		/// Reads the information from the controls to the object data.
		/// </summary>
		/// <returns>Returns true if no errors occured.</returns>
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
		/// Writes the data from the object to the controls.
		/// </summary>
		private void WriteToControls()
		{
			LoadedAssemblies = new List<VersionInfo>();

			// assemblies to check
			string[] names =
			{
				"LegacyProject.dll",
				"LegacyProjectImporter.dll",
				"ZalvaRoConnector.dll",
				"ZalvaRoConnectorUI.dll"
			};

			foreach (string name in names)
			{
				try
				{
					// Relative names resolve against the current working directory, so a different
					// start folder can leave the list empty.
					Assembly assembly = Assembly.LoadFrom(name);

					object[] objects = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
					// Only assemblies carrying exactly one product attribute with this product
					// name are listed; others are skipped silently.
					if (objects.Length == 1 && (objects[0] as AssemblyProductAttribute).Product == "RALTAVIK Pro 8")
					{
						LoadedAssemblies.Add(new VersionInfo
						{
							Name = assembly.GetName().Name,
							Version = string.Format("{0}.{1}.{2}.{3}", assembly.GetName().Version.Major, assembly.GetName().Version.Minor, assembly.GetName().Version.Build, assembly.GetName().Version.Revision)
						});
					}
				}
				catch (Exception)
				{
					// ignore any errors
				}
			}

			LoadedAssemblies.Sort();

			listBoxVersions.ItemsSource = LoadedAssemblies;

			// update the head
			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			// The XAML text holds placeholders {0}-{4}; formatting replaces them once, so calling
			// this again would find no placeholders left.
			textBlockVersion.Text = string.Format(textBlockVersion.Text, version.Major, version.Minor, version.Build, version.Revision, Environment.Is64BitProcess ? " (64 Bit)" : "");
		}

		/// <summary>
		/// Writes the data from the controls to the object.
		/// </summary>
		private void ReadFromControls()
		{
		}

		/// <summary>
		/// Validates the input
		/// </summary>
		private bool Validate()
		{
			return true;
		}

		/// <summary>
		/// Copies the whole version data to the clipboard
		/// </summary>
		private void CopyConfig()
		{
			StringBuilder sb = new StringBuilder();

			// Empty until the window has loaded; copying earlier would throw because the list is
			// still null.
			foreach (VersionInfo v in LoadedAssemblies)
			{
				sb.AppendLine(v.Name + "\t" + v.Version);
			}

			// Tab-separated lines paste cleanly into a spreadsheet.
			Clipboard.SetText(sb.ToString());
		}

		#region ControlEvents

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{

		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept()) DialogResult = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		private void hyperLinkPublisher_Click(object sender, RoutedEventArgs e)
		{
			// The URL keys must exist in a resource dictionary reachable from this window.
			NGUI.OpenUrl(FindResource("urlPublisher") as string);
		}

		private void hyperLinkAutor_Click(object sender, RoutedEventArgs e)
		{
			NGUI.OpenUrl(FindResource("urlAuthor") as string);
		}

		#endregion

		private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			CopyConfig();
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow("About/Legal", false);
		}

		private void buttonSupport_Click(object sender, RoutedEventArgs e)
		{
			NGUI.OpenUrl(FindResource("urlSupport") as string);
		}
	}
}
