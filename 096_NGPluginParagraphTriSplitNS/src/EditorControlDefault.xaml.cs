/*
 * Editor for a three-column split paragraph: it pairs three EditorColumn controls by index with
 * the paragraph's per-column lists and keeps the style options in a separate settings object.
 * WriteToControls fills the columns from a paragraph and rebuilds that settings object;
 * ReadFromControls writes the columns and settings back. The settings object is only created in
 * WriteToControls, so a paragraph has to be written to the controls before it is read back.
 */
using System.Windows;
using ZalvaRo;

namespace NGPluginParagraphTriSplitNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Columns in display order; index i here matches index i in every per-column list of the
        /// paragraph.
        /// </summary>
        private EditorColumn[] editorColumn;
        /// <summary>
        /// Style options edited through the advanced-settings window; null until WriteToControls
        /// first runs.
        /// </summary>
        private WindowAdvancedSettings.Settings settings;

        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();

            Session = session;

            // The three named columns from the XAML, gathered here so both copy methods can loop
            // by index.
            editorColumn = new EditorColumn[]{editorColumnOne, editorColumnTwo, editorColumnThree};
        }

        /// <summary>
        /// Copies the editor state into the paragraph, which is expected to be a
        /// NGPluginParagraphTriSplit, replacing the per-column lists rather than merging into them.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            NGPluginParagraphTriSplit paragraphTriSplit = paragraph as NGPluginParagraphTriSplit;

            // All eight lists are emptied first, so after the loop each holds exactly one entry
            // per column, three in all, in column order.
            paragraphTriSplit.PictureCaption.Clear();
            paragraphTriSplit.PictureSummary.Clear();
            paragraphTriSplit.LinkCaption.Clear();
            paragraphTriSplit.PictureLink.Clear();
            paragraphTriSplit.PictureUID.Clear();
            paragraphTriSplit.VideoMP4.Clear();
            paragraphTriSplit.VideoOgg.Clear();
            paragraphTriSplit.VideoWebM.Clear();

            for (int i = 0; i < editorColumn.Length; i++)
            {
                paragraphTriSplit.PictureCaption.Add(editorColumn[i].TextBoxCaption.Text);
                paragraphTriSplit.PictureSummary.Add(editorColumn[i].HtmlEditorSummary.HTML);
                paragraphTriSplit.LinkCaption.Add(editorColumn[i].TextBoxLinkCaption.Text);
                // The link is stored as its string form; WriteToControls turns it back into an
                // NGLink with the string constructor.
                paragraphTriSplit.PictureLink.Add(editorColumn[i].LinkSelector.SelectedLink.ToString());
                paragraphTriSplit.PictureUID.Add(editorColumn[i].PictureSelector.PictureUID);
                paragraphTriSplit.VideoMP4.Add(editorColumn[i].VideoSelectorMP4.ObjectUID);
                paragraphTriSplit.VideoOgg.Add(editorColumn[i].VideoSelectorOGG.ObjectUID);
                paragraphTriSplit.VideoWebM.Add(editorColumn[i].VideoSelectorWebM.ObjectUID);
            }

            // Style values come from the settings object, not from controls, so they are the
            // values from the last WriteToControls plus any changes made to that same instance
            // since.
            paragraphTriSplit.CaptionBold = settings.CaptionBold;
            paragraphTriSplit.CaptionColor = settings.CaptionColor;
            paragraphTriSplit.CaptionSize = settings.CaptionSize;
            paragraphTriSplit.CaptionUppercase = settings.CaptionUppercase;
            paragraphTriSplit.Panorama = settings.Panorama;
            paragraphTriSplit.Sticky = settings.Sticky;
            paragraphTriSplit.SummaryBold = settings.SummaryBold;
            paragraphTriSplit.SummaryColor = settings.SummaryColor;
            paragraphTriSplit.SummarySize = settings.SummarySize;
            paragraphTriSplit.SummaryUppercase = settings.SummaryUppercase;
            paragraphTriSplit.LinkBold = settings.LinkBold;
            paragraphTriSplit.LinkColor = settings.LinkColor;
            paragraphTriSplit.LinkBackground = settings.LinkBackground;
            paragraphTriSplit.LinkSize = settings.LinkSize;
            paragraphTriSplit.LinkUppercase = settings.LinkUppercase;
            paragraphTriSplit.FadeMode = settings.FadeMode;
            paragraphTriSplit.BackgroundColor = settings.BackgroundColor;
            paragraphTriSplit.BoxedRatio = settings.BoxedRatio;
        } 

        /// <summary>
        /// Fills the columns and rebuilds the settings object from the paragraph.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphTriSplit paragraphTriSplit = paragraph as NGPluginParagraphTriSplit;

            // Fixed at three columns, and each list is checked on its own, so short lists are
            // allowed: with two picture captions, columns 0 and 1 get them and the caption box of
            // column 2 keeps its current text.
            for (int i = 0; i <= (3 - 1); i++)
            {
                if (paragraphTriSplit.PictureCaption.Count >= (i + 1))
                {
                    editorColumn[i].TextBoxCaption.Text = paragraphTriSplit.PictureCaption[i];
                }

                if (paragraphTriSplit.PictureSummary.Count >= (i + 1))
                {
                    editorColumn[i].HtmlEditorSummary.HTML = paragraphTriSplit.PictureSummary[i];
                }

                if (paragraphTriSplit.LinkCaption.Count >= (i + 1))
                {
                    editorColumn[i].TextBoxLinkCaption.Text = paragraphTriSplit.LinkCaption[i];
                }

                if (paragraphTriSplit.PictureLink.Count >= (i + 1))
                {
                    editorColumn[i].LinkSelector.SelectedLink = new NGLink(paragraphTriSplit.PictureLink[i]);
                }

                if (paragraphTriSplit.PictureUID.Count >= (i + 1))
                {
                    editorColumn[i].PictureSelector.PictureUID = paragraphTriSplit.PictureUID[i];
                }

                if (paragraphTriSplit.VideoMP4.Count >= (i + 1))
                {
                    editorColumn[i].VideoSelectorMP4.ObjectUID = paragraphTriSplit.VideoMP4[i];
                }

                if (paragraphTriSplit.VideoOgg.Count >= (i + 1))
                {
                    editorColumn[i].VideoSelectorOGG.ObjectUID = paragraphTriSplit.VideoOgg[i];
                }

                if (paragraphTriSplit.VideoWebM.Count >= (i + 1))
                {
                    editorColumn[i].VideoSelectorWebM.ObjectUID = paragraphTriSplit.VideoWebM[i];
                }
            }

            // A fresh settings object on every call, so options from a previously shown paragraph
            // do not carry over.
            settings = new WindowAdvancedSettings.Settings()
            {
                CaptionBold = paragraphTriSplit.CaptionBold,
                CaptionColor = paragraphTriSplit.CaptionColor,
                CaptionSize = paragraphTriSplit.CaptionSize,
                CaptionUppercase = paragraphTriSplit.CaptionUppercase,
                SummaryBold = paragraphTriSplit.SummaryBold,
                SummaryColor = paragraphTriSplit.SummaryColor,
                SummarySize = paragraphTriSplit.SummarySize,
                SummaryUppercase = paragraphTriSplit.SummaryUppercase,
                LinkBold = paragraphTriSplit.LinkBold,
                LinkColor = paragraphTriSplit.LinkColor,
                LinkBackground = paragraphTriSplit.LinkBackground,
                LinkSize = paragraphTriSplit.LinkSize,
                LinkUppercase = paragraphTriSplit.LinkUppercase,
                Panorama = paragraphTriSplit.Panorama,
                Sticky = paragraphTriSplit.Sticky,
                FadeMode = paragraphTriSplit.FadeMode,
                BackgroundColor = paragraphTriSplit.BackgroundColor,
                BoxedRatio = paragraphTriSplit.BoxedRatio,
            };
        }

        private void ButtonAdvancedSettings_Click(object sender, RoutedEventArgs e)
        {
            // Hands the window the same settings instance that ReadFromControls copies from, so
            // changes made to that instance end up in the paragraph on the next read.
            WindowAdvancedSettings.Show(Session, settings, 1, this);
        }

    }
}
