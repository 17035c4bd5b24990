using ZalvaRo;
using System.Windows.Controls;

namespace NGPluginParagraphTextChangerNS
{
    /// <summary>
    /// UI component to show a list of ListItemHTML data.
    /// </summary>
    public partial class ListBoxList : ZalvaRo.UI.ListBoxDraggable
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ListBoxList()
        {
            InitializeComponent();
        }
    }
}
