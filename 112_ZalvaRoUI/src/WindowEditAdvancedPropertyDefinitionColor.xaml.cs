/*
 * Modal dialog that edits the caption and default colour of one colour property definition in
 * place. A static Show opens it, Window_Loaded fills the caption box and colour selector from the
 * item, and the OK handler calls Accept, which writes the controls back into the item only when
 * Validate passes. Validation checks the caption only: it must be non-empty and must not equal the
 * caption of any other definition in items. Show returns true only after a successful Accept, so
 * any other close leaves the item unchanged by this dialog.
 */
namespace ZalvaRo.UI {
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class WindowEditAdvancedPropertyDefinitionColor : Window {
        /// <summary>
        /// The colour definition under edit; changes are written into this object, not into a copy
        /// held by the dialog.
        /// </summary>
        private NGAdvancedPropertyDefinitionColor item;
        /// <summary>
        /// Sibling definitions used for the duplicate-caption check; item itself may be among them.
        /// </summary>
        private IEnumerable<NGAdvancedPropertyDefinition> items;

        /// <summary>
        /// Backs Session with a default of null.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditAdvancedPropertyDefinitionColor), new UIPropertyMetadata(null));

        public WindowEditAdvancedPropertyDefinitionColor (NGAdvancedPropertyDefinitionColor item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session) {
            // Set before InitializeComponent so the value is present while the window content is
            // created.
            this.Session = session;
            this.item = item;
            this.items = items;
            InitializeComponent();
        }

        [Category("Common Properties")]
        public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

        public static bool Show (NGAdvancedPropertyDefinitionColor item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session) {
            // Without an owner the dialog is centred on the screen; a null or false ShowDialog
            // result both become false.
            return new WindowEditAdvancedPropertyDefinitionColor(item, items, session) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog() == true;
        }

        public static bool Show (NGAdvancedPropertyDefinitionColor item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session, Window owner) {
            return new WindowEditAdvancedPropertyDefinitionColor(item, items, session) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog() == true;
        }

        public static bool Show (NGAdvancedPropertyDefinitionColor item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session, Control owner) {
            // Looks up the parent window of the control and reuses the Window overload for
            // ownership and centring.
            return Show(item, items, session, NGUI.GetParentWindow(owner));
        }

        private bool Accept () {
            // Writing happens only after validation, so the item never receives a half-checked
            // caption.
            if (this.Validate()) {
                this.ReadFromControls();
                return true;
            }
            else return false;
        }

        private void WriteToControls () {
            this.textBoxCaption.Text = item.Caption;
            // Copies the stored default into the selector; ReadFromControls copies the selector's
            // value back unchanged.
            this.colorSelector.SelectedColor = this.item.DefaultValue;
        }

        private void ReadFromControls () {
            this.item.Caption = this.textBoxCaption.Text;
            this.item.DefaultValue = this.colorSelector.SelectedColor;
        }

        private bool Validate () {
            // Compares against the empty string only, so whitespace captions are accepted.
            if (this.textBoxCaption.Text == "") {
                MessageBox.Show((string)this.Resources["missingCaption"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.textBoxCaption.Focus();
                return false;
            }
            foreach (NGAdvancedPropertyDefinition item in this.items) {
                // The edited definition is excluded so that saving it with its current caption
                // succeeds; matches are exact and case-sensitive.
                if (item != this.item) {
                    if (item.Caption == this.textBoxCaption.Text) {
                        // The duplicate message is formatted with the conflicting caption, and
                        // focus returns to the caption box for correction.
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
                // Only a successful Accept sets DialogResult, which closes the window with a true
                // result.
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
