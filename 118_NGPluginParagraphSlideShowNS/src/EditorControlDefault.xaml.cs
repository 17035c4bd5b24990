/*
 * Edits one slide show paragraph. WriteToControls loads the paragraph's picture selection into
 * editorBouqet and its layout values into a private LayoutSettings object. The inline navigation
 * selector and the WindowEditLayout window both change that object, and ReadFromControls copies
 * the bouquet and the settings back into the paragraph. layoutSettings is created only in
 * WriteToControls, so that call must come before ReadFromControls or either event handler.
 * Drag-source visibility is kept on the factory rather than on the paragraph, so every editor that
 * factory creates shares it.
 */
using ZalvaRo;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Interop;
using ZalvaRo.UI;


namespace NGPluginParagraphSlideShowNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Factory that created this editor; ShowDragSource is read from it and written back to it.
        /// </summary>
        private NGPluginParagraphFactorySlideShow factory;

        /// <summary>
        /// Working copy of the layout values, null until WriteToControls runs; ReadFromControls
        /// takes every layout value from here.
        /// </summary>
        private WindowEditLayout.LayoutSettings layoutSettings;

        public EditorControlDefault(NGSession session, NGPluginParagraphFactorySlideShow factory)
        {
            InitializeComponent();
            Session = session;
            this.factory = factory;
        }

        /// <summary>
        /// Reads the control states into the given paragraph
        /// </summary>
        /// <param name="paragraph"></param>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            NGPluginParagraphSlideShow pg = (NGPluginParagraphSlideShow)paragraph;
            NGBouquet bouquet = editorBouqet.Bouquet;

            pg.ItemsSource = bouquet.ItemSource;
            pg.SortMode = bouquet.SortMode;
            pg.ItemsParentUID = bouquet.ParentUID;
            pg.Items = bouquet.ItemsXML;

            pg.NavigationStyle = layoutSettings.NavigationStyle;
            pg.NavigationAlignment = layoutSettings.NavigationAlignment;
            pg.ChangeEffect = layoutSettings.ChangeEffect;
            pg.ShowCaptions = layoutSettings.ShowCaptions;
            pg.AutoChangeDelay = layoutSettings.AutoChangeDelay;

            pg.CropRatioMain = layoutSettings.CropRatioMain;
            pg.CropRatioThumbnails = layoutSettings.CropRatioThumbnails;

            pg.ColorFrame = layoutSettings.ColorFrame;
            pg.ColorFrameHover = layoutSettings.ColorFrameHover;
            pg.ColorFrameSelected = layoutSettings.ColorFrameSelected;

            pg.ColorBackground = layoutSettings.ColorBackground;
            pg.ColorBackgroundHover = layoutSettings.ColorBackgroundHover;
            pg.ColorBackgroundSelected = layoutSettings.ColorBackgroundSelected;

            pg.ColorText = layoutSettings.ColorText;
            pg.ColorTextHover = layoutSettings.ColorTextHover;
            pg.ColorTextSelected = layoutSettings.ColorTextSelected;

            pg.ColorSchemeCaption = layoutSettings.ColorSchemeCaption;

            // CreatePreview binds its Preview to PreviewData, so this line is what passes the
            // chosen navigation style to the preview.
            pg.PreviewData = NG.EnumToString(layoutSettings.NavigationStyle);

            // Stored on the factory, so the next editor it creates gets the same drag-source
            // visibility in WriteToControls.
            factory.ShowDragSource = editorBouqet.ShowDragSource;
        }

        /// <summary>
        /// Writes the paragraph properties to the controls
        /// </summary>
        /// <param name="paragraph"></param>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphSlideShow pg = (NGPluginParagraphSlideShow)paragraph;
            // A new bouquet is built on each call, so nothing from a previously edited paragraph
            // stays in the editor.
            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemSource = pg.ItemsSource;
            bouquet.SortMode = pg.SortMode;
            bouquet.ParentUID = pg.ItemsParentUID;
            bouquet.ItemsXML = pg.Items;
            editorBouqet.Bouquet = bouquet;


            // A fresh settings object is made for each paragraph and assigned before the selector
            // is set below, because the style-change handler writes into layoutSettings.
            layoutSettings = new WindowEditLayout.LayoutSettings();

            layoutSettings.NavigationStyle = pg.NavigationStyle;
            layoutSettings.NavigationAlignment = pg.NavigationAlignment;
            layoutSettings.ChangeEffect = pg.ChangeEffect;
            layoutSettings.ShowCaptions = pg.ShowCaptions;
            layoutSettings.AutoChangeDelay = pg.AutoChangeDelay;

            layoutSettings.CropRatioMain = pg.CropRatioMain;
            layoutSettings.CropRatioThumbnails = pg.CropRatioThumbnails;

            layoutSettings.ColorFrame = pg.ColorFrame;
            layoutSettings.ColorFrameHover = pg.ColorFrameHover;
            layoutSettings.ColorFrameSelected = pg.ColorFrameSelected;

            layoutSettings.ColorBackground = pg.ColorBackground;
            layoutSettings.ColorBackgroundHover = pg.ColorBackgroundHover;
            layoutSettings.ColorBackgroundSelected = pg.ColorBackgroundSelected;

            layoutSettings.ColorText = pg.ColorText;
            layoutSettings.ColorTextHover = pg.ColorTextHover;
            layoutSettings.ColorTextSelected = pg.ColorTextSelected;

            layoutSettings.ColorSchemeCaption = pg.ColorSchemeCaption;
            
            // layoutSettings already holds this same style, so a change event raised by this
            // assignment would write back an identical value.
            navigationStyleSelector.NavigationStyle = pg.NavigationStyle;

            editorBouqet.ShowDragSource = factory.ShowDragSource;
        }

        private void advancedSettings_Click(object sender, RoutedEventArgs e)
        {
            // Only when Show returns true is the inline selector updated from layoutSettings, so
            // the selector and the settings name the same style.
            if(WindowEditLayout.Show(Session, layoutSettings, this))
            {
                navigationStyleSelector.NavigationStyle = layoutSettings.NavigationStyle;
            }
        }

        private void NavigationStyleSelector_NavigationStyleChanged(object sender, RoutedEventArgs e)
        {
            // ReadFromControls takes the navigation style from layoutSettings, not from the
            // selector, so each selector change is copied here at once.
            layoutSettings.NavigationStyle = navigationStyleSelector.NavigationStyle;
            advancedSettings.IsOpen = false;
        }
    }
}
