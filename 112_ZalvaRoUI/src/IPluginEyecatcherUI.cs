/*
 * Plugin contract that builds WPF edit and preview elements from an eyecatcher property item.
 */
using System.Windows;

namespace ZalvaRo.UI
{
    public interface IPluginEyecatcherUI
    {
        FrameworkElement CreateEditControl(PropertyItemEyecatcher propertyItem);
        FrameworkElement CreatePreviewControl(PropertyItemEyecatcher propertyItem);
    }
}
