/*
 * A modal dialog that edits the caption and mandatory flag of an NGFormItemDragDrop in place. Each
 * Show overload builds the window, centered on the screen or on an owner window. It returns the
 * same object when OK is accepted, or null otherwise. Controls are filled on Loaded and written
 * back only in Accept, so cancelling leaves the item unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo.UI;
using ZalvaRo;

namespace NGPluginParagraphFormNS
{
  public partial class WindowEditDragDrop : Window
  {
    private NGFormItemDragDrop formItem;

    public WindowEditDragDrop(NGFormItemDragDrop formItem)
    {
      this.formItem = formItem;
      InitializeComponent();
    }

    public static NGFormItemDragDrop Show(NGFormItemDragDrop formItem)
    {
      WindowEditDragDrop w = new WindowEditDragDrop(formItem);
      w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      // ShowDialog returns a nullable bool; anything but true, including closing the window,
      // yields null.
      if(w.ShowDialog() != true) return null;
      return w.formItem;
    }

    public static NGFormItemDragDrop Show(NGFormItemDragDrop formItem, Window owner)
    {
      WindowEditDragDrop w = new WindowEditDragDrop(formItem);
      w.Owner = owner;
      w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      if(w.ShowDialog() != true) return null;
      return w.formItem;
    }

    public static NGFormItemDragDrop Show(NGFormItemDragDrop formItem, Control owner)
    {
      // Looks up the window that contains the control and uses it as the owner.
      return Show(formItem, NGUI.GetParentWindow(owner));
    }

    private bool Accept()
    {
      if(Validate())
      {
        ReadFromControls();
        return true;
      }
      return false;
    }

    private void WriteToControls()
    {
      textBoxCaption.Text = formItem.Caption;
      checkBoxMandatory.IsChecked = formItem.Mandatory;
      textBoxCaption.Focus();
    }

    private void ReadFromControls()
    {
      formItem.Caption = textBoxCaption.Text;
      // An indeterminate check box (null) is stored as false.
      formItem.Mandatory = checkBoxMandatory.IsChecked == true;
    }

    private bool Validate()
    {
      return true;
    }

    /***************************
    * Control Event Handlers
    ***************************/
    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
      // Setting DialogResult closes the dialog; if Accept fails the window stays open.
      if(Accept()) DialogResult = true;
    }
    
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      WriteToControls();
    }

    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.ShowHelpForWindow(NGPluginParagraphFactoryForm.HelpFileHelper, this);
    }
  }
}
