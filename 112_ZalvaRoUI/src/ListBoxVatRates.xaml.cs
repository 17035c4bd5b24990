/*
 * List box derived from ListBoxDraggable whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public partial class ListBoxVatRates : ListBoxDraggable
    {
        public ListBoxVatRates()
        {
            InitializeComponent();
        }
    }
}
