/*
 * Moves a buttons paragraph between its stored form and the editable list control. WriteToControls
 * parses the paragraph's Items XML into list entries and copies its justification.
 * ReadFromControls serializes the entries back, copies the justification, and sets PreviewData.
 * Both call the base implementation first, and both expect the paragraph to be an
 * NGPluginParagraphButtons.
 */
using ZalvaRo;
using System.Windows.Controls;

namespace NGPluginParagraphButtonsNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public EditorControlDefault(NGSession session) : base()
        {
            InitializeComponent();
            Session = session;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            (paragraph as NGPluginParagraphButtons).Items = NGPluginParagraphButtons.ItemsToString(listBoxEditableList.ListItems);
            ((paragraph as NGPluginParagraphButtons)).PreviewData = NG.EnumToString(listBoxEditableList.JustifyItems) + "," + listBoxEditableList.ListItems.Count.ToString();
            ((paragraph as NGPluginParagraphButtons)).JustifyItems = listBoxEditableList.JustifyItems;

        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphButtons p = paragraph as NGPluginParagraphButtons;

            // Clearing first keeps entries from a previously edited paragraph from remaining in
            // the list.
            this.listBoxEditableList.ListItems.Clear();
            foreach (ListItemButton item in NGPluginParagraphButtons.StringToItems(p.Items))
            {
                this.listBoxEditableList.ListItems.Add(item);
            }
            this.listBoxEditableList.JustifyItems = p.JustifyItems;

        }
    }
}
