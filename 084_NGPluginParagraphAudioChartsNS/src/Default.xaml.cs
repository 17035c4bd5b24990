/*
 * Moves one audio-charts paragraph's state into and out of the editor's list control.
 * WriteToControls fills listBoxEditableList from the paragraph's XML item string, its style uid
 * and its icon color. ReadFromControls writes those three values back, with the items turned into
 * XML again. The constructor builds a style controller from the session and a fixed styles path.
 */
using System.Windows;
using ZalvaRo;

namespace NGPluginParagraphAudioChartsNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// StyleController
        /// </summary>
        public readonly static DependencyProperty StyleControllerProperty = DependencyProperty.Register("StyleController", typeof(NGStyleController), typeof(EditorControlDefault), new UIPropertyMetadata(null));
        [System.ComponentModel.Category("Common Properties")]
        public NGStyleController StyleController
        {
            get
            {
                return (NGStyleController)GetValue(StyleControllerProperty);
            }

            set
            {
                this.SetValue(StyleControllerProperty, value);
            }
        }

        public EditorControlDefault(NGSession session)
        {
            // InitializeComponent must run first so that listBoxEditableList and the other named
            // elements exist before any read or write.
            InitializeComponent();
            this.Session = session;
            this.StyleController = new NGStyleController(session, ("/classes/plugins/ngpluginparagraph/ngpluginparagraphaudiocharts/styles/"));
        }

        /// <summary>
        /// The paragraph must be an NGPluginParagraphAudioCharts; the `as` casts give null for any
        /// other type, and the assignments then fail.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            (paragraph as NGPluginParagraphAudioCharts).PluginStyle = this.listBoxEditableList.SelectedStyleUid;
            (paragraph as NGPluginParagraphAudioCharts).Items = NGPluginParagraphAudioCharts.ItemsToString(this.listBoxEditableList.ListItems);
            (paragraph as NGPluginParagraphAudioCharts).ColorIcon = this.listBoxEditableList.ColorIcon;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            var paragraphAudio = (paragraph as NGPluginParagraphAudioCharts);

            // The list is cleared first so that writing the same paragraph twice does not double
            // its items; an empty Items string adds nothing.
            this.listBoxEditableList.ListItems.Clear();

            foreach (ListItemAudio listItemAudio in NGPluginParagraphAudioCharts.StringToItems(paragraphAudio.Items))
                this.listBoxEditableList.ListItems.Add(listItemAudio);
            this.listBoxEditableList.SelectedStyleUid = paragraphAudio.PluginStyle;
            listBoxEditableList.ColorIcon = paragraphAudio.ColorIcon;
        }
    }
}
