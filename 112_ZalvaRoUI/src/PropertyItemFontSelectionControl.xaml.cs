/*
 * Edits a PropertyItemFontSelection with a combo box whose entries are the item's PossibleValues
 * pairs: the key is the stored value and the value is the display name. Selection and item value
 * stay in sync both ways. Picking an entry writes its key into the item, and the item's
 * ValueChanged selects the matching pair again. The ValueChanged subscription is added on Loaded
 * and removed on Unloaded, so the item does not keep updating a control that is off screen.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Das Steuerelement zur Bearbeitung eines PropertyItemFontSelection Eigenschaftselements.
    /// </summary>
    public partial class PropertyItemFontSelectionControl : UserControl, IPropertyItemControl
    {
        private PropertyItemFontSelection propertyItem;

        /// <summary>
        /// Initialisiert eine neue Instanz der PropertyItemFontSelectionControl-Klasse.
        /// </summary>
        public PropertyItemFontSelectionControl()
            : base()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der PropertyItemFontSelectionControl-Klasse.
        /// </summary>
        /// <param name="propertyItem">Das Eigenschaftselement.</param>
        public PropertyItemFontSelectionControl(PropertyItemFontSelection propertyItem)
            : this()
        {
            this.propertyItem = propertyItem;

            textBlockCaption.Text = propertyItem.Caption;

            // Entries are copied once, so later changes to PossibleValues do not reach the combo
            // box.
            foreach (var pair in propertyItem.PossibleValues)
                this.comboBoxValue.Items.Add(pair);

            this.Loaded += (s, e) => {
                Update();
                this.propertyItem.ValueChanged += propertyItem_ValueChanged;
            };
            this.Unloaded += (s, e) => this.propertyItem.ValueChanged -= propertyItem_ValueChanged;
            // Selects immediately so the right entry shows before loading; Loaded runs Update
            // again to catch changes made while unloaded.
            this.Update();
        }

        private void propertyItem_ValueChanged(PropertyItem i)
        {
            Update();
        }

        private void Update()
        {
            // Matches by key. If no key matches, the earlier selection stays; dictionary keys are
            // unique, so at most one pair matches.
            foreach (KeyValuePair<string, string> pair in this.comboBoxValue.Items)
            {
                if (pair.Key == this.propertyItem.Value)
                    this.comboBoxValue.SelectedItem = pair;
            }
        }

        private void buttonReset_Click(object sender, RoutedEventArgs e)
        {
            this.Reset();
        }

        /// <summary>
        /// Stellt die ursprünglichen Einstellung wieder her.
        /// </summary>
        public void Reset()
        {
            // Goes through the item, whose ValueChanged runs Update, so the combo box follows the
            // reset.
            this.propertyItem.Reset();
        }

        private void comboBoxValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The type check skips a cleared selection (null).
            if (this.comboBoxValue.SelectedItem is KeyValuePair<string, string>)
            {
                KeyValuePair<string, string> pair = (KeyValuePair<string, string>)this.comboBoxValue.SelectedItem;
                // Setting SelectedItem in Update raises this handler again, but the key then
                // already equals Value, so nothing is written back and the loop ends.
                if (pair.Key != this.propertyItem.Value)
                    this.propertyItem.Value = pair.Key;
            }
        }
    }
}
