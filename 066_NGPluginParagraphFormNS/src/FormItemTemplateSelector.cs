/*
 * Picks a WPF DataTemplate for each NGFormItem by looking up a resource keyed by the item's
 * DataTemplateId, for example TemplateCheckBox, starting from the container element; a non-item, a
 * container that is not a FrameworkElement, or a missing resource yields null.
 */
using System.Windows.Controls;

namespace NGPluginParagraphFormNS
{
    public class FormItemTemplateSelector : DataTemplateSelector
    {
        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            System.Windows.FrameworkElement element = container as System.Windows.FrameworkElement;
            NGFormItem formItem = item as NGFormItem;

            if (element != null && formItem != null)
            {
                return element.TryFindResource(formItem.DataTemplateId) as System.Windows.DataTemplate;
            }
            else
                return null;
        }
    }
}
