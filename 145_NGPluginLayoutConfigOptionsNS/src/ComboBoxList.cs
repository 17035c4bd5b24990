/*
 * A combo box that builds its items from one string of key=title pairs separated by '|'. Each
 * change to Values rebuilds ItemsSource. The list shows the titles, and SelectedValue yields the
 * matching key.
 */
using System;
using System.Collections.Generic;

using System.Windows.Controls;
using System.Windows;

namespace NGPluginLayoutConfigOptionsNS
{
    public class ComboBoxList : System.Windows.Controls.ComboBox
    {
        public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register("Values", typeof(string), typeof(ComboBoxList),
            new UIPropertyMetadata("", ValuesChanged));

        public string Values { get { return (string)GetValue(ValuesProperty); } set { SetValue(ValuesProperty, value); } }

        public ComboBoxList()
        {
            DisplayMemberPath = "Value";
            SelectedValuePath = "Key";

        }

        public static void ValuesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((ComboBoxList)sender).UpdateValues();
        }

        void UpdateValues()
        {
            var valueList = new List<KeyValuePair<string, string>>();
            // Example: "a=Apple|b=Banana" gives the items (a, Apple) and (b, Banana). A segment
            // without exactly one '=', such as "x" or "a=b=c", is skipped, so the default ""
            // yields an empty list.
            foreach (var opt in Values.Split('|'))
            {
                var activeAndTitle = opt.Split('=');
                if (activeAndTitle.Length == 2)
                {
                    valueList.Add(new KeyValuePair<string, string>(activeAndTitle[0], activeAndTitle[1]));
                }
            }

            this.ItemsSource = valueList;
        }
    }
}
