/*
 * Moves the food menu entries between this editor's list and the paragraph. Writing loads the
 * stored item text into the list. Reading stores the list back as text, together with its entry
 * count as preview data.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphFoodMenuNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            this.Session = session;
        }

        /// <summary>
        /// PreviewData receives the count as text, such as "3" for three entries, and the preview
        /// made by the paragraph's CreatePreview binds to it.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            (paragraph as NGPluginParagraphFoodMenu).Items = listBoxItems.Items.ToString();
            (paragraph as NGPluginParagraphFoodMenu).PreviewData = listBoxItems.Items.Count.ToString();
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            var p = paragraph as NGPluginParagraphFoodMenu;

            listBoxItems.Items.ParseString(p.Items);
        }
    }
}
