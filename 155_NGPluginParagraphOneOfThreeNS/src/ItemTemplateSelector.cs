/*
 * Picks each item's template by looking up a DataTemplate resource keyed by the item's runtime
 * type, starting from the container element.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphOneOfThreeNS
{
    public class ItemTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object element, DependencyObject container)
        {
            // A container that is not a FrameworkElement, or a null item, throws here.
            DataTemplate t = ((FrameworkElement)container).TryFindResource(element.GetType()) as DataTemplate;
            // When no resource matches, a new empty template is returned rather than null.
            if (t == null)
            {
                t = new DataTemplate();
            }

            return t;
        }
    }
}
