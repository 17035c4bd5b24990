/*
 * Moves a text changer paragraph's data between the paragraph and the editor's list control in
 * both directions: WriteToControls loads each stored HTML string into the list as a ListItemHTML
 * and copies the delay, and ReadFromControls writes the edited list back. Both call the base
 * method first.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphTextChangerNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public EditorControlDefault(NGSession session)
            : base()
        {
            InitializeComponent();
            Session = session;
        }


        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            NGPluginParagraphTextChanger plugin = paragraph as NGPluginParagraphTextChanger;
            // Clearing first leaves the paragraph holding exactly the list's entries in list
            // order, with nothing kept from an earlier save.
            plugin.Items.Clear();
            foreach (var item in listBoxEditableList.ListItems)
            {
                plugin.Items.Add(item.HTML);
            }
            plugin.Delay = listBoxEditableList.Delay;

            // The preview data is the item count as text, so a list of three entries gives "3".
            plugin.PreviewData = plugin.Items.Count + string.Empty;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphTextChanger plugin = paragraph as NGPluginParagraphTextChanger;
            listBoxEditableList.ListItems.Clear();
            foreach (var textItem in plugin.Items)
            {
                listBoxEditableList.ListItems.Add(new ListItemHTML(textItem));
            }
            listBoxEditableList.Delay = plugin.Delay;
        }
    }
}
