/*
 * Shows a modal dialog for entering or renaming one packaging unit string and returns the result
 * instead of editing an object. The Show overloads return null when the dialog is not confirmed
 * and otherwise the validated text from the box. Validation rejects an empty value and any value
 * already present in items, unless the text is unchanged from the value the dialog started with.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaction logic for WindowEditPackagingUnit.xaml
	/// </summary>
	public partial class WindowEditPackagingUnit : Window
	{
    private IEnumerable<string> items;
    /// <summary>
    /// Holds the starting value until OK succeeds, then the accepted text; Validate compares
    /// against it before ReadFromControls overwrites it.
    /// </summary>
    private string packagingUnit;

    public WindowEditPackagingUnit (IEnumerable<string> items, string packagingUnit)
    {
      this.items = items;
      this.packagingUnit = packagingUnit;
      InitializeComponent ();
    }

    public static string Show (IEnumerable<string> items, string packagingUnit)
    {
      WindowEditPackagingUnit window = new WindowEditPackagingUnit (items, packagingUnit);
      window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
      if (window.ShowDialog () != true) {
        return null;
      }
      // After a true result ReadFromControls has replaced packagingUnit, so the edited text is
      // returned rather than the starting value.
      return window.packagingUnit;
    }

    public static string Show (IEnumerable<string> items, string packagingUnit, Window owner)
    {
      WindowEditPackagingUnit window = new WindowEditPackagingUnit (items, packagingUnit);
      window.Owner = owner;
      window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
      if (window.ShowDialog () != true) {
        return null;
      }
      return window.packagingUnit;
    }

    public static string Show (IEnumerable<string> items, string packagingUnit, Control owner)
    {
      return Show (items, packagingUnit, NGUI.GetParentWindow (owner));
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
      textBoxPackagingUnit.Text = packagingUnit;
      textBoxPackagingUnit.SelectAll ();
    }

    private void ReadFromControls ()
    {
      packagingUnit = textBoxPackagingUnit.Text;
    }

    private bool Validate ()
    {
      if (textBoxPackagingUnit.Text == "") {
        // The same message is shown for any empty entry; focus and selection return to the box so
        // the user can retype at once.
        MessageBox.Show ((string)Resources ["illegalValue"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        textBoxPackagingUnit.Focus ();
        textBoxPackagingUnit.SelectAll ();
        return false;
      }
      // An unchanged value skips the duplicate scan: starting with "Box" while items contains
      // "Box", pressing OK with "Box" is accepted rather than reported as its own duplicate.
      if (packagingUnit != textBoxPackagingUnit.Text) {
        foreach (string item in items) {
          if (item == textBoxPackagingUnit.Text) {
            MessageBox.Show (string.Format ((string)Resources ["duplicateValue"], textBoxPackagingUnit.Text), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            textBoxPackagingUnit.Focus ();
            textBoxPackagingUnit.SelectAll ();
            return false;
          }          
        }
      }
      return true;
    }

    private void buttonCancel_Click (object sender, RoutedEventArgs e)
    {

    }

    private void buttonOK_Click (object sender, RoutedEventArgs e)
    {
      if (Accept ()) {
        DialogResult = true;
      }
    }

    private void Window_Loaded (object sender, RoutedEventArgs e)
    {
      WriteToControls ();
    }
	}
}
