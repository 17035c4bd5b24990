/*
 * Turns a delimited string into ComboBox items and selects them by ID. Values has the form
 * "id=caption|id=caption". Each pair becomes an item in one observable collection that stays the
 * control's ItemsSource, and the items are shown with the dataTemplateComboBoxSelection resource.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public class ComboBoxSelection : ComboBox
    {
        public static readonly DependencyProperty ValuesProperty =
                DependencyProperty.Register("Values", typeof(string), typeof(ComboBoxSelection), new UIPropertyMetadata("", (s, e) => { ((ComboBoxSelection)s).UpdateValues((string)e.NewValue); }));

        private ObservableCollection<ComboBoxSelectionItem> itemsSource;

        public string Values
        {
            get { return (string)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        private void UpdateValues(string list)
        {
            itemsSource.Clear();
            // Entries that do not split into exactly two parts on '=' are skipped. For example
            // "a=Apple|b|c=x=y" yields only the item a/Apple.
            foreach (var c in (list ?? "").Split('|'))
            {
                var parts = c.Split('=');
                if (parts.Length == 2)
                    itemsSource.Add(new ComboBoxSelectionItem(parts[0], parts[1]));
            }
        }

        public ComboBoxSelection()
        {
            this.itemsSource = new ObservableCollection<ComboBoxSelectionItem>();
            this.ItemsSource = itemsSource;
            this.ItemTemplate = (DataTemplate)this.FindResource("dataTemplateComboBoxSelection");
        }

        public string SelectedId
        {
            get
            {
                // Returns an empty string when nothing is selected.
                if (this.SelectedItem is ComboBoxSelectionItem item)
                {
                    return item.ID;
                }
                else
                {
                    return "";
                }
            }

            set
            {
                // The loop does not stop at the first match, so with duplicate IDs the last match
                // is selected. An unknown ID leaves the selection unchanged.
                foreach (var item in itemsSource)
                {
                    if (item.ID == value)
                    {
                        this.SelectedItem = item;
                    }
                }
            }
        }
    }

    public class ComboBoxSelectionItem
    {
        public string ID
        {
            get;
            private set;
        }
        public string Caption
        {
            get;
            private set;
        }

        public ComboBoxSelectionItem(string id, string caption)
        {
            this.ID = id;
            this.Caption = caption;
        }
    }
}
