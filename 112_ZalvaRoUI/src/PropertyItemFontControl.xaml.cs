/*
 * Keeps a PropertyItemFont and a font editor in step. Update copies the item's font into the
 * editor's SelectedFont. The editor's PropertyChanged event carries user changes back to the item.
 * The item's ValueChanged is observed only while the control is loaded, and a refresh on Loaded
 * catches changes made while it was unloaded.
 */
namespace ZalvaRo.UI {
    using System;
    using System.Windows;
    using System.Windows.Media.Animation;
    using System.Windows.Controls;
    using Microsoft.Win32;




    /// <summary>
    /// Interaktionslogik für PropertyItemFontControl.xaml
    /// </summary>
    public partial class PropertyItemFontControl : UserControl, IPropertyItemControl {

        public PropertyItemFont PropertyItem { get; set; }

        public PropertyItemFontControl() {
            InitializeComponent();
        }

        public PropertyItemFontControl(PropertyItemFont propertyItem) : this() {
            this.PropertyItem = propertyItem;
            // The editor's Session is bound to the item's Session, so the editor follows it if it
            // changes.
            this.editorFont.SetBinding(EditorFont.SessionProperty, new System.Windows.Data.Binding("Session") { Source = propertyItem });
            this.textBlockCaption.Text = propertyItem.Caption;
            
            this.Loaded += (s, e) => {
                Update();
                this.PropertyItem.ValueChanged += propertyItem_ValueChanged;
            };
            this.Unloaded += (s, e) => {
                this.PropertyItem.ValueChanged -= propertyItem_ValueChanged;
            };
            // Shows the current font immediately, before the control is loaded.
            Update();
        }

        private void buttonReset_Click(object sender, RoutedEventArgs e) {
            Reset();
        }

        void propertyItem_ValueChanged(PropertyItem item) {
            Update();
        }

        void Update() {
            editorFont.SelectedFont = PropertyItem.Value;
        }

        public void Reset() {
            PropertyItem.Reset();
        }

        private void editorFont_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // Only the SelectedFont property is handled, and every other property notification is
            // ignored.
            if (e.PropertyName == "SelectedFont") {
                // Comparing first keeps the value that Update just pushed into the editor from
                // being assigned back to the item.
                if (!editorFont.SelectedFont.Equals(this.PropertyItem.Value)) {
                    this.PropertyItem.Value = editorFont.SelectedFont;
                }
            }
        }
    }
}
