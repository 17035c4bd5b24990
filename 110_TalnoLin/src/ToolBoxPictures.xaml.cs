/*
 * Wraps a folder tree view rooted at a fixed identifier set in the constructor, and exposes a
 * Session dependency property that bindings or host code fill in.
 */
using System.Windows;
using System.Windows.Controls;

namespace TalnoLin
{
    /// <summary>
    /// Interaction logic for ToolBoxPictures.xaml
    /// </summary>
    public partial class ToolBoxPictures : UserControl
    {
        /// <summary>
        /// Default is null; nothing in this class reads Session, so it only holds the value for
        /// other code.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(
                "Session",
                typeof(ZalvaRo.NGSession),
                typeof(ToolBoxPictures),
                new UIPropertyMetadata(null)
            );

        public ToolBoxPictures()
        {
            InitializeComponent();
            // Runs after InitializeComponent so treeViewFolder already exists; the literal differs
            // from the one ToolBoxDownloads uses.
            treeViewFolder.RootUID = "w0000000000000000000000000000005";
        }

        [System.ComponentModel.Category("Common Properties")]
        public ZalvaRo.NGSession Session { get { return (ZalvaRo.NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }
    }
}
