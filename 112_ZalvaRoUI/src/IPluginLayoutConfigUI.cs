/*
 * Plugin contract that creates a layout config control without taking any input.
 */
using System.Windows;

namespace ZalvaRo.UI
{
    public interface IPluginLayoutConfigUI
    {
        LayoutConfigControl CreateConfigControl();
    }
}
