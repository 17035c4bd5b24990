/*
 * Edits a touch-slider paragraph. WriteToControls copies the paragraph's picture-bouquet fields
 * into the bouquet editor and its layout fields into a LayoutSettings object, and ReadFromControls
 * copies both back. The advanced-settings button hands that same LayoutSettings object to
 * WindowConfig, which changes it in place when the dialog is confirmed. WriteToControls must
 * therefore run before either the button or ReadFromControls is used. Drag-source visibility is
 * kept on the factory, so it carries over between the editors that factory creates.
 */
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTouchSliderXXLNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        NGPluginParagraphFactoryTouchSliderXXL factory;
        /// <summary>
        /// Set only in WriteToControls. LayoutSettings is a class, so edits made in WindowConfig
        /// show up through this field.
        /// </summary>
        WindowConfig.LayoutSettings layoutSettings;

        public EditorControlDefault(NGSession session, NGPluginParagraphFactoryTouchSliderXXL factory)
            : base()
        {
            InitializeComponent();

            Session = session;
            this.factory = factory;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            // The cast yields null for any other paragraph type, so only touch-slider paragraphs
            // may be passed in.
            NGPluginParagraphTouchSliderXXL touchSliderXXL = paragraph as NGPluginParagraphTouchSliderXXL;

            NGBouquet bouquet = editorBouqet.Bouquet;
            touchSliderXXL.ItemsSource = bouquet.ItemSource;
            touchSliderXXL.SortMode = bouquet.SortMode;
            touchSliderXXL.ItemsParentUID = bouquet.ParentUID;
            touchSliderXXL.Items = bouquet.ItemsXML;

            touchSliderXXL.ColorFrame = layoutSettings.ColorFrame;
            touchSliderXXL.FadeEffect = layoutSettings.FadeEffect;
            touchSliderXXL.BlackNav = layoutSettings.BlackNav;
            touchSliderXXL.StageHeight = layoutSettings.StageHeight;

            factory.ShowDragSource = editorBouqet.ShowDragSource;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphTouchSliderXXL touchSliderXXL = paragraph as NGPluginParagraphTouchSliderXXL;

            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemSource = touchSliderXXL.ItemsSource;
            bouquet.SortMode = touchSliderXXL.SortMode;
            bouquet.ParentUID = touchSliderXXL.ItemsParentUID;
            bouquet.ItemsXML = touchSliderXXL.Items;
            
            editorBouqet.ShowDragSource = factory.ShowDragSource;

            // A fresh object is made on each load, so settings from a previously edited paragraph
            // never carry over.
            layoutSettings = new WindowConfig.LayoutSettings()
            {
                ColorFrame = touchSliderXXL.ColorFrame,
                BlackNav = touchSliderXXL.BlackNav,
                FadeEffect = touchSliderXXL.FadeEffect,
                StageHeight = touchSliderXXL.StageHeight
            };

            editorBouqet.Bouquet = bouquet;
        }

        private void advancedSettings_Click(object sender, RoutedEventArgs e)
        {
            WindowConfig.Show(Session, layoutSettings, this);
        }
    }
}
