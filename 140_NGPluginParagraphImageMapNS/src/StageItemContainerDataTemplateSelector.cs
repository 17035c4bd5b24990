/*
 * Returns the DataTemplate resource keyed by the item's runtime type, found from the container
 * upward, or null.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Markup;

namespace NGPluginParagraphImageMapNS
{
    public class StageItemContainerDataTemplateSelector : DataTemplateSelector
    {

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return ((FrameworkElement)container).TryFindResource(item.GetType()) as DataTemplate;
        }

    }
}
