/*
 * A ListViewDraggable subclass whose constructor only loads its markup-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public partial class ListViewTopics : ListViewDraggable
    {
        public ListViewTopics()
        {
            InitializeComponent();
        }

    }
}
