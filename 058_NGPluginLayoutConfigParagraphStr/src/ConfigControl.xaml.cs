/*
 * Lets the user choose hidden paragraph streams and stores them in the settings dictionary under
 * the control's Id as one comma-joined string, split back into a list on reading.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutConfigParagraphStreamsNS {
    /// <summary>
    /// Interaktionslogik für ConfigControl.xaml
    /// </summary>
    public partial class ConfigControl : LayoutConfigControl {
        public ConfigControl() {
            InitializeComponent();
        }

        public ConfigControl(NGSession session, string id) : this() {
            Session = session;
            Id = id;
            // Binds the XAML to this control's own properties.
            DataContext = this;
        }

        public override void AppendToSettings(Dictionary<string, string> configDictionary) {
            // For example, hidden streams "a" and "b" are saved as "a,b".
            configDictionary[Id] = string.Join(",", paragraphStreamSelector.HiddenParagraphStreams);
        }

        public override void ReadFromSettings(Dictionary<string, string> configDictionary) {
            // When the key is absent, the selector keeps its current hidden list.
            if(configDictionary.ContainsKey(Id)) {
                paragraphStreamSelector.HiddenParagraphStreams = configDictionary[Id].Split(',').ToList();
            }
        }
    }
}
