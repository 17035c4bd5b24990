/*
 * Lets the user enter or edit one string that must be non-empty and must not already be in a given
 * list. A static Show overload builds the window, shows it modally, and returns the accepted text,
 * or null when the dialog is not confirmed. On load the current text is placed in the text box. OK
 * runs Validate and then ReadFromControls, and only closes the dialog when validation passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI {
    public partial class WindowEditItem : Window {

        #region Edit data

        /// <summary>
        /// The text being edited, where null means a new entry. It is replaced by the text box
        /// content only when OK passes validation, so Show returns the new text after OK.
        /// </summary>
        private string item;
        /// <summary>
        /// Existing entries used for the duplicate check; this class only reads it.
        /// </summary>
        private IList<string> items;

        #endregion

        /// <summary>
        /// Create a new instance
        /// </summary>
        public WindowEditItem(string item, IList<string> items) {
            this.item = item;
            this.items = items;
            InitializeComponent();
        }

        #region Static methods

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public static string Show(string item, IList<string> items) {
            WindowEditItem d = new WindowEditItem(item, items);
            d.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Null means the dialog was closed without OK, so callers cannot get back an edited
            // value after a cancel.
            if (d.ShowDialog() != true) return null; else return d.item;
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public static string Show(string item, IList<string> items, Window owner) {
            WindowEditItem d = new WindowEditItem(item, items);
            d.Owner = owner;
            d.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (d.ShowDialog() != true) return null; else return d.item;
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public static string Show(string item, IList<string> items, Control owner) {
            return Show(item, items, NGUI.GetParentWindow(owner));
        }

        #endregion

        #region User input

        private bool Accept() {
            if (Validate()) {
                ReadFromControls();
                return true;
            } else return false;
        }

        /// <summary>
        /// Initializes the controls.
        /// </summary>
        private void WriteToControls() {
            // A null item switches the window title and caption to the "new" resource text and
            // leaves the text box empty.
            if (item == null) {
                this.Title = (string)FindResource("new");
                textBlockCaption.Text = (string)FindResource("new");
            } else {
                textBoxItem.Text = item;
                textBoxItem.SelectAll();
            }
            textBoxItem.Focus();
        }

        /// <summary>
        /// Reads the item from the controls.
        /// </summary>
        private void ReadFromControls() {
            item = textBoxItem.Text;
        }

        private bool Validate() {
            // Only an exactly empty string is rejected; text made only of spaces passes this
            // check.
            if (textBoxItem.Text == string.Empty) {
                MessageBox.Show(string.Format((string)FindResource("empty"), textBoxItem.Text), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxItem.Focus();
                textBoxItem.SelectAll();
                return false;
            }
            // Text that is in the list is rejected unless it equals the original item, so keeping
            // the current name is allowed. For example, with item "a" and items {"a","b"}, "a"
            // passes and "b" fails; matching uses the list's own Contains.
            if (items.Contains(textBoxItem.Text) && item != textBoxItem.Text) {
                MessageBox.Show(string.Format((string)FindResource("duplicate"), textBoxItem.Text), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxItem.Focus();
                textBoxItem.SelectAll();
                return false;
            }
            return true;
        }

        #endregion

        #region Controls

        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            // On failed validation DialogResult stays unset, so the window stays open with the
            // text box focused and selected for correction.
            if (Accept()) {
                DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            WriteToControls();
        }
        
        #endregion
    }
}
