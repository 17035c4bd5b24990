/*
 * Contract for list entries that expose property items, a caption, visibility, a selection state
 * and value-change notification.
 */
using System.Collections.Generic;
using ZalvaRo.UI;

namespace NGPluginLayoutPhoneNS
{
    public interface IPropertyItemContainer
    {
        List<PropertyItem> PropertyItems { get; }
        string Caption { get; }
        bool Visible { get; }
        Selectable.Types IsSelected { get; set; }

        event PropertyItem.ValueChangedDelegate ValueChanged;
    }
}
