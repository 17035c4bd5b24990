/*
 * Change list view whose constructor only loads its compiled XAML layout.
 */
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public partial class ListViewChanges : ListView
    {
        public ListViewChanges()
        {
            InitializeComponent();
        }
    }
}
