/*
 * Edits a touch-slider paragraph: WriteToControls loads the paragraph's picture bouquet into
 * editorBouqet and copies its layout values into a new LayoutSettings object, and ReadFromControls
 * writes both back into the paragraph. The advanced-settings button opens WindowConfig on that
 * same LayoutSettings instance, and the dialog changes it in place, so values accepted there reach
 * the paragraph on the next ReadFromControls. WriteToControls has to run first, since it creates
 * the layoutSettings that the button and ReadFromControls use.
 */
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;
using System.Windows.Controls.Primitives;
using System.Security.Cryptography;

namespace NGPluginParagraphTouchSliderNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        #region Fields (2)


        /// <summary>
        /// Factory that created this editor; it holds the ShowDragSource flag, so the flag carries
        /// over to later editors from the same factory.
        /// </summary>
        NGPluginParagraphFactoryTouchSlider factory;
        /// <summary>
        /// Layout values shared by reference with WindowConfig; replaced each time WriteToControls
        /// runs.
        /// </summary>
        WindowConfig.LayoutSettings layoutSettings;
        #endregion

        #region Methods (5)

        // Public Methods (2) 

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">NGSession</param>
        /// <param name="factory">NGPluginParagraphFactoryTouchSlider</param>
        public EditorControlDefault(NGSession session, NGPluginParagraphFactoryTouchSlider factory)
        {
            InitializeComponent();
            Session = session;
            this.factory = factory;

        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            NGPluginParagraphTouchSlider NGParam = paragraph as NGPluginParagraphTouchSlider;
            NGBouquet bouquet = editorBouqet.Bouquet;

            NGParam.ItemsSource = bouquet.ItemSource;
            NGParam.SortMode = bouquet.SortMode;
            NGParam.ItemsParentUID = bouquet.ParentUID;
            NGParam.Items = bouquet.ItemsXML;

            NGParam.ColorA = layoutSettings.ColorA;
            NGParam.ColorB = layoutSettings.ColorB;
            NGParam.Crop = layoutSettings.Crop;
            NGParam.Panorama = layoutSettings.Panorama;
            NGParam.ShowNav = layoutSettings.ShowNav;
            NGParam.NavStyle = layoutSettings.NavStyle;
            NGParam.ColorFrame = layoutSettings.ColorFrame;

            // Stored on the factory rather than written into the paragraph.
            factory.ShowDragSource = editorBouqet.ShowDragSource;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphTouchSlider NGParam = paragraph as NGPluginParagraphTouchSlider;
            NGBouquet bouquet = new NGBouquet();

            bouquet.ItemSource = NGParam.ItemsSource;
            bouquet.SortMode = NGParam.SortMode;
            bouquet.ParentUID = NGParam.ItemsParentUID;
            bouquet.ItemsXML = NGParam.Items;
            editorBouqet.ShowDragSource = factory.ShowDragSource;

            // A fresh object on each load, so dialog edits made for an earlier paragraph don't
            // carry over.
            this.layoutSettings = new WindowConfig.LayoutSettings()
            {
                ColorA = NGParam.ColorA, ColorB = NGParam.ColorB,
                ColorFrame = NGParam.ColorFrame, Crop = NGParam.Crop,
                Panorama = NGParam.Panorama, ShowNav = NGParam.ShowNav, NavStyle = NGParam.NavStyle
            };

            editorBouqet.Bouquet = bouquet;
        }

        private void advancedSettings_Click(object sender, RoutedEventArgs e)
        {
            // Passing this as owner uses the Control overload, which finds the parent window; the
            // result is ignored because on OK the dialog has already updated layoutSettings
            // itself.
            WindowConfig.Show(Session, this.layoutSettings, this);
        }
        #endregion
    }
}
