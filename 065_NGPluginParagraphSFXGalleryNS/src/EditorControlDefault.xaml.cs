/*
 * Editor panel that moves the gallery paragraph's settings both ways: WriteToControls loads the
 * picture set, zoom and fade color into the bouquet editor, slider and color picker, and
 * ReadFromControls copies the edited values back onto the paragraph, each after the base class has
 * handled its own part.
 */
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphSFXGalleryNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();


            Session = session;

        }



        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            NGPluginParagraphSFXGallery typedParagraph = paragraph as NGPluginParagraphSFXGallery;

            // The bouquet's four fields map one-to-one onto the paragraph's item source, sort
            // mode, parent UID and items XML, mirroring WriteToControls.
            NGBouquet bouquet = editorBouqet.Bouquet;

            typedParagraph.ItemsSource = bouquet.ItemSource;
            typedParagraph.SortMode = bouquet.SortMode;
            typedParagraph.ItemsParentUID = bouquet.ParentUID;
            typedParagraph.Items = bouquet.ItemsXML;

            // The cast truncates the slider's double, so a value of 20.7 is stored as 20.
            typedParagraph.Zoom = (int)sliderZoom.Value;

            typedParagraph.FadeColor = colorFade.SelectedColor;

        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphSFXGallery typedParagraph = paragraph as NGPluginParagraphSFXGallery;

            // A fresh bouquet is assembled from the four stored fields and handed to the bouquet
            // editor as a whole.
            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemSource = typedParagraph.ItemsSource;
            bouquet.SortMode = typedParagraph.SortMode;
            bouquet.ParentUID = typedParagraph.ItemsParentUID;
            bouquet.ItemsXML = typedParagraph.Items;

            editorBouqet.Bouquet = bouquet;

            sliderZoom.Value = typedParagraph.Zoom;

            colorFade.SelectedColor = typedParagraph.FadeColor;

        }

    }
}
