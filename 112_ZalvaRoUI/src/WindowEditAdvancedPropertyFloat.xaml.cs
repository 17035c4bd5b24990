/*
 * Modal dialog that edits a floating-point property definition in place: caption, unit, decimal
 * precision, default value and optional minimum and maximum. Window_Loaded offers precisions 1 to
 * 5, applies the stored precision to the three number boxes and fills every control from the item;
 * changing the precision later reapplies it to those boxes. The OK handler runs Accept, which
 * validates the caption, the presence of a default and the order of minimum, default and maximum,
 * and only then writes the controls back into the item. Show returns true only after a successful
 * Accept, so the item changes only in that case.
 */
namespace ZalvaRo.UI {
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class WindowEditAdvancedPropertyDefinitionFloat : Window {
        /// <summary>
        /// The float definition under edit; ReadFromControls writes into this object directly.
        /// </summary>
        private NGAdvancedPropertyDefinitionFloat item;
        /// <summary>
        /// Other definitions whose captions must not be repeated; item itself may be included and
        /// is skipped.
        /// </summary>
        private IEnumerable<NGAdvancedPropertyDefinition> items;

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditAdvancedPropertyDefinitionFloat), new UIPropertyMetadata(null));

        public WindowEditAdvancedPropertyDefinitionFloat (NGAdvancedPropertyDefinitionFloat item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session) {
            // Assigned before InitializeComponent so the session is present while the window
            // content is built.
            this.Session = session;
            this.item = item;
            this.items = items;
            InitializeComponent();
        }

        [Category("Common Properties")]
        public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

        public static bool Show (NGAdvancedPropertyDefinitionFloat item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session) {
            // A null or false result from ShowDialog both turn into false.
            return new WindowEditAdvancedPropertyDefinitionFloat(item, items, session) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog() == true;
        }

        public static bool Show (NGAdvancedPropertyDefinitionFloat item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session, Window owner) {
            return new WindowEditAdvancedPropertyDefinitionFloat(item, items, session) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog() == true;
        }

        public static bool Show (NGAdvancedPropertyDefinitionFloat item, IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session, Control owner) {
            // Uses the window containing the control as owner through the Window overload.
            return Show(item, items, session, NGUI.GetParentWindow(owner));
        }

        private bool Accept () {
            // Writing only after validation means the cast of the default value in
            // ReadFromControls always sees a value.
            if (this.Validate()) {
                this.ReadFromControls();
                return true;
            }
            else return false;
        }

        private void WriteToControls () {
            // The only precisions offered are 1 to 5.
            this.comboBoxPrecision.ItemsSource = new int[] { 1, 2, 3, 4, 5 };
            this.comboBoxPrecision.SelectedValue = item.Precision;
            // Precision is given to all three number boxes before their values are assigned below.
            this.textBoxDefaultValue.Precision = item.Precision;
            this.textBoxMinValue.Precision = item.Precision;
            this.textBoxMaxValue.Precision = item.Precision;
            this.textBoxCaption.Text = item.Caption;
            this.textBoxDefaultValue.Value = this.item.DefaultValue;
            this.textBoxMinValue.Value = this.item.MinValue;
            this.textBoxMaxValue.Value = this.item.MaxValue;
            this.textBoxUnit.Text = this.item.Unit;
        }

        private void ReadFromControls () {
            this.item.Caption = this.textBoxCaption.Text;
            // Validate has rejected a missing default, so the nullable value is cast to double;
            // minimum and maximum stay nullable because they are optional.
            this.item.DefaultValue = (double)this.textBoxDefaultValue.Value;
            this.item.MinValue = this.textBoxMinValue.Value;
            this.item.MaxValue = this.textBoxMaxValue.Value;
            // The selected precision is stored as an int taken from the 1 to 5 list.
            this.item.Precision = (int)this.comboBoxPrecision.SelectedValue;
            this.item.Unit = this.textBoxUnit.Text;
        }

        private bool Validate () {
            // Only an exactly empty caption is rejected.
            if (this.textBoxCaption.Text == "") {
                MessageBox.Show((string)this.Resources["missingCaption"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.textBoxCaption.Focus();
                return false;
            }
            foreach (NGAdvancedPropertyDefinition item in this.items) {
                // Excluding the edited item lets it keep its caption; the comparison is
                // case-sensitive.
                if (item != this.item) {
                    if (item.Caption == this.textBoxCaption.Text) {
                        MessageBox.Show(string.Format((string)this.Resources["duplicateCaption"], item.Caption), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        this.textBoxCaption.Focus();
                        return false;
                    }
                }
            }
            // The default must hold a number, while minimum and maximum may stay empty.
            if (!this.textBoxDefaultValue.Value.HasValue) {
                MessageBox.Show((string)this.Resources["illegalDefaultValue"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.textBoxDefaultValue.Focus();
                return false;
            }
            // Applies only when both bounds are set: minimum 5 with maximum 3 is refused, while
            // equal bounds such as 3 and 3 pass; this check comes before the default range checks,
            // so its message shows first.
            if (this.textBoxMinValue.Value.HasValue && this.textBoxMaxValue.Value.HasValue && this.textBoxMinValue.Value.Value > this.textBoxMaxValue.Value.Value) {
                MessageBox.Show((string)this.Resources["minValueExceedsMaxValue"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.textBoxMinValue.Focus();
                return false;
            }
            // Lifted comparison of nullable doubles: with minimum 3, a default of 2 is refused and
            // a default of exactly 3 is allowed.
            if (this.textBoxMinValue.Value.HasValue && this.textBoxDefaultValue.Value < this.textBoxMinValue.Value) {
                MessageBox.Show((string)this.Resources["defaultValueSmallerThanMinValue"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.textBoxDefaultValue.Focus();
                return false;
            }
            // With maximum 10, a default of 10.5 is refused and 10 is allowed; an empty maximum
            // skips the check.
            if (this.textBoxMaxValue.Value.HasValue && this.textBoxDefaultValue.Value > this.textBoxMaxValue.Value) {
                MessageBox.Show((string)this.Resources["defaultValueLargerThanMaxValue"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.textBoxDefaultValue.Focus();
                return false;
            }
            return true;
        }

        private void buttonCancel_Click (object sender, RoutedEventArgs e) {
        }

        private void buttonOK_Click (object sender, RoutedEventArgs e) {
            if (this.Accept()) {
                // DialogResult is set only after Accept succeeds, which closes the dialog with
                // true; otherwise it stays open.
                this.DialogResult = true;
            }
        }

        private void Window_Loaded (object sender, RoutedEventArgs e) {
            this.WriteToControls();
        }

        private void CommandBindingHelp_Executed (object sender, ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(this, false);
        }

        private void comboBoxPrecision_SelectionChanged (object sender, SelectionChangedEventArgs e) {
            // SelectedValue can be null when nothing is selected, and the int casts below need a
            // value.
            if (this.comboBoxPrecision.SelectedValue != null) {
                this.textBoxDefaultValue.Precision = (int)this.comboBoxPrecision.SelectedValue;
                this.textBoxMinValue.Precision = (int)this.comboBoxPrecision.SelectedValue;
                this.textBoxMaxValue.Precision = (int)this.comboBoxPrecision.SelectedValue;
                // Each Value is assigned to itself right after its box receives the new precision,
                // so every box is given its current value again under that precision.
                this.textBoxDefaultValue.Value = this.textBoxDefaultValue.Value;
                this.textBoxMinValue.Value = this.textBoxMinValue.Value;
                this.textBoxMaxValue.Value = this.textBoxMaxValue.Value;
            }
        }
    }
}
