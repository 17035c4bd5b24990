/*
 * Pairs a caption string with a list of PropertyItem objects through two settable properties.
 */
using System.Collections.Generic;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
    public class PropertyItemContainer
    {
        public string Caption { get; set; }
        public List<PropertyItem> PropertyItems { get; set; }
    }
}
