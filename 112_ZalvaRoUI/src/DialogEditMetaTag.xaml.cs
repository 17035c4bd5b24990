/*
 * Lets the user add or edit a meta tag name and content, checking the name against reserved and
 * already used names. The static Show overloads open the window modally and return the edited or
 * newly created tag after OK, or null otherwise. On load the combo box gets the current values and
 * a fixed set of suggested names. OK runs Validate, which also trims the name, and then
 * ReadFromControls, which writes the values into the tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ZalvaRo.UI {
    public partial class WindowEditMetaTag : Window {
    
        #region Edit data

        /// <summary>
        /// The tag being edited, or null when adding; after OK it holds the result returned by
        /// Show.
        /// </summary>
        private EditorMetaTags.MetaTag metaTag;
        private List<EditorMetaTags.MetaTag> existingMetaTags;
        private List<string> predefinedMetaTags;
        /// <summary>
        /// Suggested names for the combo box; the user may still type any other name.
        /// </summary>
        private string[] names = new string[] { "application-name", "author", "copyright", "pics-label" }; 

        #endregion
     
        /// <summary>
        /// Create a new instance
        /// </summary>
        public WindowEditMetaTag(EditorMetaTags.MetaTag metaTag, List<EditorMetaTags.MetaTag> existingMetaTags, List<string> predefinedMetaTags) {
            this.metaTag = metaTag;
            this.existingMetaTags = existingMetaTags;
            this.predefinedMetaTags = predefinedMetaTags;
            InitializeComponent();
        }

        #region Static methods

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public static EditorMetaTags.MetaTag Show(EditorMetaTags.MetaTag metaTag, List<EditorMetaTags.MetaTag> existingMetaTags, List<string> predefinedMetaTags) {
            WindowEditMetaTag d = new WindowEditMetaTag(metaTag, existingMetaTags, predefinedMetaTags);
            d.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // On OK this is the same object that was passed in, now changed, or a new one when
            // null was passed.
            if (d.ShowDialog() != true) return null; else return d.metaTag;
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public static EditorMetaTags.MetaTag Show(EditorMetaTags.MetaTag metaTag, List<EditorMetaTags.MetaTag> existingMetaTags, List<string> predefinedMetaTags, Window owner) {
            WindowEditMetaTag d = new WindowEditMetaTag(metaTag, existingMetaTags, predefinedMetaTags);
            d.Owner = owner;
            d.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (d.ShowDialog() != true) return null; else return d.metaTag;
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public static EditorMetaTags.MetaTag Show(EditorMetaTags.MetaTag metaTag, List<EditorMetaTags.MetaTag> existingMetaTags, List<string> predefinedMetaTags, Control owner) {
            return Show(metaTag, existingMetaTags, predefinedMetaTags, NGUI.GetParentWindow(owner));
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
            if (metaTag != null) {
                comboBoxName.Text = metaTag.Name;
                textBoxContent.Text = metaTag.Content;
            }
            foreach (string name in names) {
                comboBoxName.Items.Add(name);
            }
            comboBoxName.Focus();
        }

        /// <summary>
        /// Reads the meta tag from the controls.
        /// </summary>
        private void ReadFromControls() {
            // For a new tag an object is created here; an existing tag is changed in place, so the
            // caller's instance is updated only after OK.
            if (metaTag == null) metaTag = new EditorMetaTags.MetaTag();
            metaTag.Name = comboBoxName.Text;
            metaTag.Content = textBoxContent.Text;
        }

        private bool Validate() {
            // The trimmed name is written back to the combo box, so both the checks below and
            // ReadFromControls use it. The content text is neither trimmed nor checked.
            comboBoxName.Text = comboBoxName.Text.Trim();
            if (comboBoxName.Text == "") {
                MessageBox.Show((string)FindResource("emptyName"), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                comboBoxName.Focus();
                return false;
            }
            // Names in the predefined list are refused whatever their letter case; "Author"
            // matches a predefined "author".
            foreach (string predefinedName in predefinedMetaTags) {
                if (predefinedName.Equals(comboBoxName.Text, StringComparison.InvariantCultureIgnoreCase)) {
                    MessageBox.Show(string.Format((string)FindResource("predefinedTag"), predefinedName), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    comboBoxName.Focus();
                    return false;
                }
            }
            // Names of existing tags are refused, ignoring case, unless it is the name the edited
            // tag already has.
            foreach (EditorMetaTags.MetaTag mt in existingMetaTags) {
                if (mt.Name.Equals(comboBoxName.Text, StringComparison.InvariantCultureIgnoreCase)) {
                    // Editing a tag "Author" and typing "author" passes, because it matches the
                    // tag's own name; typing "keywords" when another tag is named "Keywords"
                    // fails.
                    if (metaTag == null || !metaTag.Name.Equals(mt.Name, StringComparison.InvariantCultureIgnoreCase)) {
                        MessageBox.Show(string.Format((string)FindResource("existingTag"), mt.Name), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        comboBoxName.Focus();
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion

        #region Controls

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(this, false);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            // If validation fails the dialog stays open and focus returns to the name box.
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
