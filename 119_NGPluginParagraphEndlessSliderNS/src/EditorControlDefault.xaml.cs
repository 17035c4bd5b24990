/*
 * Edits an endless-slider paragraph in two parts: the bouquet editor control holds the item list,
 * source, sort mode and parent UID, and a WindowConfig.LayoutSettings object holds the caption,
 * bullet, timing and size settings. WriteToControls copies the paragraph into both parts, and
 * ReadFromControls copies them back. ReadFromControls therefore relies on WriteToControls having
 * created layoutSettings first. The advanced-settings dialog edits that same settings object in
 * place, so its changes reach the paragraph only on the next ReadFromControls.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphEndlessSliderNS
{
  public partial class EditorControlDefault : NGPluginParagraphEditorControl
  {
    private NGPluginParagraphFactoryEndlessSlider factory;
    /// <summary>
    /// WriteToControls creates this object and hands it by reference to WindowConfig, which
    /// overwrites its fields when the dialog is accepted; a cancelled dialog leaves it untouched.
    /// </summary>
    WindowConfig.LayoutSettings layoutSettings;

    // Create and initialize the control:
    public EditorControlDefault(NGSession session, NGPluginParagraphFactoryEndlessSlider factory)
    {
      this.InitializeComponent();
      this.Session = session;
      this.factory = factory;
    }

    // Read the controls' values:
    public override void ReadFromControls(NGPluginParagraph paragraph)
    {
      base.ReadFromControls(paragraph);

      // The paragraph must be an NGPluginParagraphEndlessSlider; any other type makes the cast
      // yield null and the assignments below throw.
      NGPluginParagraphEndlessSlider endlessslider = paragraph as NGPluginParagraphEndlessSlider;

      NGBouquet bouquet = this.editorBouqet.Bouquet;
      endlessslider.ItemsSource = bouquet.ItemSource;
      endlessslider.SortMode = bouquet.SortMode;
      endlessslider.ItemsParentUID = bouquet.ParentUID;
      endlessslider.Items = bouquet.ItemsXML;
      endlessslider.Autochange = layoutSettings.Autochange;
      endlessslider.CaptionsBold = layoutSettings.CaptionsBold;
      endlessslider.CaptionsItalic = layoutSettings.CaptionsItalic;
      endlessslider.CaptionsShadow = layoutSettings.CaptionsShadow;
      endlessslider.CaptionsUpper = layoutSettings.CaptionsUpper;
      endlessslider.CaptionsWide = layoutSettings.CaptionsWide;
      endlessslider.CaptionsSize = layoutSettings.CaptionsSize;
      endlessslider.CaptionsColor = layoutSettings.CaptionsColor;
      endlessslider.Panorama = layoutSettings.Panorama;
      endlessslider.SliderHeight = layoutSettings.SliderHeight;
      endlessslider.BulletColorA = layoutSettings.BulletColorA;
      endlessslider.BulletColorB = layoutSettings.BulletColorB;
      endlessslider.BulletStyle = layoutSettings.BulletStyle;

      // The drag-source visibility is kept on the factory, not on the paragraph, so the choice
      // carries over to later editors created by the same factory.
      factory.ShowDragSource = this.editorBouqet.ShowDragSource;
    }

    // Write the controls' values:
    public override void WriteToControls(NGPluginParagraph paragraph)
    {
      base.WriteToControls(paragraph);

      NGPluginParagraphEndlessSlider endlessslider = paragraph as NGPluginParagraphEndlessSlider;

      NGBouquet bouquet = new NGBouquet();
      bouquet.ItemSource = endlessslider.ItemsSource;
      bouquet.SortMode = endlessslider.SortMode;
      bouquet.ParentUID = endlessslider.ItemsParentUID;
      bouquet.ItemsXML = endlessslider.Items;
      this.editorBouqet.Bouquet = bouquet;
      this.editorBouqet.ShowDragSource = factory.ShowDragSource;

      layoutSettings = new WindowConfig.LayoutSettings()
      {
        Autochange = endlessslider.Autochange,
        CaptionsBold = endlessslider.CaptionsBold,
        CaptionsItalic = endlessslider.CaptionsItalic,
        CaptionsShadow = endlessslider.CaptionsShadow,
        CaptionsUpper = endlessslider.CaptionsUpper,
        CaptionsWide = endlessslider.CaptionsWide,
        CaptionsColor = endlessslider.CaptionsColor,
        CaptionsSize = endlessslider.CaptionsSize,
        Panorama = endlessslider.Panorama,
        SliderHeight = endlessslider.SliderHeight,
        BulletColorA = endlessslider.BulletColorA,
        BulletColorB = endlessslider.BulletColorB,
        BulletStyle = endlessslider.BulletStyle
      };
    }

    private void advancedSettings_Click(object sender, RoutedEventArgs e)
    {
      // The dialog's return value is ignored because accepted values are already in
      // layoutSettings, which the next ReadFromControls copies into the paragraph.
      WindowConfig.Show(this.Session, layoutSettings, this);
    }
  }
}
