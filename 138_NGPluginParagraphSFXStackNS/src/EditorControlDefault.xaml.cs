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
      // Assumes the editor is only given stack paragraphs; any other type leaves pri null and the
      // next assignments throw.
      NGPluginParagraphSFXStack pri = paragraph as NGPluginParagraphSFXStack;
      ZalvaRo.NGBouquet mmo = editorBouqet.Bouquet;
      pri.ItemsSource = mmo.ItemSource;
      pri.SortMode = mmo.SortMode;
      pri.ItemsParentUID = mmo.ParentUID;
      pri.Items = mmo.ItemsXML;

      pri.Crop = comboBoxCropRatio.SelectedRatio;
      // IsChecked is nullable; the check box has no three-state setting, so Value is set after
      // WriteToControls.
      pri.Round = checkBoxRound.IsChecked.Value;
    }

    public override void WriteToControls(ZalvaRo.NGPluginParagraph paragraph) {
      base.WriteToControls(paragraph);
      NGPluginParagraphSFXStack pri = paragraph as NGPluginParagraphSFXStack;
      ZalvaRo.NGBouquet mmo = new ZalvaRo.NGBouquet() {
        ItemSource = pri.ItemsSource,
        SortMode = pri.SortMode,
        ParentUID = pri.ItemsParentUID,
        ItemsXML = pri.Items
      };
      // A fresh bouquet is built each time so editor edits do not change the paragraph until
      // ReadFromControls copies them back.
      editorBouqet.Bouquet = mmo;

      comboBoxCropRatio.SelectedRatio = pri.Crop;
      checkBoxRound.IsChecked = pri.Round;
    }

    #endregion

    private void comboBoxCropRatio_SelectionChanged(object sender, SelectionChangedEventArgs e) {
      // Keeps the bouquet preview cropped to the ratio currently chosen, before the paragraph
      // itself is updated.
      editorBouqet.CropRatio = comboBoxCropRatio.SelectedRatio;
    }
  }

}
