/*
 * A list box whose only change is taking its default look from a style keyed to its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProjectCentralNS
{
    public class ListBoxProjectTemplates : ListBox
    {
        static ListBoxProjectTemplates()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ListBoxProjectTemplates), new FrameworkPropertyMetadata(typeof(ListBoxProjectTemplates)));
        }
    }
}
