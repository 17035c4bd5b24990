/*
 * Connects a picture-stretch paragraph to its editor controls. WriteToControls copies the
 * paragraph's item fields into a new bouquet for the bouquet editor, and copies caption, summary,
 * colors and crop ratio into a GallerySettings object. The Advanced settings button lets
 * WindowConfig edit that object in place. ReadFromControls then writes the bouquet and the
 * settings back onto the paragraph. The drag-source flag is kept on the factory, which creates
 * each editor, so it carries over to the next editor.
 */
using ZalvaRo;
using System.Windows;
using System.Windows.Controls;

/**************************************************************************/
///  \class  EditorControlDefault
///
///  \date   2011/04/29
///
///  \brief  This is one possible way to create an editor control containing
///          the various edit controls.
/**************************************************************************/
namespace NGPluginParagraphPictureStretchNS
{
	public partial class EditorControlDefault : ZalvaRo.NGPluginParagraphEditorControl
	{
		private NGPluginParagraphPictureStretchNS.NGPluginParagraphFactoryPictureStretch factory;

		/// <summary>
		/// Created only in WriteToControls, so that call must run before ReadFromControls or the
		/// click handler uses this field.
		/// </summary>
		private NGPluginParagraphPictureStretchNS.WindowConfig.GallerySettings settings;

		public EditorControlDefault(ZalvaRo.NGSession session, NGPluginParagraphPictureStretchNS.NGPluginParagraphFactoryPictureStretch factory)
			: base()
		{
			InitializeComponent();
			this.Session = session;
			this.factory = factory;
		}

		public override void ReadFromControls(ZalvaRo.NGPluginParagraph paragraph)
		{
			base.ReadFromControls(paragraph);

			NGPluginParagraphPictureStretchNS.NGPluginParagraphPictureStretch myParagraph = paragraph as NGPluginParagraphPictureStretchNS.NGPluginParagraphPictureStretch;

			ZalvaRo.NGBouquet bouquet = editorBouqet.Bouquet;
			myParagraph.ItemsSource = bouquet.ItemSource;
			myParagraph.SortMode = bouquet.SortMode;
			myParagraph.ItemsParentUID = bouquet.ParentUID;
			myParagraph.Items = bouquet.ItemsXML;

			myParagraph.GalleryCaption = settings.Caption;
			myParagraph.GallerySummary = settings.Summary;
			myParagraph.BackgroundColor = settings.ColorBackground;
			myParagraph.ForegroundColor = settings.ColorForeground;
			myParagraph.CropRatio = settings.CropRatio;

			// Stored on the factory rather than the paragraph; WriteToControls reads it back into
			// the next editor.
			factory.ShowDragSource = editorBouqet.ShowDragSource;
		}

		public override void WriteToControls(ZalvaRo.NGPluginParagraph paragraph)
		{
			base.WriteToControls(paragraph);

			NGPluginParagraphPictureStretchNS.NGPluginParagraphPictureStretch myParagraph = paragraph as NGPluginParagraphPictureStretchNS.NGPluginParagraphPictureStretch;

			ZalvaRo.NGBouquet bouquet = new ZalvaRo.NGBouquet();
			bouquet.ItemSource = myParagraph.ItemsSource;
			bouquet.SortMode = myParagraph.SortMode;
			bouquet.ParentUID = myParagraph.ItemsParentUID;
			bouquet.ItemsXML = myParagraph.Items;
			editorBouqet.ShowDragSource = factory.ShowDragSource;
			editorBouqet.Bouquet = bouquet;

			// Gives the bouquet editor the same crop ratio that goes into settings below.
			editorBouqet.CropRatio = myParagraph.CropRatio;

			settings = new WindowConfig.GallerySettings
			{
				Caption = myParagraph.GalleryCaption,
				Summary = myParagraph.GallerySummary,
				ColorBackground = myParagraph.BackgroundColor,
				ColorForeground = myParagraph.ForegroundColor,
				CropRatio = myParagraph.CropRatio
			};
		}

		private void advancedSettings_Click(object sender, RoutedEventArgs e)
		{
			if (WindowConfig.Show(Session, settings, this))
			{
				// The dialog has already edited settings in place, so only the crop ratio needs
				// pushing to the bouquet editor; caption, summary and colors stay in settings
				// until ReadFromControls.
				editorBouqet.CropRatio = settings.CropRatio;
			}
		}
	}
}
