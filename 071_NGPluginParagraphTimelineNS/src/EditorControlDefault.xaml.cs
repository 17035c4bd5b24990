using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphTimelineNS
{
    /// <summary>
    /// Interaktionslogik für EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Konstruktor.
        /// </summary>
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            Session = session;
        }

        /// <summary>
        /// Liest die Inhalte aller Controls aus und stopft sie in die angegebene Absatzinstanz.
        /// </summary>
        /// <param name="paragraph">Absatzinstanz in die die Controls geschaufelt werden.</param>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            NGPluginParagraphTimeline thisParagraph = paragraph as NGPluginParagraphTimeline;

            // The paragraph's list is replaced completely, and entries are saved in the order the
            // list box holds them.
            thisParagraph.Items.Clear();
            foreach(ListItemTimeline listItem in listBoxEditableList.ListItems)
            {
                thisParagraph.Items.Add(listItem.ToString());
            }
            // Colours, animation and column count come from the list control, which edits them
            // alongside the entries.
            thisParagraph.ColorDark = listBoxEditableList.ColorDark;
            thisParagraph.ColorBright = listBoxEditableList.ColorBright;
            thisParagraph.Animate = listBoxEditableList.Animate;
            thisParagraph.Columns = listBoxEditableList.Columns;

        }

        /// <summary>
        /// Liest die Inhalte aus der angegebenen Absatzinstanz in die Controls.
        /// </summary>
        /// <param name="paragraph">Absatzinstanz in aus der die Controls befüllt werden.</param>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphTimeline thisParagraph = paragraph as NGPluginParagraphTimeline;

            // The list is cleared first so loading the same paragraph again does not duplicate
            // entries.
            listBoxEditableList.ListItems.Clear();
            foreach(string itemXML in thisParagraph.Items)
            {
                // Each stored string goes through the loading constructor, so an empty string
                // gives an entry with unset fields and malformed XML throws here.
                listBoxEditableList.ListItems.Add(new ListItemTimeline(itemXML));
            }
            listBoxEditableList.ColorDark = thisParagraph.ColorDark;
            listBoxEditableList.ColorBright = thisParagraph.ColorBright;
            listBoxEditableList.Animate = thisParagraph.Animate;
            listBoxEditableList.Columns = thisParagraph.Columns;
        }

    }
}
