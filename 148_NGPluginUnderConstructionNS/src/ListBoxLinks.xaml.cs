/*
 * Code-behind of a draggable list box of links; its constructor only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;

namespace NGPluginUnderConstructionNS
{
    /// <summary>
    /// Interaction logic for ListBoxLinks.xaml
    /// </summary>
    public partial class ListBoxLinks : ListBoxDraggable
    {
        #region Constructor
        public ListBoxLinks()
        {
            InitializeComponent();
        }
        #endregion
    }
}
