/*
 * Edits a gallery paragraph. WriteToControls copies the paragraph's picture selection into a
 * bouquet editor and its layout values into a LayoutSettings object, and ReadFromControls copies
 * both back. The layout values have no controls here: the advanced settings dialog edits that same
 * LayoutSettings object in place. WriteToControls must run before ReadFromControls or the dialog,
 * because settings is assigned only there.
 */
using ZalvaRo;
using System.Windows.Controls;

namespace NGPluginParagraphLiquidGalleryNS
{
  /// <summary>
  /// Interaktionslogik für EditorControlDefault.xaml
  /// </summary>
  public partial class EditorControlDefault : NGPluginParagraphEditorControl
  {
    private NGPluginParagraphLiquidGallery paragraph;
    private NGPluginParagraphFactoryLiquidGallery factory;

    /// <summary>
    /// Holds the layout values between WriteToControls and ReadFromControls; WindowConfig writes
    /// accepted changes into this same instance.
    /// </summary>
    WindowConfig.LayoutSettings settings;

    

    public EditorControlDefault(NGSession session, NGPluginParagraphFactoryLiquidGallery factory)
    {
      InitializeComponent();
      Session = session;
      this.factory = factory;
    }

    public override void ReadFromControls(NGPluginParagraph paragraph)
    {
      base.ReadFromControls(paragraph);
      NGPluginParagraphLiquidGallery liquidParagraph = paragraph as NGPluginParagraphLiquidGallery;
      NGBouquet bouquet = editorBouqet.Bouquet;
      liquidParagraph.ItemsSource = bouquet.ItemSource;
      liquidParagraph.SortMode = bouquet.SortMode;
      liquidParagraph.ItemsParentUID = bouquet.ParentUID;
      liquidParagraph.Items = bouquet.ItemsXML;
      liquidParagraph.Captions = settings.Captions;
      liquidParagraph.Gutter = settings.Gutter;
      liquidParagraph.Panorama = settings.Panorama;
      liquidParagraph.Size = settings.Size;
      // The flag is stored on the factory, so later editors created by that factory pick up this
      // choice.
      factory.ShowDragSource = editorBouqet.ShowDragSource;

    }

    public override void WriteToControls(NGPluginParagraph paragraph)
    {
      base.WriteToControls(paragraph);
      NGPluginParagraphLiquidGallery liquidParagraph = paragraph as NGPluginParagraphLiquidGallery;
      NGBouquet bouquet = new NGBouquet();
      bouquet.ItemSource = liquidParagraph.ItemsSource;
      bouquet.SortMode = liquidParagraph.SortMode;
      bouquet.ParentUID = liquidParagraph.ItemsParentUID;
      bouquet.ItemsXML = liquidParagraph.Items;
      settings = new WindowConfig.LayoutSettings() { Captions = liquidParagraph.Captions, Gutter = liquidParagraph.Gutter, Panorama = liquidParagraph.Panorama, Size = liquidParagraph.Size };
      editorBouqet.ShowDragSource = factory.ShowDragSource;

      this.paragraph = liquidParagraph;
      editorBouqet.Bouquet = bouquet;

    }

    private void advancedSettings_Click(object sender, System.Windows.RoutedEventArgs e)
    {

      // Opens the dialog over this control's parent window. The return value is not needed,
      // because accepted changes already sit in settings.
      WindowConfig.Show(settings, this);
    }

  }
  
}
