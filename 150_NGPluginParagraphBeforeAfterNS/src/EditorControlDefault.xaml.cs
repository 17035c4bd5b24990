/*
 * Provides the editing panel for a before/after paragraph. The constructor fills the button-style
 * list with named brushes taken from the control's resources. WriteToControls loads a paragraph's
 * values into the controls, and ReadFromControls copies the edited values back. Because of the
 * casts, both methods expect an NGPluginParagraphBeforeAfter. The aspect-ratio combo is the single
 * source of the crop ratio, and the code copies that ratio into both picture pickers so the two
 * images are always cropped alike.
 */
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;
using NGPluginParagraphBeforeAfterNS;

namespace NGPluginParagraphBeforeAfterNS
{
  /// <summary>
  /// Interaction logic for EditorControlDefault.xaml
  /// </summary>
  public partial class EditorControlDefault : NGPluginParagraphEditorControl
  {

    /// <summary>
    /// Session is stored right after InitializeComponent, so the named controls and resources
    /// already exist when the style list is built.
    /// </summary>
    public EditorControlDefault(NGSession session)
    {
      InitializeComponent();
      Session = session;
      // The keys are the style names that ButtonStyle stores, such as "default", the paragraph's
      // own default. They form plain, "s"-prefixed and "q"-prefixed families plus a few single
      // entries. Each key must name a resource that holds a Brush, because a resource of any other
      // type makes the cast throw.
      listBoxButtonStyle.ItemsSource = new Dictionary<string, Brush>
      {
        { "default", (Brush)Resources["default"] },
        { "small", (Brush)Resources["small"] },
        { "triangle", (Brush)Resources["triangle"] },
        { "trianglebig", (Brush)Resources["trianglebig"] },
        { "trianglehollow", (Brush)Resources["trianglehollow"] },
        { "nav", (Brush)Resources["nav"] },
        { "doublenav", (Brush)Resources["doublenav"] },
        { "swing", (Brush)Resources["swing"] },
        { "swingalt", (Brush)Resources["swingalt"] },
        { "arrow", (Brush)Resources["arrow"] },
        { "arrowsmall", (Brush)Resources["arrowsmall"] },
        { "traffic", (Brush)Resources["traffic"] },
        { "turn", (Brush)Resources["turn"] },
        { "control", (Brush)Resources["control"] },
        { "game", (Brush)Resources["game"] },
        { "join", (Brush)Resources["join"] },
        { "bent", (Brush)Resources["bent"] },
        { "bentsmall", (Brush)Resources["bentsmall"] },
        { "swipe", (Brush)Resources["swipe"] },
        { "sdefault", (Brush)Resources["sdefault"] },
        { "ssmall", (Brush)Resources["ssmall"] },
        { "striangle", (Brush)Resources["striangle"] },
        { "strianglebig", (Brush)Resources["strianglebig"] },
        { "snav", (Brush)Resources["snav"] },
        { "sdoublenav", (Brush)Resources["sdoublenav"] },
        { "sswing", (Brush)Resources["sswing"] },
        { "sswingalt", (Brush)Resources["sswingalt"] },
        { "sarrow", (Brush)Resources["sarrow"] },
        { "sarrowsmall", (Brush)Resources["sarrowsmall"] },
        { "straffic", (Brush)Resources["straffic"] },
        { "sturn", (Brush)Resources["sturn"] },
        { "scontrol", (Brush)Resources["scontrol"] },
        { "sgame", (Brush)Resources["sgame"] },
        { "sjoin", (Brush)Resources["sjoin"] },
        { "sbent", (Brush)Resources["sbent"] },
        { "sbentsmall", (Brush)Resources["sbentsmall"] },
        { "sswipe", (Brush)Resources["sswipe"] },
        { "qdefault", (Brush)Resources["qdefault"] },
        { "qsmall", (Brush)Resources["qsmall"] },
        { "qtriangle", (Brush)Resources["qtriangle"] },
        { "qtrianglebig", (Brush)Resources["qtrianglebig"] },
        { "qtrianglehollow", (Brush)Resources["qtrianglehollow"] },
        { "qnav", (Brush)Resources["qnav"] },
        { "qdoublenav", (Brush)Resources["qdoublenav"] },
        { "qswing", (Brush)Resources["qswing"] },
        { "qswingalt", (Brush)Resources["qswingalt"] },
        { "qarrow", (Brush)Resources["qarrow"] },
        { "qarrowsmall", (Brush)Resources["qarrowsmall"] },
        { "qtraffic", (Brush)Resources["qtraffic"] },
        { "qturn", (Brush)Resources["qturn"] },
        { "qcontrol", (Brush)Resources["qcontrol"] },
        { "qgame", (Brush)Resources["qgame"] },
        { "qjoin", (Brush)Resources["qjoin"] },
        { "qbent", (Brush)Resources["qbent"] },
        { "qbentsmall", (Brush)Resources["qbentsmall"] },
        { "qswipe", (Brush)Resources["qswipe"] },
        { "plusminus", (Brush)Resources["plusminus"] },
        { "splusminus", (Brush)Resources["splusminus"] },
        { "bubble", (Brush)Resources["bubble"] },
        { "bright", (Brush)Resources["bright"] }
      };
    }

