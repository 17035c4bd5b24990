/*
 * Edits the sitemap settings of one entry through a checkbox and two combo boxes, and exposes them
 * as the Include, ChangeFreq and Priority properties. The constructor fills each combo box with
 * key/value pairs. The key is the stored value and the value is a display text from resources. It
 * then selects the empty key in both combo boxes and checks Include.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public partial class EditorSitemap : UserControl
    {
        public EditorSitemap()
        {
            InitializeComponent();
            // The empty first entry takes its display text from the "inherit" resource rather than
            // from a resource keyed by the empty string.
            comboBoxChangeFreq.ItemsSource = CreateCollection(new string[] { "", "always", "hourly", "daily", "weekly", "monthly", "yearly", "never" });
            comboBoxPriority.ItemsSource = CreateCollection(new string[] { "", "0.0", "0.1", "0.2", "0.3", "0.4", "0.5", "0.6", "0.7", "0.8", "0.9", "1.0" });
            ChangeFreq = "";
            Priority = "";
            Include = true;
        }

        private ObservableCollection<KeyValuePair<string, string>> CreateCollection(string[] items)
        {
            ObservableCollection<KeyValuePair<string, string>> r = new ObservableCollection<KeyValuePair<string, string>>();
            foreach (string item in items)
            {
                // TryFindResource returns null when no resource matches, so a missing key gives an
                // empty display text instead of an exception. The cast assumes that any resource
                // it finds is a string.
                string tName = (string)TryFindResource(item == "" ? "inherit" : item);
                if(tName == null) tName = "";
                r.Add(new KeyValuePair<string, string>(item, tName));
            }
            return r;
        }

        public bool Include
        {
            get => checkBoxInclude.IsChecked == true;
            set => checkBoxInclude.IsChecked = value;
        }

        public string ChangeFreq
        {
            get => (string)comboBoxChangeFreq.SelectedValue;
            set => comboBoxChangeFreq.SelectedValue = value;
        }

        public string Priority
        {
            get => (string)comboBoxPriority.SelectedValue;
            set => comboBoxPriority.SelectedValue = value;
        }
    }
}
