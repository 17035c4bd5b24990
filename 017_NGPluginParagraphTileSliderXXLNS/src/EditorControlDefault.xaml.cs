/*
 * Moves a tile slider paragraph's picture selection and layout settings between the paragraph
 * object and this editor. WriteToControls copies the paragraph into a fresh bouquet for the
 * editorBouqet control and into a new settings object. The advanced settings dialog edits that
 * settings object. ReadFromControls copies the bouquet and the settings back onto a paragraph.
 * WriteToControls has to run first, because it is the only place that creates the settings object
 * the other two methods read.
 */
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTileSliderXXLNS
{
	public partial class EditorControlDefault: NGPluginParagraphEditorControl
	{
		/// <summary>
		/// Kept so each WriteToControls can read the factory's ShowDragSource flag.
		/// </summary>
		private NGPluginParagraphFactoryTileSliderXXL factory;
		
		/// <summary>
		/// Holds the working copy of the layout values between WriteToControls and
		/// ReadFromControls; it is null until WriteToControls has run.
		/// </summary>
		private WindowAdvancedSettings.Settings settings;

		public EditorControlDefault(ZalvaRo.NGSession session, NGPluginParagraphFactoryTileSliderXXL factory)
		{
			InitializeComponent();
			Session = session;
			this.factory = factory;
		}	
		
		/// <summary>
		/// The paragraph must be an NGPluginParagraphTileSliderXXL: the "as" cast gives null for
		/// any other type, and the first assignment below would then throw.
		/// </summary>
		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
			base.ReadFromControls(paragraph);
			NGPluginParagraphTileSliderXXL plugin = paragraph as NGPluginParagraphTileSliderXXL;

			NGBouquet bouquet = editorBouqet.Bouquet;
			plugin.ItemsSource = bouquet.ItemSource;
			plugin.SortMode = bouquet.SortMode;
			plugin.ItemsParentUID = bouquet.ParentUID;
			plugin.Items = bouquet.ItemsXML;

			// Every layout value comes from the settings copy, so edits made in the dialog reach
			// the paragraph only at this point.
			plugin.Panorama = settings.Panorama;
			plugin.TileGutter = settings.TileGutter;
			plugin.TileZoom = settings.TileZoom;
			plugin.TilePadding = settings.TilePadding;
			plugin.TileZoom = settings.TileZoom;
			plugin.TileRatioDesktop = settings.TileRatioDesktop;
			plugin.TileRatioMobile = settings.TileRatioMobile;
			plugin.TileRoundedCorners = settings.TileRoundedCorners;
			plugin.TileRoundedCornersNav = settings.TileRoundedCornersNav;
			plugin.TileShadow = settings.TileShadow;
			plugin.TileBorderNav = settings.TileBorderNav;
			plugin.TileBackgroundColor = settings.TileBackgroundColor;
			plugin.TileLinkColor = settings.TileLinkColor;
			plugin.TileBackgroundColorSelected = settings.TileBackgroundColorSelected;
			plugin.TileLinkColorSelected = settings.TileLinkColorSelected;
			plugin.LinksPosition = settings.LinksPosition;
			plugin.TileLinkSize = settings.TileLinkSize;
			plugin.TileLinkBold = settings.TileLinkBold;
			plugin.TileLinkUppercase = settings.TileLinkUppercase;
			plugin.TileHideCaptionsMobile = settings.TileHideCaptionsMobile;
			// Stores the string form of LinksPosition, which Preview compares against "Before" and
			// "Over" to pick its layout.
			plugin.PreviewData = NG.EnumToString(settings.LinksPosition);
			plugin.UseLightbox = settings.UseLightbox;
		}	

		public override void WriteToControls(NGPluginParagraph paragraph)
		{
			base.WriteToControls(paragraph);
			NGPluginParagraphTileSliderXXL plugin = paragraph as NGPluginParagraphTileSliderXXL;
			
			// A new bouquet is built from the paragraph's four stored item fields rather than
			// reusing an earlier one, so the editor shows exactly what the paragraph holds.
			NGBouquet bouquet = new NGBouquet();
			bouquet.ItemSource = plugin.ItemsSource;
			bouquet.SortMode = plugin.SortMode;
			bouquet.ParentUID = plugin.ItemsParentUID;
			bouquet.ItemsXML = plugin.Items;
			editorBouqet.ShowDragSource = factory.ShowDragSource;
			editorBouqet.Bouquet = bouquet;
			// A new settings object replaces any earlier one on each call, so values the dialog
			// changed but that were never read back are dropped.
			settings = new WindowAdvancedSettings.Settings()
			{
				Panorama = plugin.Panorama,
				TileGutter = plugin.TileGutter,
				TilePadding = plugin.TilePadding,
				TileRatioDesktop = plugin.TileRatioDesktop,
				TileRatioMobile = plugin.TileRatioMobile,
				TileRoundedCorners = plugin.TileRoundedCorners,
				TileRoundedCornersNav = plugin.TileRoundedCornersNav,
				TileShadow = plugin.TileShadow,
				TileBorderNav = plugin.TileBorderNav,
				TileZoom = plugin.TileZoom,
				UseLightbox = plugin.UseLightbox,
				TileBackgroundColor = plugin.TileBackgroundColor,
				TileLinkColor = plugin.TileLinkColor,
				TileBackgroundColorSelected = plugin.TileBackgroundColorSelected,
				TileLinkColorSelected = plugin.TileLinkColorSelected,
				TileLinkSize = plugin.TileLinkSize,
				TileLinkBold = plugin.TileLinkBold,
				TileLinkUppercase = plugin.TileLinkUppercase,
				TileHideCaptionsMobile = plugin.TileHideCaptionsMobile,
				LinksPosition = plugin.LinksPosition,
			};
			// The bouquet editor's crop ratio follows the desktop tile ratio.
			editorBouqet.CropRatio = settings.TileRatioDesktop;
		}
	

        /// <summary>
        /// Handle click in the button to show advanced settings dialog
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
		private void advancedSettings_Click(object sender, RoutedEventArgs e)
		{
			// The crop ratio is re-read after the dialog so the bouquet editor matches
			// settings.TileRatioDesktop once the dialog is closed.
			WindowAdvancedSettings.Show(settings, Session, this);
			editorBouqet.CropRatio = settings.TileRatioDesktop;
		}		

	}
}
