/*
 * Moves a text slider paragraph's data between the paragraph object and the editor's editable list
 * box. WriteToControls fills the list items and layout settings from the paragraph, and
 * ReadFromControls copies them back. Items and pictures are kept as two parallel lists matched by
 * index. The session passed to the constructor is stored after the XAML content is loaded.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTextSliderNS
{
    /// <summary>
    /// Interaktionslogik für EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="session">the current session</param>
        public EditorControlDefault(NGSession session)
        {
            // Creates the XAML elements, including listBoxEditableList, which both read and write
            // methods use.
            InitializeComponent();
            Session = session;
        }

        /// <summary>
        /// reads the content of the ui elements into the columns of the pagepanel parameter
        /// </summary>
        /// <param name="paragraph">the paragraph to fill</param>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            NGPluginParagraphTextSlider p = paragraph as NGPluginParagraphTextSlider;


            // Both lists are cleared and refilled in one loop so that index i of Items and
            // Pictures always describes the same list entry, the pairing WriteToControls relies
            // on.
            p.Items.Clear();
            p.Pictures.Clear();
            foreach (ListItemHTML item in listBoxEditableList.ListItems)
            {
                p.Items.Add(item.HTML);
                p.Pictures.Add(item.Picture);
            }


            p.ColorBackground = listBoxEditableList.LayoutSettings.ColorBackground;
            p.ColorForeground = listBoxEditableList.LayoutSettings.ColorForeground;
            p.ColorFrame = listBoxEditableList.LayoutSettings.ColorFrame;
            p.NavStyle = listBoxEditableList.LayoutSettings.NavStyle;
            p.PaddingLeftRight = listBoxEditableList.LayoutSettings.PaddingLeftRight;
            p.PaddingTopBottom = listBoxEditableList.LayoutSettings.PaddingTopBottom;
            p.PictureSize = listBoxEditableList.LayoutSettings.PictureSize;
            p.RoundPicture = listBoxEditableList.LayoutSettings.RoundPicture;
            p.DynamicHeight = listBoxEditableList.LayoutSettings.DynamicHeight;
            p.AutoChange = listBoxEditableList.LayoutSettings.AutoChange;

            // The preview data is the item count as text: three items give "3", which the preview
            // created by the paragraph binds to.
            p.PreviewData = p.Items.Count.ToString();
        }


        /// <summary>
        /// writes into the columns of the pagepanel parameter into the ui of this eidior control
        /// </summary>
        /// <param name="paragraph">the paragraph to display</param>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphTextSlider p = paragraph as NGPluginParagraphTextSlider;

            listBoxEditableList.ListItems.Clear();
            for (int i = 0; i < p.Items.Count; i++)
            {
                // Pictures are used only when both lists have the same length; otherwise every
                // item gets an empty picture, so 3 items with 2 pictures show no pictures at all.
                listBoxEditableList.ListItems.Add(new ListItemHTML(p.Items[i], p.Pictures.Count == p.Items.Count ? p.Pictures[i] : ""));
            }

            // Builds a new settings object from the same ten layout fields that ReadFromControls
            // copies back.
            listBoxEditableList.LayoutSettings = new WindowConfig.LayoutSettings()
            {
                ColorBackground = p.ColorBackground,
                ColorForeground = p.ColorForeground,
                ColorFrame = p.ColorFrame,
                NavStyle = p.NavStyle,
                PaddingLeftRight = p.PaddingLeftRight,
                PaddingTopBottom = p.PaddingTopBottom,
                PictureSize = p.PictureSize,
                RoundPicture = p.RoundPicture,
                DynamicHeight = p.DynamicHeight,
                AutoChange = p.AutoChange
            };

        }
    }
}
