/*
 * Moves a slider paragraph's state between an NGPluginParagraphSlider and the editable slide list
 * control, listBoxEditableList, in both directions. WriteToControls loads the paragraph's
 * serialized Items string into the list and copies its settings into a fresh SliderSettings.
 * ReadFromControls serializes the list back and copies the same seventeen settings onto the
 * paragraph. The two methods mirror each other, so a setting added to only one of them is dropped
 * when a paragraph is saved or reopened.
 */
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
        /// Keeps the session on this editor control for the rest of the editor to use.
        /// </summary>
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            this.Session = session;
        }
        /// <summary>
        /// The paragraph is cast with "as" on every line, so a paragraph that is not an
        /// NGPluginParagraphSlider makes the first assignment throw a NullReferenceException.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            // The base class runs first, and the slider-specific values are written after it.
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
        /// Expects an NGPluginParagraphSlider; any other type leaves sliderParagraph null and the
        /// first property read throws.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphSlider sliderParagraph = paragraph as NGPluginParagraphSlider;
            // Clears the existing collection instead of replacing it, so slides from a previously
            // loaded paragraph do not remain and anything bound to ListItems keeps the same
            // collection.
            listBoxEditableList.ListItems.Clear();
            // StringToItems is the inverse of the ItemsToString call in ReadFromControls, so the
            // list shows the slides exactly as they were last saved.
            foreach (ListItemSlide item in NGPluginParagraphSlider.StringToItems(sliderParagraph.Items))
            {
                listBoxEditableList.ListItems.Add(item);
            }
            // A new settings object is created, so nothing carries over from an earlier paragraph;
            // any SliderSettings member not copied below keeps its default value.
            listBoxEditableList.Settings = new SliderSettings();
            listBoxEditableList.Settings.Crop = sliderParagraph.Crop;
            listBoxEditableList.Settings.Delay = sliderParagraph.Delay;
            listBoxEditableList.Settings.CaptionFont = sliderParagraph.CaptionFont;
            listBoxEditableList.Settings.CaptionBackground = sliderParagraph.CaptionBackground;
            listBoxEditableList.Settings.CaptionShadow = sliderParagraph.CaptionShadow;
            listBoxEditableList.Settings.SubCaptionFont = sliderParagraph.SubCaptionFont;
            listBoxEditableList.Settings.SubCaptionBackground = sliderParagraph.SubCaptionBackground;
            listBoxEditableList.Settings.SubCaptionShadow = sliderParagraph.SubCaptionShadow;
            listBoxEditableList.Settings.Margin = sliderParagraph.Margin;
            listBoxEditableList.Settings.BulletStyle = sliderParagraph.BulletStyle;
            listBoxEditableList.Settings.BulletColorA = sliderParagraph.BulletColorA;
            listBoxEditableList.Settings.BulletColorB = sliderParagraph.BulletColorB;
            listBoxEditableList.Settings.PrevNextStyle = sliderParagraph.PrevNextStyle;
            listBoxEditableList.Settings.PrevNextColorA = sliderParagraph.PrevNextColorA;
            listBoxEditableList.Settings.PrevNextColorB = sliderParagraph.PrevNextColorB;
            listBoxEditableList.Settings.Letterbox = sliderParagraph.Letterbox;
            listBoxEditableList.Settings.Controls = sliderParagraph.Controls;

        }
    }

}
