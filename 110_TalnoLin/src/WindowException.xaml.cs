using System.Windows;
using System.Windows.Controls;
using System.Media;
using ZalvaRo.UI;

namespace TalnoLin
{
/// <summary>
/// Interaction logic for WindowException.xaml
/// </summary>
public partial class WindowException : Window
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public WindowException(System.Exception exception)
    {
        // Stored before InitializeComponent so the Loaded handler can read it.
        this.exception = exception;
        InitializeComponent();
    }

    /// <summary>
    /// Shows the window.
    /// </summary>
    public static bool Show(System.Exception exception)
    {
        WindowException window = new WindowException(exception);

        window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        // True only if the user pressed OK, since only buttonOK sets DialogResult to true; Cancel
        // or closing the window gives false.
        return window.ShowDialog() == true;
    }

    /// <summary>
    /// Shows the window for the indicated owner.
    /// </summary>
    public static bool Show(System.Exception exception, Window owner)
    {
        WindowException window = new WindowException(exception);

        window.Owner = owner;
        window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        return window.ShowDialog() == true;
    }

    /// <summary>
    /// Shows the window for the indicated owner.
    /// </summary>
    public static bool Show(System.Exception exception, Control owner)
    {
        // Resolves the control's parent window so the dialog is owned and centred on it.
        return Show(exception, NGUI.GetParentWindow(owner));
    }

    /// <summary>
    /// Tests the user input.
    /// </summary>
    private bool Accept()
    {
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
        // The full type name, for example "System.InvalidOperationException", shows under the
        // message.
        errorType.Text = exception.GetType().ToString();
        errorName.Text = exception.Message;
        // ToString includes the stack trace and inner exceptions, so the details box and its copy
        // hold everything needed for a report.
        textBoxDetails.Text = exception.ToString();
        // The sound plays when the window loads, not when it is created.
        SystemSounds.Hand.Play();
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

    
    #region Events

    /// <summary>
    /// Cancels dialog.
    /// </summary>
    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Accepts dialog.
    /// </summary>
    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
        if (Accept())
            DialogResult = true;
    }

    /// <summary>
    /// On window loaded.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        WriteToControls();
    }

    /// <summary>
    /// Copies details to clipboard.
    /// </summary>
    private void buttonCopy_Click(object sender, RoutedEventArgs e)
    {
        // Copies the full text the details box holds, not only the message.
        Clipboard.SetText(textBoxDetails.Text);
    }

    #endregion Events


    #region Members

    /// <summary>
    /// The exception.
    /// </summary>
    private System.Exception  exception;

    #endregion Members    
}
}
