/*
 * Edits an integer advanced property definition in a modal dialog. On load the caption, default,
 * min, max and unit are copied from the definition into the controls. OK runs Validate: the
 * caption must be non-empty and unique among the other definitions, a default must be present, the
 * minimum must not exceed the maximum, and the default must lie within the bounds that are set.
 * Only after every check passes does ReadFromControls write the values back into the same
 * definition object and the dialog close with true. A dialog closed any other way leaves the
 * definition unchanged.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI {
    /// <summary>
    /// Window that allows to edit an integer advanced property definition.
    /// </summary>
    public partial class WindowEditAdvancedPropertyDefinitionInt : Window {

        #region Dependency properties

        /// <summary>
        /// Backing store for Session; the constructor sets it before InitializeComponent.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditAdvancedPropertyDefinitionInt), new UIPropertyMetadata(null));

        #endregion

        #region Private members

        /// <summary>
        /// Edited in place: ReadFromControls assigns directly to this object, so the caller sees
        /// the new values through its own reference.
        /// </summary>
        private NGAdvancedPropertyDefinitionInt item;
        /// <summary>
        /// Used only for the duplicate caption check; it may contain the edited definition itself,
        /// which the check skips by reference.
        /// </summary>
        private System.Collections.Generic.IEnumerable<NGAdvancedPropertyDefinition> items;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the window.
        /// </summary>
        /// <param name="item">The property definition to edit.</param>
        public WindowEditAdvancedPropertyDefinitionInt(NGAdvancedPropertyDefinitionInt item, System.Collections.Generic.IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session) : base() {
            this.Session = session;
            this.item = item;
            this.items = items;
            InitializeComponent();
        }

        #endregion

        #region XAML callbacks

        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// The dialog stays open when validation fails, with focus on the box that needs attention.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            if(Accept()) {
                this.DialogResult = true;
            }
        }

        #endregion

        #region Dependency properties

        /// <summary>
        /// Gets or sets the session.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns true only when OK passed validation and the definition was updated.
        /// </summary>
        public static bool Show(NGAdvancedPropertyDefinitionInt item, System.Collections.Generic.IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session) {
            WindowEditAdvancedPropertyDefinitionInt w = new WindowEditAdvancedPropertyDefinitionInt(item, items, session);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return w.ShowDialog() == true;
        }

        /// <summary>
        /// Same as above, but centered on and owned by the given window.
        /// </summary>
        public static bool Show(NGAdvancedPropertyDefinitionInt item, System.Collections.Generic.IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session, Window owner) {
            WindowEditAdvancedPropertyDefinitionInt w = new WindowEditAdvancedPropertyDefinitionInt(item, items, session);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return w.ShowDialog() == true;
        }

        /// <summary>
        /// Uses the window that contains the given control as owner.
        /// </summary>
        public static bool Show(NGAdvancedPropertyDefinitionInt item, System.Collections.Generic.IEnumerable<NGAdvancedPropertyDefinition> items, NGSession session, System.Windows.Controls.Control owner) {
            return Show(item, items, session, NGUI.GetParentWindow(owner));
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Validates first, so the definition is never partly updated with invalid input.
        /// </summary>
        private bool Accept() {
            if(Validate()) {
                ReadFromControls();
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Write project data to the controls.
        /// </summary>
        private void WriteToControls() {
            this.textBoxCaption.Text = item.Caption;
            // The min and max boxes may stay empty; their values are copied back as they are, so
            // an empty box stores no bound.
            this.textBoxDefaultValue.Value = item.DefaultValue;
            this.textBoxMinValue.Value = item.MinValue;
            this.textBoxMaxValue.Value = item.MaxValue;
            this.textBoxUnit.Text = item.Unit;
        }

        /// <summary>
        /// Read the controls to the project.
        /// </summary>
        private void ReadFromControls() {
            item.Caption = textBoxCaption.Text;
            // Validate has already rejected an empty default, so this cast always finds a value.
            item.DefaultValue = (int)this.textBoxDefaultValue.Value;
            item.MinValue = this.textBoxMinValue.Value;
            item.MaxValue = this.textBoxMaxValue.Value;
            item.Unit = this.textBoxUnit.Text;
        }

        /// <summary>
        /// Validate the user input.
        /// </summary>
        /// <returns><c>True</c> when the input is valid.</returns>
        private bool Validate() {
            // Only a truly empty caption is rejected; a caption of spaces passes.
            if(this.textBoxCaption.Text == "") {
                MessageBox.Show((string)this.Resources["missingCaption"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.textBoxCaption.Focus();
                return false;
            }
            // The loop variable shadows the field, so this.item names the edited definition. The
            // comparison is exact and case sensitive, so "Size" and "size" can coexist.
            foreach(NGAdvancedPropertyDefinition item in items) {
                if(item != this.item && item.Caption == textBoxCaption.Text) {
                    MessageBox.Show(string.Format((string)this.Resources["duplicateCaption"], item.Caption), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    this.textBoxCaption.Focus();
                    return false;
                }
            }
            // From here on the default box is known to hold a value, which the bound checks below
            // rely on.
            if(!textBoxDefaultValue.Value.HasValue) {
                MessageBox.Show((string)this.Resources["illegalDefaultValue"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.textBoxDefaultValue.Focus();
                return false;
            }
            // Checked only when both bounds are set; equal bounds such as 5 and 5 are allowed.
            if(this.textBoxMinValue.Value.HasValue) {
                if(this.textBoxMaxValue.Value.HasValue) {
                    if(this.textBoxMinValue.Value.Value > this.textBoxMaxValue.Value.Value) {
                        MessageBox.Show((string)this.Resources["minValueExceedsMaxValue"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        this.textBoxMinValue.Focus();
                        return false;
                    }
                }
            }
            // Each bound is checked on its own. With min 1, max 10 and default 0 the first check
            // fails; with default 11 the second one fails.
            if(this.textBoxMinValue.Value.HasValue) {
                if(this.textBoxDefaultValue.Value.Value < this.textBoxMinValue.Value.Value) {
                    MessageBox.Show((string)this.Resources["defaultValueSmallerThanMinValue"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    this.textBoxDefaultValue.Focus();
                    return false;
                }
            }
            if(this.textBoxMaxValue.Value.HasValue) {
                if(this.textBoxDefaultValue.Value.Value > this.textBoxMaxValue.Value.Value) {
                    MessageBox.Show((string)this.Resources["defaultValueLargerThanMaxValue"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    this.textBoxDefaultValue.Focus();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Controls are filled once the XAML elements exist.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(this, false);
        }

        #endregion

    }

}
