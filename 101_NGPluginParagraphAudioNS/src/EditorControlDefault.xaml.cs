/*
 * Binds an audio paragraph to the editor's widgets. WriteToControls copies the paragraph's two
 * file UIDs, three flags and boilerplate HTML into the controls. ReadFromControls copies them
 * back, in each case after the base class handles its shared fields.
 */
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;

namespace NGPluginParagraphAudioNS
{
    /// <summary>
    /// Interaktionslogik für EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault: NGPluginParagraphEditorControl
    {
        /// <summary>
        /// The XAML-defined children are created first, then the session handed in by the factory
        /// is stored in the base Session property.
        /// </summary>
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();

            this.Session = session;
        }

        /// <summary>
        /// The paragraph must be an NGPluginParagraphAudio; any other type makes the as-cast return
        /// null, and the assignments below then throw.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            (paragraph as NGPluginParagraphAudio).MP3      = downloadSelectorMP3.ObjectUID;
            (paragraph as NGPluginParagraphAudio).Ogg      = downloadSelectorOGG.ObjectUID;
            (paragraph as NGPluginParagraphAudio).AutoPlay = (checkBoxAutoPlay.IsChecked == true );
            (paragraph as NGPluginParagraphAudio).Loop     = (checkBoxLoop.IsChecked == true);
            (paragraph as NGPluginParagraphAudio).Controls = (checkBoxControls.IsChecked == true);
            (paragraph as NGPluginParagraphAudio).BoilerPlate = editorBoilerplate.HTML;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            downloadSelectorMP3.ObjectUID = (paragraph as NGPluginParagraphAudio).MP3;
            downloadSelectorOGG.ObjectUID = (paragraph as NGPluginParagraphAudio).Ogg;
            checkBoxAutoPlay.IsChecked    = (paragraph as NGPluginParagraphAudio).AutoPlay;
            checkBoxLoop.IsChecked        = (paragraph as NGPluginParagraphAudio).Loop;
            checkBoxControls.IsChecked    = (paragraph as NGPluginParagraphAudio).Controls;
            editorBoilerplate.HTML = (paragraph as NGPluginParagraphAudio).BoilerPlate;
        }
    }
}
