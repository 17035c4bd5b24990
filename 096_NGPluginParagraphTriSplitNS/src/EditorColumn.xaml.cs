/*
 * One of the three editing columns of the paragraph editor: a XAML user control whose child
 * controls EditorControlDefault reads and writes by index, with a Session dependency property that
 * defaults to null.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphTriSplitNS
{
    /// <summary>
    /// Interaction logic for EditorColumn.xaml
    /// </summary>
    public partial class EditorColumn : UserControl
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(EditorColumn), new PropertyMetadata(null));
        public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

        public EditorColumn()
        {
            InitializeComponent();
        }
    }
}
