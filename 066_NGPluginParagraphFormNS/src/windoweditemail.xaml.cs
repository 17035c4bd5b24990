/*
 * Edits an NGFormItemEmail in a modal dialog that holds a caption, a default address and two
 * flags. Window_Loaded copies the item into the controls; OK runs Validate and, only if it passes,
 * writes the controls back into the same item, which Show then returns. Cancelling returns null
 * and leaves the item as it was.
 */
using System.Windows;
using ZalvaRo.UI;

namespace NGPluginParagraphFormNS
{
  public partial class WindowEditEmail : Window
  {
    private NGFormItemEmail formItem;

    public WindowEditEmail(NGFormItemEmail formItem)
    {
      this.formItem = formItem;

      InitializeComponent();
    }

    public static NGFormItemEmail Show(NGFormItemEmail formItem)
    {
      WindowEditEmail window = new WindowEditEmail(formItem);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

      if (window.ShowDialog() != true)
        return null;
      else
        return window.formItem;
    }

    /// <summary>
    /// Centres on the given owner; the Control overload below resolves its window and lands here.
    /// </summary>
    public static NGFormItemEmail Show(NGFormItemEmail formItem, System.Windows.Window owner)
    {
      WindowEditEmail window = new WindowEditEmail(formItem);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      if (window.ShowDialog() != true)
        return null;
      else
        return window.formItem;
    }

    public static NGFormItemEmail Show(NGFormItemEmail formItem, System.Windows.Controls.Control owner)
    {
      return Show(formItem, NGUI.GetParentWindow(owner));
    }

    #region Private Methods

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
      textBoxDefault.Text = formItem.DefaultValue;
      checkBoxMandatory.IsChecked = formItem.Mandatory;
      checkBoxReplyTo.IsChecked = formItem.ReplyTo;

      textBoxCaption.Focus();
    }

    private void ReadFromControls()
    {
      formItem.Caption = textBoxCaption.Text;
      formItem.DefaultValue = textBoxDefault.Text;
      // Comparing with true turns both the unchecked and the indeterminate (null) state into
      // false.
      formItem.Mandatory = checkBoxMandatory.IsChecked == true;
      formItem.ReplyTo = checkBoxReplyTo.IsChecked == true;
    }

    private bool Validate()
    {
      // The default address may be left empty; otherwise it must pass NGUI.CheckEmailAddress, and
      // on failure the text is selected so the user can retype it at once.
      if (textBoxDefault.Text != "" && !NGUI.CheckEmailAddress(textBoxDefault.Text))
      {
        // The message text is looked up with FindResource, which throws if the key cannot be
        // found.
        MessageBox.Show((string)FindResource("illegalEmail"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
        textBoxDefault.Focus();
        textBoxDefault.SelectAll();
        return false;
      }

      return true;
    }

    #endregion

    #region Event Handlers

    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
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
