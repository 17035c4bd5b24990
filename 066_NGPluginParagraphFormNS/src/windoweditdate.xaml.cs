/*
 * Edits an NGFormItemDate in a modal dialog whose default date is optional and is switched on by a
 * checkbox. Window_Loaded fills the controls from the item, the OK button copies them back into
 * the same item, and Show returns that item, or null when the dialog is cancelled. Validate
 * accepts every input, so OK always saves.
 */
using System;
using System.Windows;
using ZalvaRo.UI;

namespace NGPluginParagraphFormNS
{
  public partial class WindowEditDate : Window
  {
    private NGFormItemDate formItem;

    public WindowEditDate(NGFormItemDate formItem)
    {
      this.formItem = formItem;

      InitializeComponent();
    }

    public static NGFormItemDate Show(NGFormItemDate formItem)
    {
      WindowEditDate window = new WindowEditDate(formItem);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

      if (window.ShowDialog() != true)
        return null;
      else
        return window.formItem;
    }

    public static NGFormItemDate Show(NGFormItemDate formItem, Window owner)
    {
      WindowEditDate window = new WindowEditDate(formItem);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

      if (window.ShowDialog() != true)
        return null;
      else
        return window.formItem;
    }

    public static NGFormItemDate Show(NGFormItemDate formItem, System.Windows.Controls.Control owner)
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

      DateTime dateTime;
      // If the stored default does not parse as a date under the current culture, the box is
      // unchecked and the picker keeps its own starting value.
      if (DateTime.TryParse(formItem.DefaultValue, out dateTime))
      {
        datePickerDefault.Value = dateTime;
        checkBoxDefault.IsChecked = true;
      }
      else
      {
        checkBoxDefault.IsChecked = false;
      }

      // Must follow the checkbox assignment so that the picker's enabled state matches the loaded
      // value.
      UpdateDatePicker();

      textBoxCaption.Focus();
    }

    private void ReadFromControls()
    {
      formItem.Caption = textBoxCaption.Text;

      // With the box checked, the date is stored as a four-digit year, a zero-padded month and a
      // zero-padded day joined by hyphens; with it unchecked, the default is cleared.
      if (checkBoxDefault.IsChecked == true)
        formItem.DefaultValue = datePickerDefault.Value.ToString("yyyy-MM-dd");
      else
        formItem.DefaultValue = "";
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

    /// <summary>
    /// Click fires when the user toggles the box, not when WriteToControls sets IsChecked, which is
    /// why that method calls UpdateDatePicker itself.
    /// </summary>
    private void checkBoxDefault_Click(object sender, RoutedEventArgs e)
    {
      UpdateDatePicker();
    }

    private void UpdateDatePicker()
    {
      // The picker is enabled only while a default date is wanted; an indeterminate box counts as
      // unchecked.
      datePickerDefault.IsEnabled = checkBoxDefault.IsChecked == true;
    }

    #endregion
  }
}
