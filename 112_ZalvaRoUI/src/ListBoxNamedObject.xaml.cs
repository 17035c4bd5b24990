/*
 * A draggable list box whose content and appearance come from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public partial class ListBoxNamedObject : ListBoxDraggable
    {
        public ListBoxNamedObject() : base() => InitializeComponent();
    }
}
