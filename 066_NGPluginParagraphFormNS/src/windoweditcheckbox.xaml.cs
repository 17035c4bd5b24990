/*
 * Edits an NGFormItemCheckBox in a modal dialog. A Show overload builds the window, Window_Loaded
 * copies the item's values into the controls, and the OK button runs Validate and then
 * ReadFromControls before setting DialogResult. The item is changed in place only after validation
 * passes, so a cancelled dialog leaves it untouched and Show returns null. The page selector needs
 * the session passed in, which the constructor hands on once the controls exist.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphFormNS
{
  public partial class WindowEditCheckBox : Window
  {
    /// <summary>
    /// The item being edited; Show returns this same reference when the dialog is accepted.
    /// </summary>
    private NGFormItemCheckBox formItem;

    public WindowEditCheckBox(NGFormItemCheckBox formItem, NGSession session)
    {
      this.formItem = formItem;

      InitializeComponent();

      // Set after InitializeComponent, since the named control only exists once the XAML has
      // loaded.
      pageSelectorSuccess.Session = session;
    }

    public static NGFormItemCheckBox Show(NGFormItemCheckBox formItem, NGSession session)
    {
      WindowEditCheckBox window = new WindowEditCheckBox(formItem, session);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

      // ShowDialog yields a nullable bool, so both false and null count as cancel.
      if (window.ShowDialog() != true)
        return null;
      else
        return window.formItem;
    }

    public static NGFormItemCheckBox Show(NGFormItemCheckBox formItem, NGSession session, Window owner)
    {
      WindowEditCheckBox window = new WindowEditCheckBox(formItem, session);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      if (window.ShowDialog() != true)
        return null;
      else
        return window.formItem;
    }

    public static NGFormItemCheckBox Show(NGFormItemCheckBox formItem, NGSession session, Control owner)
    {
      // Finds the window that holds the control and uses it as owner, so the dialog centres on it.
      return Show(formItem, session, NGUI.GetParentWindow(owner));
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
      textBoxValueCaption.Text = formItem.ValueCaption;
      // The item keeps its default as a string, which is turned into a checkbox state here;
      // ReadFromControls turns it back the other way.
      checkBoxDefault.IsChecked = NG.StringToBool(formItem.DefaultValue);
      checkBoxMandatory.IsChecked = formItem.Mandatory;
      pageSelectorSuccess.SelectedUID = formItem.PageSuccess;
      textBoxSendTo.Text = formItem.SendTo;

      textBoxCaption.Focus();
    }

    private void ReadFromControls()
    {
      formItem.Caption = textBoxCaption.Text;
      formItem.ValueCaption = textBoxValueCaption.Text;
      formItem.DefaultValue = NG.BoolToString(checkBoxDefault.IsChecked == true);
      // Comparing with true maps both the unchecked and the indeterminate (null) state to false.
      formItem.Mandatory = checkBoxMandatory.IsChecked == true;
      formItem.PageSuccess = pageSelectorSuccess.SelectedUID;
      formItem.SendTo = textBoxSendTo.Text;
    }

    private bool Validate()
    {
      // A value caption made only of spaces counts as blank and blocks saving.
      if (textBoxValueCaption.Text.Trim() == "")
      {
        MessageBox.Show((string)FindResource("noValueCaption"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
        textBoxValueCaption.Focus();
        return false;
      }

      // An empty recipient is allowed; anything else must pass the address check, and on failure
      // the text is selected for retyping.
      if (textBoxSendTo.Text != "" && !NGUI.CheckEmailAddress(textBoxSendTo.Text))
      {
        MessageBox.Show((string)FindResource("invalidEmail"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
        textBoxSendTo.Focus();
        textBoxSendTo.SelectAll();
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
