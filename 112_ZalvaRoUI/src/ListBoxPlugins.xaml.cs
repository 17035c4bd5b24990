/*
 * Plugin list box whose constructor only loads its compiled XAML layout.
 */
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public partial class ListBoxPlugins : ListBox
    {
        public ListBoxPlugins()
        {
            InitializeComponent();
        }
    }
}
