/*
 * Holds an identifier and a display caption as a plain data pair.
 */
using System.Windows.Controls;

namespace NGPluginParagraphFactPanoNS
{
    public class AnimationType
    {
        public string Id { get; set; }
        public string Caption { get; set; }
    }
}
