using System.Windows.Controls;

namespace NGPluginParagraphSFXOneOfManyNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml: a static sketch of one large picture in front of shifted ones.
    /// </summary>
    public partial class Preview : UserControl
    {
        public Preview()
        {
            InitializeComponent();
        }
    }
}
