/*
 * Edits a tile-matrix paragraph. WriteToControls copies the paragraph's picture-set fields into a
 * new NGBouquet for the bouquet editor, and its layout and caption fields into a private settings
 * object. ReadFromControls copies both back onto the paragraph. The advanced-settings button opens
 * a window over that same settings object, then refreshes the bouquet editor's crop ratio and
 * column count from it. Because settings is only created in WriteToControls, that method has to
 * run before ReadFromControls or the button handler. The drag-source toggle is kept on the factory
 * rather than on the editor, so it carries over between editors the factory creates.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTileMatrixNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Owner of the shared ShowDragSource flag; the factory passes itself in when it builds
        /// this editor.
        /// </summary>
        NGPluginParagraphFactoryTileMatrix factory;
        /// <summary>
        /// Null until WriteToControls fills it; it holds the layout and caption values between
        /// loading and saving.
        /// </summary>
        WindowAdvancedSettings.Settings settings;
        public EditorControlDefault(NGSession session, NGPluginParagraphFactoryTileMatrix factory)
        {
            InitializeComponent();
            Session = session;
            this.factory = factory;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            NGPluginParagraphTileMatrix plugin = paragraph as NGPluginParagraphTileMatrix;
            
            var Bouquet = editorBouqet.Bouquet;
            plugin.ItemsSource = Bouquet.ItemSource;
            plugin.SortMode = Bouquet.SortMode;
            plugin.ItemsParentUID = Bouquet.ParentUID;
            plugin.Items = Bouquet.ItemsXML;
            plugin.Columns = settings.Columns;
            plugin.TileRatio = settings.TileRatio;
            plugin.Panorama = settings.Panorama;
            plugin.TileHover= settings.TileHover;
            plugin.UseLightbox = settings.UseLightbox;
            plugin.TileGutter = settings.TileGutter;
            plugin.FullRows = settings.FullRows;
            plugin.TileRoundedCorners = settings.TileRoundedCorners;
            

            plugin.TileShadow= settings.TileShadow;
            plugin.TileBackgroundColor= settings.TileBackgroundColor;
            plugin.TileCaptionBold = settings.TileCaptionBold;
            plugin.TileCaptionColor = settings.TileCaptionColor;
            plugin.TileCaptionSize = settings.TileCaptionSize;
            plugin.TileCaptionUppercase = settings.TileCaptionUppercase;
            plugin.TileCaptionAlignment = settings.TileCaptionAlignment;
            plugin.TileCaptionPadding = settings.TileCaptionPadding;
            plugin.TileShowCaptions = settings.TileShowCaptions;

            // PreviewData carries the column count as text, e.g. 4 columns gives "4", which
            // Preview parses to show that many tiles.
            plugin.PreviewData = NG.IntToString(settings.Columns);
            // Stored on the factory so the next editor it creates starts with the same drag-source
            // visibility.
            factory.ShowDragSource = editorBouqet.ShowDragSource;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphTileMatrix plugin = paragraph as NGPluginParagraphTileMatrix;

            var Bouquet = new NGBouquet();
            Bouquet.ItemSource = plugin.ItemsSource;
            Bouquet.SortMode = plugin.SortMode;
            Bouquet.ParentUID = plugin.ItemsParentUID;
            Bouquet.ItemsXML = plugin.Items;

            settings = new WindowAdvancedSettings.Settings
            {
                Columns = plugin.Columns,
                Panorama = plugin.Panorama,
                TileHover = plugin.TileHover,
                UseLightbox = plugin.UseLightbox,
                TileGutter = plugin.TileGutter,
                TileRatio = plugin.TileRatio,
                TileRoundedCorners = plugin.TileRoundedCorners,
                TileShadow = plugin.TileShadow,
                TileCaptionBold = plugin.TileCaptionBold,
                TileCaptionColor = plugin.TileCaptionColor,
                TileCaptionSize = plugin.TileCaptionSize,
                TileCaptionUppercase = plugin.TileCaptionUppercase,
                TileCaptionAlignment = plugin.TileCaptionAlignment,
                TileBackgroundColor = plugin.TileBackgroundColor,
                TileCaptionPadding = plugin.TileCaptionPadding,
                TileShowCaptions = plugin.TileShowCaptions,
                FullRows = plugin.FullRows
            };

            editorBouqet.ShowDragSource = factory.ShowDragSource;
            editorBouqet.Bouquet = Bouquet;
            // The bouquet editor gets the same tile ratio and column count as the settings.
            editorBouqet.CropRatio = settings.TileRatio;
            editorBouqet.ColCount = settings.Columns;
        }


        void advancedSettings_Click(object sender, RoutedEventArgs e)
        {
            WindowAdvancedSettings.Show(Session, settings, this);
            // Re-read after the window call so the bouquet editor picks up any ratio or column
            // value now held in settings.
            editorBouqet.CropRatio = settings.TileRatio;
            editorBouqet.ColCount = settings.Columns;
        }
    }
}
