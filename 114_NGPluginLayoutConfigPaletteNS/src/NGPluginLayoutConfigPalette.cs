using ZalvaRo;
using ZalvaRo.UI;
using System.Collections.Generic;

namespace NGPluginLayoutConfigPaletteNS;

/// <summary>
/// Represents an object, which can return config controls to configuring a page layout
/// </summary>
public class NGPluginLayoutConfigPalette : IPluginLayoutConfig, IPluginLayoutConfigUI
{
    internal NGSession session;
    internal string id;
    internal List<NGPaletteEntry> paletteEntries = [];

    /// <summary>
    /// The plugin name
    /// </summary>
    public string Caption { get; internal set; }

    /// <summary>
    /// Creates a plugin UI control for editing the config settings
    /// </summary>
    /// <returns>A new config control</returns>
    public LayoutConfigControl CreateConfigControl()
    {
        // The control gets the same list instance, so colors edited there live on the shared
        // entries of this config object.
        return new ConfigControl(session, id)
        {
            PaletteEntries = paletteEntries
        };
    }

    /// <summary>
    /// Extract the dependencies from the settings dictionary
    /// </summary>
    /// <param name="module">The module for which this list is being compiled, used for dependency recording</param>
    /// <param name="settings">The settings dictionary</param>
    /// <param name="dependencies">List for recording found dependencies</param>
    public void ExtractDependencies(string module, Dictionary<string, string?> settings, List<NGDependency> dependencies)
    {
        foreach (var entry in paletteEntries) {
            // The key is the config id, a dot, then the slot id, matching the keys the control
            // writes, e.g. "paletteForms.backgroundColor".
            string entryName = id + "." + entry.Id;
            // Slots without a saved value add no dependency, so an unsaved slot is not reported.
            if (settings.ContainsKey(entryName)) {
                // The null-forgiving operator assumes a present key always has a non-null color
                // string.
                dependencies.Add(NGDependency.NewColor(module, entryName, settings[entryName]!));
            }
        }
    }
}
