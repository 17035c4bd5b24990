using ZalvaRo;
using ZalvaRo.UI;
using System.Collections.Generic;
using System.Windows;

namespace NGPluginEyecatcherCaptionNS
{
  /// <summary>
  /// Implementation of IPluginEyecatcher for displaying textual captions as
  /// eye-catchers.
  /// </summary>
  public class NGPluginEyecatcherCaption : IPluginEyecatcher, IPluginEyecatcherUI
  {
    /// <summary>
    /// ID of NGPluginEyecatcherCaption
    /// </summary>
    public const string ID = "NGPluginEyecatcherCaption";

    /// <summary>
    /// Caption of NGPluginEyecatcherCaption
    /// </summary>
    public string Caption
    {
      get
      {
        // The resource lookup is cast to string; the cast throws if the "caption" entry holds
        // another type, and yields null if it is absent.
        return (string)pluginResources["caption"];
      }
    }

    /// <summary>
    /// Name of NGPluginEyecatcherCaption
    /// </summary>
    public string Name
    {
      get
      {
        // The name is the same ID that prefixes every stored value, so value parsing and the
        // editors key on it.
        return ID;
      }
    }

    /// <summary>
    /// This is an internal member which is assigned by ZalvaRo at runtime
    /// </summary>
    public NGSession Session
    {
      get;
      set;
    }

    /// <inheritdoc/>
    public FrameworkElement CreateEditControl(PropertyItemEyecatcher propertyItem)
    {
      // Each call builds a fresh control bound to the given property item; the control subscribes
      // to its ValueChanged event.
      return new EditControl(propertyItem);
    }

    /// <inheritdoc/>
    public FrameworkElement CreatePreviewControl(PropertyItemEyecatcher propertyItem)
    {
      return new PreviewControl(propertyItem);
    }

    PluginResources pluginResources = new PluginResources();

    /// <inheritdoc/>
    public void ExtractDependencies(string value, string module, string prefix, List<NGDependency> list) {}

    /// <inheritdoc/>
    public string ApplyDependency(string propertyId, string dependencyProperty, string oldValue, string newValue)
    {
      // Returning null leaves the value unchanged, since the caption value records no
      // dependencies.
      return null;
    }
  }
}
