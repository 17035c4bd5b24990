/*
 * Paragraph model for one embedded social post, holding its embed HTML and network id as mapped
 * properties. It detects the network from the code, builds a preview bound to PreviewData, and
 * carries its HTML as "NGHTML" drag data. The editor and the factory both rely on its NetworkIds
 * list and its GetNetwork method.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;


namespace NGPluginParagraphSocialEmbedNS
{
  [NGObjectMapped ("NGPluginParagraph")]
  public class NGPluginParagraphSocialEmbed : NGPluginParagraph
  {
    public const string DomainParagraphSocialEmbed = "paragraphsocialembed";
    static string[] networkIds;

    /// <summary>
    /// The array is created on first access, and that same instance is returned afterwards. Its
    /// order sets the order of the combo items and of the cookies.
    /// </summary>
    public static string[] NetworkIds {
      get {
        if (networkIds == null) {
          networkIds = new string[]{
                "facebook",
                "instagram",
                "pinterest",
                "tiktok",
								"twitter",
								"youtube",
            };
        }
        return networkIds;
      }
    }

    /// <summary>
    /// All strings start empty because the editor, the factory and GetNetwork test for "" to mean
    /// no code or no network.
    /// </summary>
    public NGPluginParagraphSocialEmbed ()
    {
      PluginName = "NGPluginParagraphSocialEmbed";
      Html = "";
      Network = "";
      PreviewData = "";
    }

    /// <summary>
    /// The HTML is mapped as localized full text, while the network below is a plain string.
    /// </summary>
    [NGObjectMappedProperty ("html", NGProperty.PropertyTypes.TypeFullText, Domain = "paragraphsocialembed", Localized = true)]
    public string Html { get; set; }

    [NGObjectMappedProperty ("network", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphSocialEmbed)]
    public string Network { get; set; }

    public override NGObjectMapped Clone ()
    {
      NGPluginParagraphSocialEmbed paraGraph = new NGPluginParagraphSocialEmbed ();
      CloneTo (paraGraph);
      return paraGraph;
    }

    public override FrameworkElement CreatePreview ()
    {
      Preview preview = new Preview ();
      // The preview is bound to this paragraph's PreviewData instead of being given a copied
      // value.
      preview.SetBinding (Preview.PreviewDataProperty, new System.Windows.Data.Binding ("PreviewData") { Source = this });
      return preview;
    }

    /// <summary>
    /// The code must begin with "&lt;" and end with "&gt;". Domains are then tested in a fixed,
    /// case-sensitive order, and the first match wins, so code that mentions both instagram.com and
    /// facebook.com yields "instagram".
    /// </summary>
    public static string GetNetwork (string code)
    {
      if (! code.StartsWith ("<")) {
        return "";
      }
      if (! code.EndsWith (">")) {
        return "";
      }
      if (code.Contains ("instagram.com")) {
        return "instagram";
      }
      if (code.Contains ("facebook.com")) {
        return "facebook";
      }
      if (code.Contains ("twitter.com")) {
        return "twitter";
      }
      if (code.Contains ("pinterest.com")) {
        return "pinterest";
      }
      if (code.Contains ("tiktok.com")) {
        return "tiktok";
      }
      if (code.Contains ("youtube.com")) {
        return "youtube";
      }
      return "";
    }

    public override IDataObject GetRelatedData ()
    {
      DataObject dataObject = new DataObject ();
      dataObject.SetData ("NGHTML", Html);
      return dataObject;
    }

    public override void ApplyDraggedData (IDataObject draggedObject)
    {
      string data = draggedObject.GetData ("NGHTML") as string;
      if (data != null) {
        Html = data;
        // Dropped HTML that no domain test matches leaves Network as "".
        Network = GetNetwork (data);
      }
    }
  }
}
