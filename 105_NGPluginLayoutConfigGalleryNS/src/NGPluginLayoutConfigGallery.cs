/*
 * Holds the session and id that the factory assigns before use. Each call to CreateConfigControl
 * builds a new panel from them, so the panel's settings keys are prefixed with this id.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Collections.Generic;
using System.Windows;

namespace NGPluginLayoutConfigGalleryNS
{
  // the plugin class
  public class NGPluginLayoutConfigGallery : IPluginLayoutConfig, IPluginLayoutConfigUI
  {
    internal NGSession session;
    internal string id;

    // standard interface methods and attributes
    #region standard interface methods and attributes
    public string Caption { get; internal set; }
    #endregion

    // additional interface
    #region addtional interface

    public LayoutConfigControl CreateConfigControl()
    {
      return new ConfigControl(session, id);
    }

    /// <summary>
    /// Adds nothing, so the list passed in comes back unchanged.
    /// </summary>
    public void ExtractDependencies(string module, Dictionary<string, string> settings, List<NGDependency> dependencies)
    {
    }
    #endregion
  }
}
