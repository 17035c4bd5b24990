using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for ListViewPages.xaml
    /// </summary>
    public partial class ListViewPages : ListBoxDraggable
    {
        /// <summary>
        /// Page list reusing ListBoxDraggable behaviour.
        /// </summary>
        public ListViewPages()
        {
            InitializeComponent();
        }
    }
}
