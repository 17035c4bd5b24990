/*
 * Describes a captioned group of property items that exposes its visibility and selection state,
 * and raises an event when an item's value changes.
 */
using ZalvaRo.UI;
using System.Collections.Generic;

namespace NGPluginLayoutFlexRNS
{
    public interface IPropertyItemContainer
    {
        // properties

        List<PropertyItem>  PropertyItems { get; }
        string              Caption { get; }
        bool                Visible { get; }

        Selectable.Types IsSelected { get; set; }

        // events

        event PropertyItem.ValueChangedDelegate ValueChanged;
    }
}
