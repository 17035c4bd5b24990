/*
 * Builds the gallery layout-config plugin from a configuration XML element. It copies the session
 * and the element's caption and id attributes into the internal fields that the config panel later
 * uses.
 */
using ZalvaRo;
using System.Xml.Linq;

namespace NGPluginLayoutConfigGalleryNS
{
  // plugin factory class
  public class NGPluginLayoutConfigGalleryFactory : IPluginLayoutConfigFactory
  {
    // same as in ConfigInfos.xml
    private const string Id = "NGPluginLayoutConfigGallery";

    #region IPluginLayoutConfigFactory C#-Members
    public string Name
    {
      get
      {
        return Id;
      }
    }

    public IPluginLayoutConfig Create(XElement element, NGSession session)
    {
      NGPluginLayoutConfigGallery galleryConfig = new NGPluginLayoutConfigGallery();
      galleryConfig.session = session;
      galleryConfig.Caption = element.SafeAttribute("caption", "");
      // This id becomes the prefix of every settings key written by the config panel.
      galleryConfig.id = element.SafeAttribute("id", "");
      return galleryConfig;
    }
    #endregion
  }
}
