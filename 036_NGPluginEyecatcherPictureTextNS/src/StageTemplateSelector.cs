/*
 * Picks each stage item's template from the shared plugin resources, keyed by the item's runtime
 * type.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginEyecatcherPictureTextNS
{
    public class StageTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return (DataTemplate)PluginResources.Instance[item.GetType()];
        }
    }
}
