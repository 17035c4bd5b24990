using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphSliderNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Editor panel for a slider paragraph; it moves slides and display settings between the
        /// paragraph and the editable list control.
        /// </summary>
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            this.Session = session;
        }
        /// <summary>
        /// Copies every slide and setting from the list control back into the paragraph; the
        /// paragraph must be an NGPluginParagraphSlider or the cast yields null and the first
        /// assignment throws.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            (paragraph as NGPluginParagraphSlider).Items = NGPluginParagraphSlider.ItemsToString(listBoxEditableList.ListItems);
            (paragraph as NGPluginParagraphSlider).Crop = listBoxEditableList.Settings.Crop;
            (paragraph as NGPluginParagraphSlider).Delay = listBoxEditableList.Settings.Delay;
            (paragraph as NGPluginParagraphSlider).CaptionFont = listBoxEditableList.Settings.CaptionFont;
            (paragraph as NGPluginParagraphSlider).CaptionBackground = listBoxEditableList.Settings.CaptionBackground;
            (paragraph as NGPluginParagraphSlider).CaptionShadow = listBoxEditableList.Settings.CaptionShadow;
            (paragraph as NGPluginParagraphSlider).SubCaptionFont = listBoxEditableList.Settings.SubCaptionFont;
            (paragraph as NGPluginParagraphSlider).SubCaptionBackground = listBoxEditableList.Settings.SubCaptionBackground;
            (paragraph as NGPluginParagraphSlider).SubCaptionShadow = listBoxEditableList.Settings.SubCaptionShadow;
            (paragraph as NGPluginParagraphSlider).Margin = listBoxEditableList.Settings.Margin;
            (paragraph as NGPluginParagraphSlider).BulletStyle = listBoxEditableList.Settings.BulletStyle;
            (paragraph as NGPluginParagraphSlider).BulletColorA = listBoxEditableList.Settings.BulletColorA;
            (paragraph as NGPluginParagraphSlider).BulletColorB = listBoxEditableList.Settings.BulletColorB;
            (paragraph as NGPluginParagraphSlider).PrevNextStyle = listBoxEditableList.Settings.PrevNextStyle;
            (paragraph as NGPluginParagraphSlider).PrevNextColorA = listBoxEditableList.Settings.PrevNextColorA;
            (paragraph as NGPluginParagraphSlider).PrevNextColorB = listBoxEditableList.Settings.PrevNextColorB;
            (paragraph as NGPluginParagraphSlider).Letterbox = listBoxEditableList.Settings.Letterbox;
            (paragraph as NGPluginParagraphSlider).Controls = listBoxEditableList.Settings.Controls;


        }
        /// <summary>
        /// Fills the list control from the paragraph, replacing any slides and settings shown
        /// before.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphSlider your = paragraph as NGPluginParagraphSlider;
            // The existing collection is cleared and refilled rather than replaced, so bindings to
            // ListItems keep pointing at the same instance.
            listBoxEditableList.ListItems.Clear();
            foreach (ListItemSlide item in NGPluginParagraphSlider.StringToItems(your.Items))
            {
                listBoxEditableList.ListItems.Add(item);
            }
            // A fresh SliderSettings object is created on every load so settings edited for one
            // paragraph are never carried into the next; any property added to SliderSettings must
            // be copied here and in ReadFromControls.
            listBoxEditableList.Settings = new SliderSettings();
            listBoxEditableList.Settings.Crop = your.Crop;
            listBoxEditableList.Settings.Delay = your.Delay;
            listBoxEditableList.Settings.CaptionFont = your.CaptionFont;
            listBoxEditableList.Settings.CaptionBackground = your.CaptionBackground;
            listBoxEditableList.Settings.CaptionShadow = your.CaptionShadow;
            listBoxEditableList.Settings.SubCaptionFont = your.SubCaptionFont;
            listBoxEditableList.Settings.SubCaptionBackground = your.SubCaptionBackground;
            listBoxEditableList.Settings.SubCaptionShadow = your.SubCaptionShadow;
            listBoxEditableList.Settings.Margin = your.Margin;
            listBoxEditableList.Settings.BulletStyle = your.BulletStyle;
            listBoxEditableList.Settings.BulletColorA = your.BulletColorA;
            listBoxEditableList.Settings.BulletColorB = your.BulletColorB;
            listBoxEditableList.Settings.PrevNextStyle = your.PrevNextStyle;
            listBoxEditableList.Settings.PrevNextColorA = your.PrevNextColorA;
            listBoxEditableList.Settings.PrevNextColorB = your.PrevNextColorB;
            listBoxEditableList.Settings.Letterbox = your.Letterbox;
            listBoxEditableList.Settings.Controls = your.Controls;

        }
    }

}
