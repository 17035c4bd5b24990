/*
 * Modal dialog that edits the caption and the true/false default of one boolean property
 * definition in place. A static Show builds and opens it, Window_Loaded copies the item into the
 * caption box and checkbox, and the OK handler runs Accept, which validates first and only then
 * copies the controls back into the item. The items sequence is used only to reject a caption that
 * another definition already has. Show returns true only after a successful Accept, so a false
 * result means this dialog did not modify the item.
 */
namespace ZalvaRo.UI {
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class WindowEditAdvancedPropertyDefinitionBool : Window {
        /// <summary>
        /// The definition being edited; ReadFromControls writes straight into this object, so the
        /// caller sees the new values through its own reference.
        /// </summary>
        private NGAdvancedPropertyDefinitionBool item;
        /// <summary>
        /// Definitions whose captions the edited caption must not repeat; it may contain item
        /// itself, which Validate skips.
        /// </summary>
        private IEnumerable<NGAdvancedPropertyDefinition> items;

        /// <summary>
        /// Backs the Session property, registered with a null default.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditAdvancedPropertyDefinitionBool), new UIPropertyMetadata(null));

        public WindowEditAdvancedPropertyDefinitionBool (NGAdvancedPropertyDefinitionBool item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session) {
            // Session is assigned before InitializeComponent, so it already holds the caller's
            // session while the window content is built.
            this.Session = session;
            this.item = item;
            this.items = items;
            InitializeComponent();
        }

        [Category("Common Properties")]
        public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

        public static bool Show (NGAdvancedPropertyDefinitionBool item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session) {
            // ShowDialog returns a nullable bool; comparing with true maps both false and null,
            // meaning the window closed without OK, to false.
            return new WindowEditAdvancedPropertyDefinitionBool(item, items, session) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog() == true;
        }

        public static bool Show (NGAdvancedPropertyDefinitionBool item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session, Window owner) {
            return new WindowEditAdvancedPropertyDefinitionBool(item, items, session) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog() == true;
        }

        public static bool Show (NGAdvancedPropertyDefinitionBool item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session, Control owner) {
            // Resolves the window that contains the given control and delegates to the Window
            // overload, so the dialog is centred on that window.
            return Show(item, items, session, NGUI.GetParentWindow(owner));
        }

        private bool Accept () {
            // Validation runs before any write, so a rejected attempt leaves item exactly as it
            // was.
            if (this.Validate()) {
                this.ReadFromControls();
                return true;
            }
            else return false;
        }

        private void WriteToControls () {
            this.textBoxCaption.Text = item.Caption;
            this.checkboxDefaultValue.IsChecked = this.item.DefaultValue;
        }

        private void ReadFromControls () {
            this.item.Caption = this.textBoxCaption.Text;
            // IsChecked is nullable; an indeterminate null state is stored as false.
            this.item.DefaultValue = this.checkboxDefaultValue.IsChecked == true;
        }

        private bool Validate () {
            // Only an exactly empty caption is rejected; a caption made only of spaces passes this
            // check.
            if (this.textBoxCaption.Text == "") {
                MessageBox.Show((string)this.Resources["missingCaption"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.textBoxCaption.Focus();
                return false;
            }
            foreach (NGAdvancedPropertyDefinition item in this.items) {
                // Skips the edited definition so that keeping its own caption is not reported as a
                // duplicate; the following string comparison is case-sensitive, so "Size" and
                // "size" count as different captions.
                if (item != this.item) {
                    if (item.Caption == this.textBoxCaption.Text) {
                        MessageBox.Show(string.Format((string)this.Resources["duplicateCaption"], item.Caption), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        this.textBoxCaption.Focus();
                        return false;
                    }
                }
            }
            return true;
        }

        private void buttonCancel_Click (object sender, RoutedEventArgs e) {
        }

        private void buttonOK_Click (object sender, RoutedEventArgs e) {
            if (this.Accept()) {
                // Setting DialogResult closes the modal dialog with a true result; when Accept
                // fails the window stays open for correction.
                this.DialogResult = true;
            }
        }

        private void Window_Loaded (object sender, RoutedEventArgs e) {
            this.WriteToControls();
        }

        private void CommandBindingHelp_Executed (object sender, ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(this, false);
        }
    }
}
