/*
 * Edits the caption of an NGFormItemHeadline in a modal dialog. Window_Loaded puts the caption
 * into the text box, OK copies it back into the same item and closes the dialog, and Show returns
 * that item, or null if the dialog was cancelled. Validate accepts every input, so an empty
 * caption is saved as it is.
 */
using System.Windows;
using ZalvaRo.UI;

namespace NGPluginParagraphFormNS
{
  public partial class WindowEditHeadline : Window
  {
    private NGFormItemHeadline formItem;

    public WindowEditHeadline(NGFormItemHeadline formItem)
    {
      this.formItem = formItem;

      InitializeComponent();
    }

    public static NGFormItemHeadline Show(NGFormItemHeadline formItem)
    {
      WindowEditHeadline window = new WindowEditHeadline(formItem);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

      if (window.ShowDialog() != true)
        return null;
      else
        return window.formItem;
    }

    public static NGFormItemHeadline Show(NGFormItemHeadline formItem, Window owner)
    {
      WindowEditHeadline window = new WindowEditHeadline(formItem);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      if (window.ShowDialog() != true)
        return null;
      else
        return window.formItem;
    }

    public static NGFormItemHeadline Show(NGFormItemHeadline formItem, System.Windows.Controls.Control owner)
    {
      return Show(formItem, NGUI.GetParentWindow(owner));
    }

    #region Private Methods

    /// <summary>
    /// Follows the same Validate-then-ReadFromControls order as the other item editors, so the item
    /// is written only when validation passes.
    /// </summary>
    private bool Accept()
    {
      if (Validate())
      {
        ReadFromControls();
        return true;
      }

      return false;
    }

    private void WriteToControls()
    {
      textBoxCaption.Text = formItem.Caption;
      // Focus goes to the caption so the user can start typing straight away.
      textBoxCaption.Focus();
    }

    private void ReadFromControls()
    {
      formItem.Caption = textBoxCaption.Text;
    }

    private bool Validate()
    {
      return true;
    }

    #endregion

    #region Event Handlers

    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
      // Setting DialogResult closes the dialog and makes ShowDialog return true.
      if (Accept())
        DialogResult = true;
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      WriteToControls();
    }

    private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      NGUI.ShowHelpForWindow(NGPluginParagraphFactoryForm.HelpFileHelper, this);
    }

    #endregion
  }
}
