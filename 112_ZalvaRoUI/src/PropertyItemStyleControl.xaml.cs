/*
 * Edits a PropertyItemStyle through a ComboBoxStyleWithPreview. It binds the combo box's Session
 * to the item's Session property and hands it the item's Url as URLStyles. It keeps SelectedUID
 * and Value in step in both directions; changes from the item reach the combo box only while the
 * control is loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;


namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for PropertyItemStyleControl.xaml
    /// </summary>
    public partial class PropertyItemStyleControl : UserControl, IPropertyItemControl
    {
        public PropertyItemStyle PropertyItem { get; set; }


        public PropertyItemStyleControl()
        {
            this.InitializeComponent();
        }

        
        public PropertyItemStyleControl(PropertyItemStyle propertyItem) : this()
        {
            this.PropertyItem = propertyItem;
            // The binding's source is the item, so the combo box follows the item's Session
            // property rather than this control's data context.
            this.comboBoxStyleSelector.SetBinding(ComboBoxStyleWithPreview.SessionProperty, new System.Windows.Data.Binding("Session") { Source = propertyItem });
            this.comboBoxStyleSelector.URLStyles = propertyItem.Url;

            textBlockCaption.Text        = propertyItem.Caption;
            // Sets the initial selection directly, before any load.
            comboBoxStyleSelector.SelectedUID = this.PropertyItem.Value;

            // Refreshes on load and subscribes; the Unloaded handler removes the same
            // subscription.
            this.Loaded += (object s, RoutedEventArgs e) =>
            {
                Update();

                this.PropertyItem.ValueChanged += new PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
            };


            this.Unloaded += (object s, RoutedEventArgs e) =>
            {
                this.PropertyItem.ValueChanged -= new PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
            };
        }


        private void buttonReset_Click(object sender, RoutedEventArgs e)
        {
            Reset();
        }


        private void propertyItem_ValueChanged(PropertyItem item)
        {
            Update();
        }
        

        private void Update()
        {
            comboBoxStyleSelector.SelectedUID = this.PropertyItem.Value;
        }


        public void Reset()
        {
            this.PropertyItem.Reset();
        }



        /// <summary>
        /// Writes SelectedUID on every selection change; the Value setter ignores an unchanged
        /// string, so a change made by Update raises no further event.
        /// </summary>
        private void comboBoxStyleSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.PropertyItem.Value = comboBoxStyleSelector.SelectedUID;
        }
    }
}
