/*
 * Describes a layout element the configuration window can list and edit: its indent, caption,
 * visibility, selection state, property items and value-change notification.
 */
using ZalvaRo.UI;
using System.Collections.Generic;

namespace NGPluginLayoutFlexNS
{
    public interface IPropertyItemContainer
    {
        System.Windows.Thickness Indent { get; }
        List<PropertyItem> PropertyItems { get; }
        string Caption { get; }
        bool Visible { get; }
        Selectable.Types IsSelected { get; set; }
        event PropertyItem.ValueChangedDelegate ValueChanged;
    }
}
