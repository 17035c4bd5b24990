using System.Windows.Controls;

namespace NGPluginLayoutFlexRNS
{
    /// <summary>
    /// Empty edit area that WindowEditCustomFooter shows while no footer row is selected.
    /// </summary>
    public class EditNull : UserControl
    {
    }
}
