/*
 * A modal dialog edits an NGCustomField's caption, mandatory flag and field type in place,
 * checking the caption against the other fields in items. The constructor only stores the field
 * and list, and Window_Loaded copies the field into the controls. OK runs Validate and then
 * ReadFromControls, so the field is only changed once the input passes. Each Show overload returns
 * true only when the dialog closes through OK. Picking a radio button calls UpdateLabel, which
 * reshapes the caption box and mandatory checkbox for the Info type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI {
  public partial class WindowEditCustomerField : Window {
    /// <summary>
    /// Every other field in the list, used only to reject a new caption that is already taken.
    /// </summary>
    private IEnumerable<NGCustomField> items;
    /// <summary>
    /// The field being edited; it is written back directly, so the caller sees the changes after
    /// Show returns true.
    /// </summary>
    private NGCustomField customerField;

    public WindowEditCustomerField(NGCustomField customerField, IEnumerable<NGCustomField> items) {
      this.items = items;
      this.customerField = customerField;
      InitializeComponent();
    }

    public static bool Show(NGCustomField customerField, IEnumerable<NGCustomField> items) {
      var window = new WindowEditCustomerField(customerField, items);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      return window.ShowDialog() == true;
    }
    public static bool Show(NGCustomField customerField, IEnumerable<NGCustomField> items, Window owner) {
      var window = new WindowEditCustomerField(customerField, items);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      return window.ShowDialog() == true;
    }
    public static bool Show(NGCustomField customerField, IEnumerable<NGCustomField> items, Control owner) {
      // Looks up the window holding the given control and passes it on as owner, so the dialog
      // centres over that window.
      return WindowEditCustomerField.Show(customerField, items, NGUI.GetParentWindow(owner));
    }

    private bool Accept() {
      if (Validate()) {
        ReadFromControls();
        return true;
      }
      return false;
    }
    private void WriteToControls() {
      textBoxCaption.Text = this.customerField.Caption;
      checkBoxMandatory.IsChecked = this.customerField.Mandatory;
      // Any type besides CheckBox, TextArea and Info is shown as Text; saving the dialog then
      // stores Text for it.
      switch (customerField.FieldType) {
        case NGCustomField.FieldTypes.CheckBox:
          radioButtonCheckBox.IsChecked = true;
          break;
        case NGCustomField.FieldTypes.TextArea:
          radioButtonTextArea.IsChecked = true;
          break;
        case NGCustomField.FieldTypes.Info:
          radioButtonInfo.IsChecked = true;
          break;
        default:
          radioButtonText.IsChecked = true;
          break;
      }
      // Runs after the mandatory box is set, so an Info field always shows it unchecked and
      // disabled, and saving writes Mandatory false.
      UpdateLabel();
    }
    private void ReadFromControls() {
      customerField.Caption = textBoxCaption.Text;
      customerField.Mandatory = this.checkBoxMandatory.IsChecked == true;
      // The radio buttons are in one group, so at most one of these assignments applies; if none
      // is checked, FieldType keeps its old value.
      if(this.radioButtonCheckBox.IsChecked == true) this.customerField.FieldType = NGCustomField.FieldTypes.CheckBox;
      if(this.radioButtonText.IsChecked == true) this.customerField.FieldType = NGCustomField.FieldTypes.Text;
      if(this.radioButtonTextArea.IsChecked == true) this.customerField.FieldType = NGCustomField.FieldTypes.TextArea;
      if(this.radioButtonInfo.IsChecked == true) this.customerField.FieldType = NGCustomField.FieldTypes.Info;
    }
    private bool Validate() {
      // A caption that is only spaces is not empty and still passes.
      if(this.textBoxCaption.Text == "") {
        MessageBox.Show((string)Resources["missingCaption"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        this.textBoxCaption.Focus();
        this.textBoxCaption.SelectAll();
        return false;
      }
      // The duplicate check only runs when the caption changed, because the edited field may be in
      // items and would match its own unchanged caption. For example, with a field captioned
      // "Phone" and another item captioned "Email", keeping "Phone" passes, but typing "Email" is
      // rejected. The comparison is case-sensitive.
      if(this.customerField.Caption != this.textBoxCaption.Text) {
        foreach(var item in this.items) {
          if(item.Caption == this.textBoxCaption.Text) {
            MessageBox.Show(string.Format((string)this.Resources["duplicateCaption"], this.textBoxCaption.Text), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            this.textBoxCaption.Focus();
            this.textBoxCaption.SelectAll();
            return false;
          }
        }
      }
      return true;
    }

    private void buttonCancel_Click(object sender, RoutedEventArgs e) {

    }
    private void buttonOK_Click(object sender, RoutedEventArgs e) {
      if (Accept())
        this.DialogResult = true;
    }
    private void Window_Loaded(object sender, RoutedEventArgs e) {
      WriteToControls();
    }

    private void radioButton_Click(object sender, RoutedEventArgs e) {
      UpdateLabel();
    }
    private void UpdateLabel() {
      if(this.radioButtonInfo.IsChecked == true) {
        this.labelInfo.Content = (string)this.Resources["labelText"];
        // Info fields cannot be mandatory, so the box is also cleared; switching back to another
        // type does not restore the old tick.
        this.checkBoxMandatory.IsEnabled = false;
        this.checkBoxMandatory.IsChecked = false;
        this.textBoxCaption.Height = 60;
        this.textBoxCaption.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
        this.textBoxCaption.TextWrapping = TextWrapping.Wrap;
      } else {
        this.labelInfo.Content = (string)this.Resources["labelCaption"];
        this.checkBoxMandatory.IsEnabled = true;
        // NaN restores automatic height after the fixed 60 used for Info text.
        this.textBoxCaption.Height = double.NaN;
        this.textBoxCaption.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
        this.textBoxCaption.TextWrapping = TextWrapping.NoWrap;
      }
    }
  }
}
