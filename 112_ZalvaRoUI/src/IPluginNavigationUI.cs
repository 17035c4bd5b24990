/*
 * Plugin contract that builds a WPF edit element from a navigation property item.
 */
using System.Windows;

namespace ZalvaRo.UI
{
    public interface IPluginNavigationUI
    {
        FrameworkElement CreateEditControl(PropertyItemNavigation propertyItem);
    }
}
