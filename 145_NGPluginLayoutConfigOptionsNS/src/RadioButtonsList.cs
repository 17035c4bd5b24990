/*
 * A vertical list of radio buttons built from a key=title string, with SelectedValue holding the
 * key of the checked button. Setting Values rebuilds the buttons and then re-checks the one
 * matching SelectedValue. Setting SelectedValue only re-checks, and a click on any button writes
 * the checked button's key back to SelectedValue.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace NGPluginLayoutConfigOptionsNS
{
    public class RadioButtonsList : StackPanel
    {
        public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register("Values", typeof(string), typeof(RadioButtonsList),
            new UIPropertyMetadata("", (s, e) =>
            {
                var rbs = ((RadioButtonsList)s);
                rbs.UpdateValues();
                // The checks are applied after the rebuild; otherwise the new buttons would all
                // stay unchecked even when SelectedValue matches one.
                rbs.UpdateIsChecked();
            }));

        [System.ComponentModel.Category("Common")]
        public string Values { get { return (string)GetValue(ValuesProperty); } set { SetValue(ValuesProperty, value); } }


        public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register("SelectedValue", typeof(string), typeof(RadioButtonsList),
            new UIPropertyMetadata("", (s, e) =>
            {
                var rbs = ((RadioButtonsList)s);
                rbs.UpdateIsChecked();
            }));

        [System.ComponentModel.Category("Common")]
        public string SelectedValue { get { return (string)GetValue(SelectedValueProperty); } set { SetValue(SelectedValueProperty, value); } }
        
        void UpdateIsChecked() 
        {
            foreach (RadioButton child in this.Children)
            {
                // The tags are compared as strings, so when SelectedValue matches no key every
                // button ends up unchecked.
                child.IsChecked = ((string)child.Tag == this.SelectedValue);
            }
        }

        void UpdateValues()
        {
            // The old buttons are thrown away, and any checked state on them goes with them.
            this.Children.Clear();

            foreach (var opt in Values.Split('|'))
            {
                var activeAndTitle = opt.Split('=');
                if (activeAndTitle.Length == 2)
                {
                    // The key goes in Tag and the title in a TextBlock. A segment without exactly
                    // one '=' adds no button.
                    var tb = new RadioButton { Content = new TextBlock { Text = activeAndTitle[1] }, Tag = activeAndTitle[0], Margin = new Thickness(0, 3, 0, 3) };
                    this.Children.Add(tb);
                }
            }
        }

        public RadioButtonsList()
        {
            // Click bubbles up from the child buttons, so this one handler on the panel covers
            // every button, including those added by later rebuilds.
            this.AddHandler(
                ButtonBase.ClickEvent,
                new RoutedEventHandler(OnChildClicked));
        }

        private void OnChildClicked(object sender, RoutedEventArgs e)
        {
            // If more than one button reports checked, the last one in order wins.
            foreach (RadioButton child in this.Children)
            {
                if (child.IsChecked == true)
                    SelectedValue = (string) child.Tag;
            }
        }
    }
}
