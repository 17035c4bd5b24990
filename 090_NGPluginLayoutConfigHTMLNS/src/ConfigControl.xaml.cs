/*
 * Keeps the HTML typed into this control's editor in a shared settings dictionary under the
 * control's Id followed by ".html". The two-argument constructor attaches the session and id and
 * makes the control its own data context. AppendToSettings saves the editor HTML, and
 * ReadFromSettings restores it.
 */
using System.Windows;
using System.Collections.Generic;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutConfigHTMLNS
{
    /// <summary>
    /// Interaction logic for ConfigControl.xaml
    /// </summary>
    public partial class ConfigControl : LayoutConfigControl
    {
        public string Text { get; set; }

        public ConfigControl()
        {
            Text = "";
            InitializeComponent();
        }

        public ConfigControl(NGSession session, string id)
            : this()
        {
            this.Session = session;
            this.Id = id;

            // Bindings in the XAML resolve against this control itself, so they can reach
            // properties such as Text.
            DataContext = this;
        }

        public override void AppendToSettings(Dictionary<string, string> configDictionary)
        {
            // Assigning by index overwrites any earlier value under the same key, so repeated
            // saves leave one entry per Id.
            configDictionary[Id + ".html"] = htmlEditor.HTML;
        }

        public override void ReadFromSettings(Dictionary<string, string> configDictionary)
        {
            // When the key is missing, the editor keeps its current HTML and no
            // KeyNotFoundException is thrown.
            if (configDictionary.ContainsKey(Id + ".html"))
            {
                htmlEditor.HTML = configDictionary[Id + ".html"];
            }
        }
        
        private void LayoutConfigControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
