/*
 * List box built on ListBoxDraggable, with its content supplied by XAML.
 */
using ZalvaRo.UI;

namespace NGPluginParagraphTextSliderNS
{
    public partial class ListBoxList : ListBoxDraggable
    {
        public ListBoxList()
        {
            InitializeComponent();
        }
    }
}
