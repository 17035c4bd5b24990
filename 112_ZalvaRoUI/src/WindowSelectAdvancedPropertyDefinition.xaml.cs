/*
 * Lets the user pick one advanced property definition from a tree of categories and returns its
 * Id. The tree gets the categories on load. OK is accepted only when the selected node is a
 * definition rather than some other node, its PropertyType is listed in the '|'-separated
 * AllowedTypes, and its Id is not already in allItems. Only then is the Id copied into the `id`
 * field. Show returns that Id after a true dialog result, and null otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI {

    /// <summary>
    /// Window that allows to select an advanced property definition.
    /// </summary>
    public partial class WindowSelectAdvancedPropertyDefinition : Window {

        #region Dependency properties

        /// <summary>
        /// An empty string, the default, disables the type check in Validate.
        /// </summary>
        public static readonly DependencyProperty AllowedTypesProperty = DependencyProperty.Register("AllowedTypes", typeof(string), typeof(WindowSelectAdvancedPropertyDefinition), new UIPropertyMetadata(""));

        #endregion

        #region Private members

        /// <summary>
        /// Tree source assigned on load; definitions can sit beneath category nodes, which Validate
        /// refuses to accept.
        /// </summary>
        private NGAdvancedPropertyDefinitionCategories categories;
        /// <summary>
        /// Definitions already in use; picking one with the same Id is refused.
        /// </summary>
        private System.Collections.Generic.IEnumerable<NGAdvancedPropertyDefinition> allItems;
        /// <summary>
        /// Result of the dialog, overwritten from the selection once OK is accepted.
        /// </summary>
        private string id;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the window.
        /// </summary>
        /// <param name="categories">The categories of property definitions to choose from.</param>
        public WindowSelectAdvancedPropertyDefinition(NGAdvancedPropertyDefinitionCategories categories, string allowedTypes, string id, System.Collections.Generic.IEnumerable<NGAdvancedPropertyDefinition> allItems) : base() {
            InitializeComponent();
            this.categories = categories;
            this.AllowedTypes = allowedTypes;
            this.allItems = allItems;
            this.id = id;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the selected Id, or null when the dialog was not accepted.
        /// </summary>
        public static string Show(NGAdvancedPropertyDefinitionCategories categories, string allowedTypes, string id, System.Collections.Generic.IEnumerable<NGAdvancedPropertyDefinition> allItems) {
            WindowSelectAdvancedPropertyDefinition w = new WindowSelectAdvancedPropertyDefinition(categories, allowedTypes, id, allItems);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return w.ShowDialog() == true ? w.id : null;
        }

        /// <summary>
        /// Same as above, but centered on and owned by the given window.
        /// </summary>
        public static string Show(NGAdvancedPropertyDefinitionCategories categories, string allowedTypes, string id, System.Collections.Generic.IEnumerable<NGAdvancedPropertyDefinition> allItems, Window owner) {
            WindowSelectAdvancedPropertyDefinition w = new WindowSelectAdvancedPropertyDefinition(categories, allowedTypes, id, allItems);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return w.ShowDialog() == true ? w.id : null;
        }

        /// <summary>
        /// Uses the window that contains the given control as owner.
        /// </summary>
        public static string Show(NGAdvancedPropertyDefinitionCategories categories, string allowedTypes, string id, System.Collections.Generic.IEnumerable<NGAdvancedPropertyDefinition> allItems, System.Windows.Controls.Control owner) {
            return Show(categories, allowedTypes, id, allItems, NGUI.GetParentWindow(owner));
        }

        #endregion

        #region Properties

        public string AllowedTypes { 
            get {
                return (string)GetValue(AllowedTypesProperty);
            }
            set {
                SetValue(AllowedTypesProperty, value);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Copies the Id only after every check passed.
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
            this.treeViewProperty.ItemsSource = categories;
        }

        /// <summary>
        /// Read the controls to the project.
        /// </summary>
        private void ReadFromControls() {
            // The cast relies on Validate having confirmed that the selection is a definition.
            this.id = ((NGAdvancedPropertyDefinition)treeViewProperty.SelectedItem).Id;
        }

        /// <summary>
        /// Validate the user input.
        /// </summary>
        /// <returns><c>True</c> when the input is valid.</returns>
        private bool Validate() {
            // Rejects an empty selection as well as any node, such as a category, that is not a
            // definition.
            if(treeViewProperty.SelectedItem == null || !(treeViewProperty.SelectedItem is NGAdvancedPropertyDefinition)) {
                MessageBox.Show((string)this.Resources["noneSelected"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            // AllowedTypes "a|b" splits into "a" and "b", and a PropertyType equal to neither
            // gives -1 and is refused. A null AllowedTypes is not treated as empty and reaches
            // Split.
            if(AllowedTypes != "" && Array.IndexOf(AllowedTypes.Split('|'),((NGAdvancedPropertyDefinition)treeViewProperty.SelectedItem).PropertyType) == -1) {
                MessageBox.Show((string)this.Resources["illegalType"], this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            // Compares by Id; the message names the caption of the definition that already uses
            // it.
            foreach(NGAdvancedPropertyDefinition item in allItems) {
                if(item.Id == ((NGAdvancedPropertyDefinition)treeViewProperty.SelectedItem).Id) {
                    MessageBox.Show(string.Format((string)this.Resources["duplicate"], item.Caption), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            // The dialog stays open when a check fails.
            if(Accept()) {
                this.DialogResult = true;
            }
        }

        #endregion

        /// <summary>
        /// Fills the tree once the XAML elements exist.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            WriteToControls();
        }

    }

}
