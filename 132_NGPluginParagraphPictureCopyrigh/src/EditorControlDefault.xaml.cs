using ZalvaRo;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphPictureCopyrightsNS
{
  public partial class EditorControlDefault : NGPluginParagraphEditorControl
  {
    public EditorControlDefault(NGSession session)
    {
      this.InitializeComponent();
      this.Session = session;
    }

    public override void ReadFromControls(NGPluginParagraph paragraph)
    {
      base.ReadFromControls(paragraph);

      // The paragraph passed in is expected to be a NGPluginParagraphPictureCopyrights, since the
      // as cast gives null for any other type.
      NGPluginParagraphPictureCopyrights paragraphPictureCopyrights = paragraph as NGPluginParagraphPictureCopyrights;
      // If no radio button is checked, Columns keeps its previous value.
      if (radioColumns1.IsChecked.Value) { paragraphPictureCopyrights.Columns = 1; }
      if (radioColumns2.IsChecked.Value) { paragraphPictureCopyrights.Columns = 2; }
      if (radioColumns3.IsChecked.Value) { paragraphPictureCopyrights.Columns = 3; }
      if (radioColumns4.IsChecked.Value) { paragraphPictureCopyrights.Columns = 4; }
      paragraphPictureCopyrights.ShowLinks = checkBoxShowLinks.IsChecked.Value;
      // The column count is passed on as text, so 3 becomes "3", which the bound Preview parses
      // back into its grid layout.
      paragraphPictureCopyrights.PreviewData = paragraphPictureCopyrights.Columns.ToString();
    }

    public override void WriteToControls(NGPluginParagraph paragraph)
    {
      base.WriteToControls(paragraph);

      NGPluginParagraphPictureCopyrights paragraphPictureCopyrights = paragraph as NGPluginParagraphPictureCopyrights;
      // A Columns value outside 1 to 4 checks no button, which leaves the radio buttons as they
      // were.
      if (paragraphPictureCopyrights.Columns == 1) { this.radioColumns1.IsChecked = true; }
      if (paragraphPictureCopyrights.Columns == 2) { this.radioColumns2.IsChecked = true; }
      if (paragraphPictureCopyrights.Columns == 3) { this.radioColumns3.IsChecked = true; }
      if (paragraphPictureCopyrights.Columns == 4) { this.radioColumns4.IsChecked = true; }
      this.checkBoxShowLinks.IsChecked = paragraphPictureCopyrights.ShowLinks;
    }
  }
}
