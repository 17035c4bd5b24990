using ZalvaRo;
using System.Xml.Linq;

namespace NGPluginLayoutConfigPaletteNS;

/// <summary>
/// Create objects of type <see cref="NGPluginLayoutConfigPalette"/>, i.e., plugin config for layout, which represents a color list
/// </summary>
public class NGPluginLayoutConfigPaletteFactory : IPluginLayoutConfigFactory
{
    private const string Id = "NGPluginLayoutConfigPalette";

    /// <summary>
    /// The name (ID) of the element
    /// </summary>
    public string Name => Id;

    /// <summary>
    /// Creates an object from the settings given in the XML element
    /// </summary>
    /// <param name="element">XML element, e.g., from a page layout config file</param>
    /// <param name="session">Session for event logging</param>
    /// <returns>The config object or null on error</returns>
    public IPluginLayoutConfig? Create(XElement element, NGSession session)
    {
        // Missing caption or id attributes fall back to an empty string, so this never returns
        // null.
        var newObj = new NGPluginLayoutConfigPalette
        {
            session = session,
            Caption = element.SafeAttribute("caption", ""),
            id = element.SafeAttribute("id", "")
        };
        // Descendants finds color elements at any depth, not only direct children, in document
        // order.
        foreach (var colorElement in element.Descendants("color")) {
            // A color element without an id is skipped; its text becomes the caption, and
            // duplicate ids are both kept.
            if (colorElement.Attribute("id") != null) {
                newObj.paletteEntries.Add(new(colorElement.Attribute("id")!.Value, colorElement.Value));
            }
        }
        return newObj;
    }
}
