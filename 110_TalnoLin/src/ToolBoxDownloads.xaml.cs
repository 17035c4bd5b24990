/*
 * Wraps a folder tree view whose root is fixed in the constructor, and exposes a Session
 * dependency property that host code or bindings can set.
 */
using System.Windows;
using System.Windows.Controls;

namespace TalnoLin
{
    /// <summary>
    /// Interaction logic for ToolBoxDownloads.xaml
    /// </summary>
    public partial class ToolBoxDownloads : UserControl
    {
        /// <summary>
        /// Registered with a null default, so Session stays null until a binding or caller assigns
        /// it.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(
                "Session",
                typeof(ZalvaRo.NGSession),
                typeof(ToolBoxDownloads),
                new UIPropertyMetadata(null)
            );

        public ToolBoxDownloads()
        {
            InitializeComponent();

            // Must come after InitializeComponent, because the treeViewFolder field is only
            // assigned there.
            treeViewFolder.RootUID = "w0000000000000000000000000000006";
        }

        [System.ComponentModel.Category("Common Properties")]
        public ZalvaRo.NGSession Session { get { return (ZalvaRo.NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }
    }
}
