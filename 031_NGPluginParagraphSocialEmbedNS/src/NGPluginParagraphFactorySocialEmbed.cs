/*
 * Factory that describes the social embed paragraph plugin to the host and creates its editor. The
 * caption, summary and category come from the shared PluginResources, and the images come from
 * pack URIs inside the plugin assembly. It also builds one cookie per network and prefills a new
 * paragraph from the clipboard. Finally, it rates dragged data by whether GetNetwork recognizes
 * its "NGHTML" text.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;
using ZalvaRo;

namespace NGPluginParagraphSocialEmbedNS
{
  public class NGPluginParagraphFactorySocialEmbed : NGPluginFactoryParagraph<NGPluginParagraphSocialEmbed>
  {
    public override string Caption {
      get {
        return (string) PluginResources.Instance["factoryCaption"];
      }
    }

    public override string Summary {
      get {
        return (string) PluginResources.Instance["factorySummary"];
      }
    }

    public override string Name {
      get {
        return "NGPluginParagraphSocialEmbed";
      }
    }

    public override string CategoryCaption {
      get {
        return (string) PluginResources.Instance["factoryCategoryCaption"];
      }
    }

    protected override string ImageRessourceURL {
      get {
        return "pack://application:,,,/NGPluginParagraphSocialEmbed;component/Images/PluginPreview/PluginPreview.png";
      }
    }

    protected override string PreviewRessourceURL {
      get {
        return "pack://application:,,,/NGPluginParagraphSocialEmbed;component/Images/PluginPreview/BigPreview.png";
      }
    }

    public override string Author {
      get {
        return "Example Vendor Ltd.";
      }
    }

    public override NGPluginParagraphEditorControl CreateEditorControl ()
    {
      return new EditorControlDefault (this.Session);
    }

    public override string HelpFile {
      get {
        // The help file is expected beside the plugin assembly and named after it, so an assembly
        // named X yields X.chm in the same folder.
        string directoryName = Path.GetDirectoryName (Assembly.GetExecutingAssembly ().Location);
        string name = Assembly.GetExecutingAssembly ().GetName ().Name;
        return Path.Combine (directoryName, name + ".chm");
      }
    }

    public override string InitialVersion {
      get {
        return "8.0";
      }
    }

    public override Dictionary<string, NGCookie> Cookies {
      get {
        Dictionary<string, NGCookie> dictionary = new Dictionary<string, NGCookie> ();
        // Each network gets its localized caption plus its summary wrapped in a p element and
        // serialized without formatting. XElement escapes the summary text, and assigning through
        // the indexer means a repeated id replaces the earlier cookie.
        foreach (string networkId in NGPluginParagraphSocialEmbed.NetworkIds)
          dictionary [networkId] = new NGCookie ((string) PluginResources.Instance [networkId + "Caption"], new XElement ("p", (string) PluginResources.Instance [networkId + "Summary"]).ToString (SaveOptions.DisableFormatting));
        return dictionary;
      }
    }

    public override bool OnShowConfigGUI (NGPluginParagraphSocialEmbed paragraph, NGSession session)
    {
      // Any clipboard failure is swallowed. The method returns true in every case, so the
      // paragraph is created either way.
      try {
        string text = Clipboard.GetText ();
        if (text != "") {
          string network = NGPluginParagraphSocialEmbed.GetNetwork (text);
          // Only recognized code is applied; otherwise the paragraph keeps the empty values set by
          // its constructor.
          if (network != "") {
            paragraph.Network = network;
            paragraph.Html = text;
            paragraph.PreviewData = network;
          }
        }
      } catch {
      }
      return true;
    }

    public override int HandleDragOver (IDataObject draggedObject)
    {
      // Data under "NGHTML" that GetNetwork recognizes returns 100; missing, non-string or
      // unrecognized data returns -1.
      if (draggedObject != null && draggedObject.GetDataPresent ("NGHTML")) {
        string data = draggedObject.GetData ("NGHTML") as string;
        if (data != null && NGPluginParagraphSocialEmbed.GetNetwork (data) != "")
          return 100;
      }
      return -1;
    }
  }
}
