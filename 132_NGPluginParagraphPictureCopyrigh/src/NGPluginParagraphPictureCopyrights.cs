using ZalvaRo;
using System;
using System.Windows;

namespace NGPluginParagraphPictureCopyrightsNS
{
  [NGObjectMapped("NGPluginParagraph")]
  public class NGPluginParagraphPictureCopyrights : NGPluginParagraph
  {
    public const string DomainParagraphPictureCopyrights = "paragraphpicturecopyrights";

    public NGPluginParagraphPictureCopyrights() : base()
    {
      PluginName = "NGPluginParagraphPictureCopyrights";
      Columns = 2;
      ShowLinks = true;
    }

    [NGObjectMappedPropertyAttribute(
        "columns",
        NGProperty.PropertyTypes.TypeInt,
        Domain = NGPluginParagraphPictureCopyrights.DomainParagraphPictureCopyrights
    )]
    public int Columns { get; set; }

    [NGObjectMappedPropertyAttribute(
        "showlinks",
        NGProperty.PropertyTypes.TypeBool,
        Domain = NGPluginParagraphPictureCopyrights.DomainParagraphPictureCopyrights
    )]
    public bool ShowLinks { get; set; }

    /// <summary>
    /// Creates a fresh instance that starts with the constructor defaults, then passes it to
    /// CloneTo to receive this paragraph's state.
    /// </summary>
    public override NGObjectMapped Clone()
    {
      NGPluginParagraphPictureCopyrights clone = new NGPluginParagraphPictureCopyrights();
      CloneTo(clone);
      return clone;
    }

    public override FrameworkElement CreatePreview()
    {
      Preview preview = new Preview();
      // Uses this paragraph as the binding source, so the preview reads the same PreviewData text
      // that ReadFromControls writes.
      preview.SetBinding(Preview.PreviewDataProperty, new System.Windows.Data.Binding("PreviewData") { Source = this });
      return preview;
    }
  }
}