    /// <summary>
    /// Copies the control values into the paragraph. The paragraph is cast with as on each line, so
    /// a paragraph of another type yields null and throws on the first assignment.
    /// </summary>
    public override void ReadFromControls(NGPluginParagraph paragraph)
    {
      // The base editor reads its part before the fields specific to this plugin are copied.
      base.ReadFromControls(paragraph);
      (paragraph as NGPluginParagraphBeforeAfter).PictureBefore = pictureBefore.PictureUID;
      (paragraph as NGPluginParagraphBeforeAfter).PictureAfter = pictureAfter.PictureUID;
      (paragraph as NGPluginParagraphBeforeAfter).ColorBright = colorBright.SelectedColor;
      (paragraph as NGPluginParagraphBeforeAfter).ColorDark = colorDark.SelectedColor;
      (paragraph as NGPluginParagraphBeforeAfter).CropRatio = comboAspectRatio.SelectedRatio;
      (paragraph as NGPluginParagraphBeforeAfter).Panorama = checkBoxPanorama.IsChecked.Value;
      (paragraph as NGPluginParagraphBeforeAfter).ButtonStyle = (string)listBoxButtonStyle.SelectedValue;
    }

    /// <summary>
    /// Mirrors ReadFromControls in the same field order, so that a value written and then read back
    /// ends up unchanged.
    /// </summary>
    public override void WriteToControls(NGPluginParagraph paragraph)
    {
      base.WriteToControls(paragraph);
      NGPluginParagraphBeforeAfter Paragraph = paragraph as NGPluginParagraphBeforeAfter;

      pictureBefore.PictureUID = Paragraph.PictureBefore;
      pictureAfter.PictureUID = Paragraph.PictureAfter;
      colorBright.SelectedColor = Paragraph.ColorBright;
      colorDark.SelectedColor = Paragraph.ColorDark;
      comboAspectRatio.SelectedRatio = Paragraph.CropRatio;
      checkBoxPanorama.IsChecked = Paragraph.Panorama;
      listBoxButtonStyle.SelectedValue = Paragraph.ButtonStyle;
      // The crop ratio is pushed to the pictures explicitly, after the combo has been set, rather
      // than left to the selection-changed handler. This keeps the pictures in line with the
      // loaded ratio.
      pictureBefore.CropRatio = comboAspectRatio.SelectedRatio;
      pictureAfter.CropRatio = comboAspectRatio.SelectedRatio;
    }

    /// <summary>
    /// Each time the user changes the ratio, it is applied to both pictures at once. This prevents
    /// the before and after images from using different crops.
    /// </summary>
    private void ComboAspectRatio_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      pictureBefore.CropRatio = comboAspectRatio.SelectedRatio;
      pictureAfter.CropRatio = comboAspectRatio.SelectedRatio;
    }
  }
}
