/*
 * Lets the user choose one of the session's loaded eyecatcher plugins and shows that plugin's own
 * editor below the list. The combo box is filled once at construction. Update selects the plugin
 * whose name matches the name part of the item's value. A selection change writes the chosen name
 * back to the value and swaps in that plugin's edit control. Edit controls are cached by plugin
 * name for the lifetime of this control.
 */
namespace ZalvaRo.UI {
    using System.Windows;
    using System.Windows.Media.Animation;
    using System.Windows.Controls;
    using System.Collections.Generic;
    using Microsoft.Win32;




    /// <summary>
    /// Interaktionslogik für PropertyItemEyecatcherControl.xaml
    /// </summary>
    public partial class PropertyItemEyecatcherControl : UserControl, IPropertyItemControl {

        PropertyItemEyecatcher propertyItem;

        public PropertyItemEyecatcherControl() {
            InitializeComponent();
        }

        public PropertyItemEyecatcherControl(PropertyItemEyecatcher propertyItem) : this() {
            this.propertyItem = propertyItem;

            this.textBlockCaption.Text = propertyItem.Caption;
            // Requires the item's Session to be set already. Plugins loaded after this point do
            // not appear in the list.
            foreach (IPluginEyecatcher eyecatcher in propertyItem.Session.EyecatcherController.LoadedPlugins.Values) {
                this.comboBoxValue.Items.Add(eyecatcher);
            }            
            this.Loaded += (s, e) => {
                Update();
                this.propertyItem.ValueChanged += propertyItem_ValueChanged;
            };
            this.Unloaded += (s, e) => {
                this.propertyItem.ValueChanged -= propertyItem_ValueChanged;
            };
            Update();

        }

        void propertyItem_ValueChanged(PropertyItem i) {
            Update();
        }

        void Update() {
            string name = NG.LeftOfSeparator(propertyItem.Value, ',');
            foreach (IPluginEyecatcher eyecatcher in this.comboBoxValue.Items) {
                // The loop does not stop at a match, so if several plugins share a name, the last
                // one is selected.
                if (eyecatcher.Name == name) this.comboBoxValue.SelectedItem = eyecatcher;
            }
            // If no plugin matched the value, the first plugin is selected so the list is never
            // left empty when it has items.
            if (comboBoxValue.Items.Count > 0 && comboBoxValue.SelectedIndex == -1) comboBoxValue.SelectedIndex = 0;

        }

        Dictionary<string, FrameworkElement> editControls = new Dictionary<string, FrameworkElement> {
        };

        FrameworkElement GetEditControl(string key) {
            if (editControls.ContainsKey(key)) return editControls[key];

            // The plugin must implement IPluginEyecatcherUI, otherwise the cast throws. Each
            // plugin builds its editor against this same property item.
            FrameworkElement retval = ((IPluginEyecatcherUI)propertyItem.Session.EyecatcherController[key]).CreateEditControl(propertyItem);

            editControls[key] = retval;
            return retval;
        }

        private void buttonReset_Click(object sender, RoutedEventArgs e) {
            Reset();
        }

        private void comboBoxValue_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            string nameOld = NG.LeftOfSeparator(propertyItem.Value, ',');
            
            if (comboBoxValue.SelectedItem is IPluginEyecatcher eyecatcher ) {
                // Replaces the value with the bare plugin name, dropping anything after the comma.
                // For example, "A,x" becomes "B" when B is chosen, while choosing A again keeps
                // "A,x".
                if (nameOld != eyecatcher.Name) propertyItem.Value = eyecatcher.Name;
                nameOld = eyecatcher.Name;
            }
            
            
            // Only one plugin editor is shown at a time. With no plugin selected, the editor for
            // the name in the current value is used.
            gridEditControl.Children.Clear();
            gridEditControl.Children.Add(GetEditControl(nameOld));

        }

        public void Reset() {
            propertyItem.Reset();
        }
    }
}
