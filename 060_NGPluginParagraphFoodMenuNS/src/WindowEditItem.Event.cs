/*
 * Moves an item's caption, price, summary HTML and picture between the item and the dialog
 * controls. Window_Loaded fills the controls, and OK validates them, writes them back and closes
 * with DialogResult true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;

namespace NGPluginParagraphFoodMenuNS
{
  public partial class WindowEditItem : Window
  {
    private bool Accept()
    {
      if( Validate() )
      {
        ReadFromControls();
        return true;
      }
      else
      {
        return false;
      }
    }

    private void WriteToControls()
    {
      textBoxCaption.Text = item.Caption;
      textBoxPrice.Text = item.Price;
      htmlEditorSummary.HTML = item.Summary;
      pictureSelector.PictureUID = item.Picture;
    }

    private void ReadFromControls()
    {
      item.Caption = textBoxCaption.Text;
      item.Price = textBoxPrice.Text;
      item.Summary = htmlEditorSummary.HTML;
      item.Picture = pictureSelector.PictureUID;
    }

    /// <summary>
    /// Caption and price must be non-empty; for the first one missing, a message from the window
    /// resources is shown, that box gets focus, and the dialog stays open.
    /// </summary>
    private bool Validate()
    {
      if( textBoxCaption.Text == "" )
      {
        MessageBox.Show( (String)Resources["noCaption"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation );
        textBoxCaption.Focus();
        return false;
      }
      if( textBoxPrice.Text == "" )
      {
        MessageBox.Show( (String)Resources["noPrice"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation );
        textBoxPrice.Focus();
        return false;
      }
      return true;
    }

    private void buttonCancel_Click( object sender, RoutedEventArgs e )
    {

    }

    private void buttonOK_Click( object sender, RoutedEventArgs e )
    {
      if( Accept() )
      {
        // Setting DialogResult closes the modal dialog and makes ShowDialog return true; after a
        // failed check the dialog stays open and the item is untouched.
        DialogResult = true;
      }
    }

    private void Window_Loaded( object sender, RoutedEventArgs e )
    {
      WriteToControls();
    }
  }
}
