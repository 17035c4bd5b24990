/*
 * Shows a modal dialog for renaming one order state. It loads the state's current caption into a
 * text box and shows the default caption beside it. The caption is written back only when OK
 * passes validation. A reset button copies the default caption into the text box without
 * committing it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
  /// <summary>
  /// Interaction logic for WindowEditOrderState.xaml
  /// </summary>
  public partial class WindowEditOrderState : Window
  {
    private NGOrderState orderState;

    public WindowEditOrderState (NGOrderState orderState)
    {
      this.orderState = orderState;
      InitializeComponent ();
    }

    public static bool Show (NGOrderState orderState)
    {
      WindowEditOrderState window = new WindowEditOrderState (orderState);
      window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
      return window.ShowDialog () == true;
    }

    public static bool Show (NGOrderState orderState, Window owner)
    {
      WindowEditOrderState window = new WindowEditOrderState (orderState);
      window.Owner = owner;
      window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
      return window.ShowDialog () == true;
    }

    public static bool Show (NGOrderState orderState, Control owner)
    {
      return Show (orderState, NGUI.GetParentWindow (owner));
    }

    private bool Accept ()
    {
      if (Validate ()) {
        ReadFromControls ();
        return true;
      } else {
        return false;
      }
    }

    private void WriteToControls ()
    {
      textBoxCaption.Text = orderState.Caption;
      // Selecting all the text lets typing replace the existing caption directly.
      textBoxCaption.SelectAll ();
      runName.Text = orderState.DefaultCaption;
    }

    private void ReadFromControls ()
    {
      orderState.Caption = textBoxCaption.Text;
    }

    private bool Validate ()
    {
      if (textBoxCaption.Text == "") {
        // The message text is formatted with the state's default caption.
        MessageBox.Show (string.Format ((string)Resources ["empty"], orderState.DefaultCaption), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        textBoxCaption.Focus ();
        return false;
      }
      return true;
    }

    private void buttonCancel_Click (object sender, RoutedEventArgs e)
    {

    }

    private void buttoReset_Click (object sender, RoutedEventArgs e)
    {
      // Only the text box changes here; orderState is updated later by ReadFromControls, and only
      // if OK is accepted.
      textBoxCaption.Text = orderState.DefaultCaption;
    }

    private void buttonOK_Click (object sender, RoutedEventArgs e)
    {
      if (Accept ()) {
        // Closing with true tells the Show caller that the state's caption was changed.
        DialogResult = true;
      }
    }

    private void Window_Loaded (object sender, RoutedEventArgs e)
    {
      WriteToControls ();
    }
  }
}
