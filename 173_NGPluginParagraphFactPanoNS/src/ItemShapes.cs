using System.Collections.Generic;

namespace NGPluginParagraphFactPanoNS
{
    /// <summary>
    /// The shapes a fact item can be framed with; WindowEditItem lists them, the key is what
    /// ListItemFactPano.Icon stores and the value the name shown. An empty key means no shape.
    /// </summary>
    public static class ItemShapes
    {
        public static readonly Dictionary<string, string> Shapes = new Dictionary<string, string>()
        {
            { "", "None" },
            { "circle", "Circle" },
            { "square", "Square" },
            { "roundedsquare", "Rounded square" },
            { "diamond", "Diamond" },
            { "hexagon", "Hexagon" }
        };
    }
}
