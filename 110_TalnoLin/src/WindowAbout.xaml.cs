/*
 * Shows a modal about dialog. When the window loads, it lists the name and version of each loaded
 * assembly whose product attribute equals a fixed product name. It also fills a version template
 * with the version of the assembly containing NGUI and shows customer details from the session
 * given to the constructor. The copy command puts that assembly list on the clipboard, and OK
 * closes the dialog with a true result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Reflection;
using System.Windows.Interop;
using ZalvaRo.UI;
using ZalvaRo;

namespace TalnoLin
{
/// <summary>
/// Interaction logic for WindowAbout.xaml
/// </summary>
public partial class WindowAbout : Window 
{
    /// <summary>
    /// Filled and sorted by name in WriteToControls when the window loads; CopyConfig reads it.
    /// </summary>
    public List<VersionInfo> LoadedAssemblies;

    /// <summary>
    /// Constructor.
    /// </summary>
    public WindowAbout(NGSession session)
    {
        //store session data
        this.session = session;
        InitializeComponent();
    }

    /// <summary>
    /// Shows the window.
    /// </summary>
    public static bool ShowAbout(NGSession session)
    {
        WindowAbout window = new WindowAbout(session);

        window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        // ShowDialog returns a nullable bool, so comparing with true turns both false and null
        // into false.
        return window.ShowDialog() == true;
    }

    /// <summary>
    /// Shows the window for the indicated owner.
    /// </summary>
    public static bool ShowAbout(NGSession session, Window owner)
    {
        WindowAbout window = new WindowAbout(session);

        window.Owner = owner;
        window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        return window.ShowDialog() == true;
    }

    /// <summary>
    /// Shows the window for the indicated owner.
    /// </summary>
    public static bool ShowAbout(NGSession session, Control owner)
    {
        // Uses the window that NGUI.GetParentWindow returns for the control as the owner to center
        // on.
        return ShowAbout(session, NGUI.GetParentWindow(owner));
    }

    /// <summary>
    /// Tests the user input.
    /// </summary>
    private bool Accept()
    {
        // Returns true only when Validate succeeds, and ReadFromControls runs only in that case.
        if (Validate())
        {
            ReadFromControls();
            return true;
        }
        else return false;
    }

    /// <summary>
    /// Writes the control values.
    /// </summary>
    private void WriteToControls()
    {
        LoadedAssemblies = new List<VersionInfo>();
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            try
            {
                // With inherit set to false, only attributes declared on the assembly itself are
                // read. Exactly one must be present, and the empty catch skips any assembly whose
                // attributes cannot be read.
                object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);

                if (attributes.Length == 1 && (attributes[0] as AssemblyProductAttribute).Product == "RALTAVIK Pro 8")
                    LoadedAssemblies.Add(new VersionInfo() { Name = assembly.GetName().Name,
                                                             Version = string.Format("{0}.{1}.{2}.{3}", assembly.GetName().Version.Major, assembly.GetName().Version.Minor, assembly.GetName().Version.Build, assembly.GetName().Version.Revision)} );
            }
            catch (Exception)
            { }
        }
        // Sort uses VersionInfo.CompareTo, so the list is in assembly-name order.
        LoadedAssemblies.Sort();
        listBoxVersions.ItemsSource = LoadedAssemblies;
        Version version = Assembly.GetAssembly(typeof(NGUI)).GetName().Version;
        // The text from XAML acts as the format template with placeholders 0 to 3. After this call
        // the placeholders are gone, so formatting again would change nothing.
        textBlockVersion.Text = string.Format(textBlockVersion.Text, version.Major, version.Minor, version.Build, version.Revision);
        if (Environment.Is64BitProcess) textBlockVersion.Text += " (64 Bit)";
        runCustomerName.Text = " " + session.CustomerName;
        runCustomerEmail.Text = " (" + session.CustomerEmail + ")";
        runCustomerId.Text = " " + session.CustomerId;
        // Resources searches only this window's own dictionary, whereas FindResource in the link
        // handlers also searches ancestors and the application resources.
        if (session.IsShop)
            textBlockHeader.Inlines.Add(new Run(" " + (string)Resources["includesProShop"]) { FontStyle = FontStyles.Italic });
    }

    /// <summary>
    /// Read the control values. 
    /// </summary>
    private void ReadFromControls()
    {
    }

    /// <summary>
    /// Tries to validate the user input.
    /// </summary>
    private bool Validate()
    {
        return true;
    }

    /// <summary>
    /// Copies the configuration parameters to the clipboard.
    /// </summary>
    private void CopyConfig()
    {
        StringBuilder configInfo = new StringBuilder();

        foreach (VersionInfo versionInfo in LoadedAssemblies)
        {
            // Writes one line per assembly: the name, a tab, then the version, such as 1.2.0.0.
            configInfo.AppendLine(versionInfo.Name + "\t" + versionInfo.Version);
        }
        Clipboard.SetText(configInfo.ToString());
    }

    /// <summary>
    /// Cancels dialog.
    /// </summary>
    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
    }


    #region Properties


    #endregion Properties


    #region Events

    /// <summary>
    /// Accepts dialog.
    /// </summary>
    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
        // Setting DialogResult closes the modal window and makes ShowDialog return true.
        if (Accept())
            DialogResult = true;
    }

    /// <summary>
    /// On window loaded.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // Runs at Loaded, after the constructor has stored the session and created the named
        // controls.
        WriteToControls();
    }

    private void hyperLinkPublisher_Click(object sender, RoutedEventArgs e)
    {
        // FindResource throws if the key is not found anywhere in the lookup chain.
        NGUI.OpenUrl((string)FindResource("urlPublisher"));
    }

    private void hyperLinkAutor_Click(object sender, RoutedEventArgs e)
    {
        NGUI.OpenUrl((string)FindResource("urlAuthor"));
    }

    private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        CopyConfig();
    }

    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        NGUI.ShowHelpForWindow("About/Legal");
    }

    private void buttonSupport_Click(object sender, RoutedEventArgs e)
    {
        NGUI.OpenUrl((string)FindResource("urlSupport"));
    }

    #endregion Events


    #region Members

    private NGSession session;

    #endregion Members


    #region Subclasses

    public class VersionInfo : IComparable<VersionInfo>
    {
        /// <summary>
        /// Assembly name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Assembly version.
        /// </summary>
        public string Version { get; set; }


        /// <summary>
        /// Compares by name.
        /// </summary>
        public int CompareTo(VersionInfo other)
        {
            // Culture-sensitive string comparison of the assembly names.
            return Name.CompareTo(other.Name);
        }
    }

    #endregion Subclasses
}
}
