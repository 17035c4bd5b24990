/*
 * A list view whose generated item containers are ListViewItemEx instances rather than the default
 * ListViewItem.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public partial class ListViewRevisions : ListView
    {

        public ListViewRevisions() : base()
        {
            InitializeComponent();

        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ListViewItemEx();
        }
    }
}
