/*
 * Editor control that moves a tile peek slider paragraph's data into and out of its UI.
 * WriteToControls splits the paragraph into a new NGBouquet for the bouquet editor (item source,
 * sort mode, parent UID, items XML) and a new WindowSettings.Settings object for the display
 * options. The advanced settings button hands that same settings object to WindowSettings.Show.
 * ReadFromControls copies the bouquet and settings back onto the paragraph. The settings field is
 * null until WriteToControls has run, so that call must come before the others.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Windows.Controls.Primitives;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTilePeekSliderNS
{
    /// <summary>
    /// This plugin editor control is needed by the main application so it can modify this specific plugin.
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Created by WriteToControls, passed to the advanced settings dialog, and read back by
        /// ReadFromControls.
        /// </summary>
        WindowSettings.Settings settings;
        /// <summary>
        /// Static, so the bouquet editor's drag-source toggle saved in ReadFromControls is handed
        /// to the next editor instance in WriteToControls; it starts as true.
        /// </summary>
        static bool ShowDragSource = true;

        public EditorControlDefault(NGSession session) : base()
        {
            InitializeComponent();
            this.Session = session;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            // The paragraph must be an NGPluginParagraphTilePeekSlider: the as-cast yields null
            // for any other type, and the assignments below then throw.
            NGPluginParagraphTilePeekSlider plugin = paragraph as NGPluginParagraphTilePeekSlider;
            NGBouquet bouquet = editorBouqet.Bouquet;
            plugin.ItemsSource = bouquet.ItemSource;
            plugin.SortMode = bouquet.SortMode;
            plugin.ItemsParentUID = bouquet.ParentUID;
            plugin.Items = bouquet.ItemsXML;
            // Display options come from the settings object rather than from controls, so values
            // chosen in the advanced settings dialog reach the paragraph here.
            plugin.CropRatioDesktop = settings.CropRatioDesktop;
            plugin.CropRatioMobile = settings.CropRatioMobile;
            plugin.Panorama = settings.Panorama;
            plugin.ShowCaptions = settings.ShowCaptions;
            plugin.NavStyle = settings.NavStyle;
            plugin.NavWidth = settings.NavWidth;
            plugin.BulletStyle = settings.BulletStyle;
            plugin.TileRoundedCorners = settings.TileRoundedCorners;
            plugin.TileMargin = settings.TileMargin;
            plugin.TileShadow = settings.TileShadow;
            plugin.TileCaptionBold = settings.TileCaptionBold;
            plugin.TileCaptionColor = settings.TileCaptionColor;
            plugin.TileCaptionSize = settings.TileCaptionSize;
            plugin.TileCaptionUppercase = settings.TileCaptionUppercase;
            plugin.NavColor = settings.NavColor;
            plugin.BulletColor = settings.BulletColor;
            ShowDragSource = editorBouqet.ShowDragSource;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphTilePeekSlider plugin = paragraph as NGPluginParagraphTilePeekSlider;
            // A fresh bouquet is built from the paragraph's four item properties and assigned
            // whole, so the editor shows exactly what the paragraph stores.
            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemSource = plugin.ItemsSource;
            bouquet.SortMode = plugin.SortMode;
            bouquet.ParentUID = plugin.ItemsParentUID;
            bouquet.ItemsXML = plugin.Items;
            editorBouqet.Bouquet = bouquet;
            this.settings = new WindowSettings.Settings()
            {
                CropRatioDesktop = plugin.CropRatioDesktop,
                CropRatioMobile = plugin.CropRatioMobile,
                Panorama = plugin.Panorama,
                ShowCaptions = plugin.ShowCaptions,
                NavStyle = plugin.NavStyle,
                NavWidth = plugin.NavWidth,
                BulletStyle = plugin.BulletStyle,
                TileRoundedCorners = plugin.TileRoundedCorners,
                TileMargin = plugin.TileMargin,
                TileShadow = plugin.TileShadow,
                TileCaptionBold = plugin.TileCaptionBold,
                TileCaptionColor = plugin.TileCaptionColor,
                TileCaptionSize = plugin.TileCaptionSize,
                TileCaptionUppercase = plugin.TileCaptionUppercase,
                BulletColor = plugin.BulletColor,
                NavColor = plugin.NavColor
            };
            // Only the desktop crop ratio is handed to the bouquet editor; the mobile ratio lives
            // in settings alone.
            editorBouqet.CropRatio = settings.CropRatioDesktop;
            editorBouqet.ShowDragSource = ShowDragSource;
        }

        private void advancedSettings_Click(object sender, RoutedEventArgs e)
        {
            WindowSettings.Show(this.settings, this.Session, this);
            // Re-applies the desktop crop ratio after Show returns, so the bouquet editor matches
            // what settings holds after the dialog.
            editorBouqet.CropRatio = settings.CropRatioDesktop;
        }
    }
}
