/*
 * Edits a stack paragraph through a bouquet editor, a crop-ratio combo box and a round check box.
 * WriteToControls packs the paragraph's item source, sort mode, parent UID and item XML into a new
 * bouquet for the editor and sets the crop and round controls. ReadFromControls copies those same
 * values back from the editor's bouquet into the paragraph. Changing the crop selection also
 * passes the ratio to the bouquet editor.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphSFXStackNS {
  public partial class EditorControlDefault: ZalvaRo.NGPluginParagraphEditorControl {
    #region the stuff
    public EditorControlDefault(ZalvaRo.NGSession session) {
      InitializeComponent();
      Session = session;
    }
    #endregion
    #region control handling
    public override void ReadFromControls(ZalvaRo.NGPluginParagraph paragraph) {
      base.ReadFromControls(paragraph);
      // Assumes the editor is only given stack paragraphs; any other type leaves stackParagraph null and the
      // next assignments throw.
      NGPluginParagraphSFXStack stackParagraph = paragraph as NGPluginParagraphSFXStack;
      ZalvaRo.NGBouquet bouquet = editorBouqet.Bouquet;
      stackParagraph.ItemsSource = bouquet.ItemSource;
      stackParagraph.SortMode = bouquet.SortMode;
      stackParagraph.ItemsParentUID = bouquet.ParentUID;
      stackParagraph.Items = bouquet.ItemsXML;

      stackParagraph.Crop = comboBoxCropRatio.SelectedRatio;
      // IsChecked is nullable here, so Value throws if the box holds no value.
      stackParagraph.Round = checkBoxRound.IsChecked.Value;
    }

    public override void WriteToControls(ZalvaRo.NGPluginParagraph paragraph) {
      base.WriteToControls(paragraph);
      NGPluginParagraphSFXStack stackParagraph = paragraph as NGPluginParagraphSFXStack;
      ZalvaRo.NGBouquet bouquet = new ZalvaRo.NGBouquet() {
        ItemSource = stackParagraph.ItemsSource,
        SortMode = stackParagraph.SortMode,
        ParentUID = stackParagraph.ItemsParentUID,
        ItemsXML = stackParagraph.Items
      };
      // A fresh bouquet is handed over, so the editor never shares an object with the paragraph.
      editorBouqet.Bouquet = bouquet;

      comboBoxCropRatio.SelectedRatio = stackParagraph.Crop;
      checkBoxRound.IsChecked = stackParagraph.Round;
    }

    #endregion

    private void comboBoxCropRatio_SelectionChanged(object sender, SelectionChangedEventArgs e) {
      // Keeps the bouquet editor's crop ratio in step with the combo box selection.
      editorBouqet.CropRatio = comboBoxCropRatio.SelectedRatio;
    }
  }

}
