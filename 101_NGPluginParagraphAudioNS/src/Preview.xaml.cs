using System.Windows.Controls;

namespace NGPluginParagraphAudioNS
{
    /// <summary>
    /// The paragraph's preview in the page editor, returned by CreatePreview.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
