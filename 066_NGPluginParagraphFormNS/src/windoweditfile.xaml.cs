/*
 * Edits an NGFormItemFile in a modal dialog: its caption, mandatory flag, accepted types and how
 * many files may be chosen. The constructor fills the multiplicity list after InitializeComponent,
 * Window_Loaded loads the item into the controls, and OK writes them back into the same item,
 * which Show returns; cancel returns null. Validate accepts every input.
 */
using System;
using System.Windows;
using ZalvaRo.UI;

namespace NGPluginParagraphFormNS
{
  public partial class WindowEditFile : Window
  {
    private NGFormItemFile formItem;

    public WindowEditFile(NGFormItemFile formItem)
    {
      this.formItem = formItem;

      InitializeComponent();

      // Each Multiplicities value is paired with a display label read from the window's own
      // Resources; this indexer returns null for a missing key instead of searching parent
      // resources.
      comboBoxMultiplicity.ItemsSource =
        new System.Collections.Generic.Dictionary<NGFormItemFile.Multiplicities, string>()
        {
          { NGFormItemFile.Multiplicities.Single, (string)Resources["multiplicitySingle"] },
          { NGFormItemFile.Multiplicities.Multiple, (string)Resources["multiplicityMultiple"] },
          { NGFormItemFile.Multiplicities.Directory, (string)Resources["multiplicityDirectory"] },
        };
    }

    public static NGFormItemFile Show(NGFormItemFile formItem)
    {
      WindowEditFile window = new WindowEditFile(formItem);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

      if (window.ShowDialog() != true)
        return null;
      else
        return window.formItem;
    }

    public static NGFormItemFile Show(NGFormItemFile formItem, System.Windows.Window owner)
    {
      WindowEditFile window = new WindowEditFile(formItem);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      if (window.ShowDialog() != true)
        return null;
      else
        return window.formItem;
    }

    public static NGFormItemFile Show(NGFormItemFile formItem, System.Windows.Controls.Control owner)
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
      checkBoxMandatory.IsChecked = formItem.Mandatory;
      comboBoxAccept.Text = formItem.Accept;
      // The enum value picks the matching entry, so the list must already be filled, which the
      // constructor does before Loaded fires.
      comboBoxMultiplicity.SelectedValue = formItem.Multiplicity;

      textBoxCaption.Focus();
    }

    private void ReadFromControls()
    {
      formItem.Caption = textBoxCaption.Text;
      formItem.Mandatory = checkBoxMandatory.IsChecked == true;
      // The unboxing cast needs a selection that holds a Multiplicities value; with nothing
      // selected, SelectedValue is null and the cast throws.
      formItem.Multiplicity = (NGFormItemFile.Multiplicities)comboBoxMultiplicity.SelectedValue;
      // The accept text is taken exactly as typed, with no check on its form.
      formItem.Accept = comboBoxAccept.Text;
    }

    private bool Validate()
    {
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
