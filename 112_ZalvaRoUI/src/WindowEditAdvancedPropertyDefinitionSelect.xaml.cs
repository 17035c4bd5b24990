/*
 * Modal dialog that edits a select property definition in place: its caption, its list of option
 * values and which option is the default. Window_Loaded turns each stored value into a list box
 * option, marking the one equal to the current default; the OK handler runs Accept, which
 * validates the caption and the options and only then rebuilds the item's value list from the list
 * box. The items sequence is used only to reject a caption that another definition already uses.
 * Show returns true only after a successful Accept, and only then is the item modified.
 */
namespace ZalvaRo.UI {
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class WindowEditAdvancedPropertyDefinitionSelect : Window {
        /// <summary>
        /// The select definition being edited; its Values list is cleared and refilled in place by
        /// ReadFromControls.
        /// </summary>
        private NGAdvancedPropertyDefinitionSelect item;
        /// <summary>
        /// Definitions checked for caption clashes; item itself may appear and is skipped.
        /// </summary>
        private IEnumerable<NGAdvancedPropertyDefinition> items;

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditAdvancedPropertyDefinitionSelect), new UIPropertyMetadata(null));

        public WindowEditAdvancedPropertyDefinitionSelect (NGAdvancedPropertyDefinitionSelect item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session) {
            // Session is stored before InitializeComponent so it is available while the window
            // content is built.
            this.Session = session;
            this.item = item;
            this.items = items;
            InitializeComponent();
        }

        [Category("Common Properties")]
        public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

        public static bool Show (NGAdvancedPropertyDefinitionSelect item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session) {
            // ShowDialog yields a nullable bool; only an explicit true counts as accepted.
            return new WindowEditAdvancedPropertyDefinitionSelect(item, items, session) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog() == true;
        }

        public static bool Show (NGAdvancedPropertyDefinitionSelect item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session, Window owner) {
            return new WindowEditAdvancedPropertyDefinitionSelect(item, items, session) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog() == true;
        }

        public static bool Show (NGAdvancedPropertyDefinitionSelect item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session, Control owner) {
            // Delegates to the Window overload using the window that hosts the control.
            return Show(item, items, session, NGUI.GetParentWindow(owner));
        }

        private bool Accept () {
            // Validate runs first so item.Values is never cleared when the input is rejected.
            if (this.Validate()) {
                this.ReadFromControls();
                return true;
            }
            else return false;
        }

        private void WriteToControls () {
            this.textBoxCaption.Text = item.Caption;
            // Clearing first keeps options from piling up if this method runs more than once.
            this.listBoxOptions.Items.Clear();
            foreach (string value in this.item.Values) {
                // Each option is marked default by string equality, so with Values {"A", "B"} and
                // DefaultValue "B" only B is marked; repeated equal values would all be marked.
                this.listBoxOptions.Items.Add(new ListBoxAdvancedPropertyDefintionSelectOption { Caption = value, IsDefault = value == this.item.DefaultValue });
            }
        }

        private void ReadFromControls () {
            this.item.Caption = this.textBoxCaption.Text;
            // The list is rebuilt from the list box in display order, so order and removals in the
            // box carry over to the item.
            this.item.Values.Clear();
            foreach (ListBoxAdvancedPropertyDefintionSelectOption option in this.listBoxOptions.Items) {
                this.item.Values.Add(option.Caption);
                if (option.IsDefault) {
                    // DefaultValue is reassigned for every marked option, so if several are marked
                    // the last one in the list wins.
                    this.item.DefaultValue = option.Caption;
                }
            }
        }

        private bool Validate () {
            // Only an exactly empty caption is refused.
            if (this.textBoxCaption.Text == "") {
                MessageBox.Show((string)this.Resources["missingCaption"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.textBoxCaption.Focus();
                return false;
            }
            foreach (NGAdvancedPropertyDefinition item in this.items) {
                // Skips the edited item so its unchanged caption is not flagged; caption matching
                // is case-sensitive.
                if (item != this.item) {
                    if (item.Caption == this.textBoxCaption.Text) {
                        MessageBox.Show(string.Format((string)this.Resources["duplicateCaption"], item.Caption), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        this.textBoxCaption.Focus();
                        return false;
                    }
                }
            }
            // At least one option is required; this message leaves focus where it was.
            if (this.listBoxOptions.Items.Count == 0) {
                MessageBox.Show((string)this.Resources["missingValues"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            bool hasDefaultValue = false;
            // Scans all options for a default mark; any one mark satisfies the check.
            foreach (ListBoxAdvancedPropertyDefintionSelectOption option in this.listBoxOptions.Items) {
                if (option.IsDefault) {
                    hasDefaultValue = true;
                }
            }
            if (!hasDefaultValue) {
                MessageBox.Show((string)this.Resources["missingDefaultValue"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            return true;
        }

        private void buttonCancel_Click (object sender, RoutedEventArgs e) {
        }

        private void buttonOK_Click (object sender, RoutedEventArgs e) {
            if (this.Accept()) {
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
