/*
 * Moves a pictures paragraph's data between the paragraph object and the editable list control.
 * WriteToControls loads the control from the paragraph, and ReadFromControls writes the user's
 * edits back. The picture entries travel as one XML string through StringToItems and
 * ItemsToString. The style options are copied field by field between the paragraph and a Settings
 * object. ReadFromControls also stores the item count in PreviewData, so three pictures give "3".
 * The preview's binding reads that value.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphPicturesNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Initialisiert ein neues EditorControlDefault.
        /// </summary>
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            // The session is stored on the base editor control for later use.
            Session = session;
        }

        /// <summary>
        /// Reads the data from the control and applies them to the paragraph.
        /// </summary>
        /// <param name="paragraph">The paragraph, in which the data will be written.</param>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            (paragraph as NGPluginParagraphPictures).Items = NGPluginParagraphPictures.ItemsToString(listBoxEditableList.ListItems);
            (paragraph as NGPluginParagraphPictures).Animate = listBoxEditableList.Settings.Animate;
            (paragraph as NGPluginParagraphPictures).Panorama = listBoxEditableList.Settings.Panorama;
            (paragraph as NGPluginParagraphPictures).CaptionBold = listBoxEditableList.Settings.CaptionBold;
            (paragraph as NGPluginParagraphPictures).CaptionItalic = listBoxEditableList.Settings.CaptionItalic;
            (paragraph as NGPluginParagraphPictures).CaptionShadow = listBoxEditableList.Settings.CaptionShadow;
            (paragraph as NGPluginParagraphPictures).CaptionSize = listBoxEditableList.Settings.CaptionSize;
            (paragraph as NGPluginParagraphPictures).CaptionUppercase = listBoxEditableList.Settings.CaptionUppercase;
            (paragraph as NGPluginParagraphPictures).CaptionWide = listBoxEditableList.Settings.CaptionWide;
            (paragraph as NGPluginParagraphPictures).PictureMargin = listBoxEditableList.Settings.PictureMargin;
            (paragraph as NGPluginParagraphPictures).PicturePadding = listBoxEditableList.Settings.PicturePadding;
            (paragraph as NGPluginParagraphPictures).PictureRatio = listBoxEditableList.Settings.PictureRatio;

            (paragraph as NGPluginParagraphPictures).PreviewData = listBoxEditableList.ListItems.Count.ToString();
        }

        /// <summary>
        /// Applies the data from the paragraph to the controls of the editor control.
        /// </summary>
        /// <param name="paragraph">The paragraph.</param>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            // The paragraph must be an NGPluginParagraphPictures. For any other type the as cast
            // gives null, and the first access to p.Items throws.
            NGPluginParagraphPictures p = paragraph as NGPluginParagraphPictures;

            // Clearing first makes the list show only this paragraph's items, not entries left
            // over from an earlier call.
            listBoxEditableList.ListItems.Clear();
            // StringToItems returns an empty list when Items is null or "", so a new paragraph
            // shows no entries. A missing element falls back to "", White or BottomRight.
            foreach (ListItemPicture item in NGPluginParagraphPictures.StringToItems(p.Items))
            {
                listBoxEditableList.ListItems.Add(item);
            }

            // Every style field has to be listed here. A field left out would take the Settings
            // constructor default instead of the paragraph's value, for example PicturePadding 15
            // in place of a stored 30.
            listBoxEditableList.Settings = new Settings()
            {
                Animate = p.Animate,
                Panorama = p.Panorama,
                CaptionBold = p.CaptionBold,
                CaptionItalic = p.CaptionItalic,
                CaptionShadow = p.CaptionShadow,
                CaptionSize = p.CaptionSize,
                CaptionUppercase = p.CaptionUppercase,
                CaptionWide = p.CaptionWide,
                PictureMargin = p.PictureMargin,
                PicturePadding = p.PicturePadding,
                PictureRatio = p.PictureRatio
            };

        }
    }
}
