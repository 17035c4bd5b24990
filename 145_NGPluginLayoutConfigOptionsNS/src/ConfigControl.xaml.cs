/*
 * A settings panel that shows a list of NGOption objects and copies their string values to and
 * from a settings dictionary, using the control's Id, a dot and the option's Id as each key. Two
 * handlers tidy text boxes: one validates a box's URL and opens it on a button press, the other
 * checks URL or email text when the box loses focus.
 */
using ZalvaRo.UI;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace NGPluginLayoutConfigOptionsNS
{    
    public partial class ConfigControl : LayoutConfigControl
    {
        public List<NGOption> Options { get; set; }

        public ConfigControl()
        {
            // Created before InitializeComponent, so the list is not null while the markup loads.
            Options = new List<NGOption>();
            InitializeComponent();
        }

        public ConfigControl(ZalvaRo.NGSession session, string id) : this()
        {
            this.Session = session;
            this.Id = id;
            // Bindings in the markup, Options among them, resolve against this control.
            this.DataContext = this;
        }

        public override void AppendToSettings(Dictionary<string, string> configDictionary)
        {
            foreach (var option in Options)
            {
                // For Id "page" and option "showTitle" the key is "page.showTitle", and an
                // existing entry with that key is overwritten.
                var id = this.Id + "." + option.Id;
                configDictionary[id] = option.Value;
            }
        }

        public override void ReadFromSettings(Dictionary<string, string> configDictionary)
        {
            foreach (var option in Options)
            {
                var id = this.Id + "." + option.Id;
                // An option whose key is missing keeps its current value.
                if (configDictionary.ContainsKey(id))
                {
                    option.Value = configDictionary[id];
                }
            }
        }

        public void buttonClick(object sender, RoutedEventArgs e)
        {
            var button = e.OriginalSource as Button;
            if (button != null)
            {
                // Only a button that sits in a TextBox's template is handled; other clicks pass
                // through untouched.
                var textBox = button.TemplatedParent as TextBox;
                if (textBox != null)
                {
                    textBox.Text = NGUI.ValidateURL(textBox.Text);
                    // Nothing is opened when validation leaves the text empty.
                    if(textBox.Text != "")
                        NGUI.OpenUrl(textBox.Text);
                }
            }
        }
        // checks the target for URL and email value
        public void textBoxLostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = e.OriginalSource as TextBox;
            if (textBox != null)
            {
                // The box's Tag selects the check, and any other tag leaves the text as typed.
                if ((textBox.Tag as string) == "Url")
                    textBox.Text = NGUI.ValidateURL(textBox.Text);

                if ((textBox.Tag as string) == "Email")
                {
                    if (NGUI.CheckEmailAddress(textBox.Text) == false)
                        textBox.Text = "";
                }
            }
        }
    }
}
