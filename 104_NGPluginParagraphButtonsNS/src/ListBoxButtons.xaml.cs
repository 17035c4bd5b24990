/*
 * A draggable list box that carries the buttons' justification as a bindable JustifyItems
 * dependency property, so the editor reads and writes it on the list itself.
 */
using NGPluginParagraphButtonsNS;
using ZalvaRo.UI;
using System.Windows;

namespace NGPluginParagraphButtonsNS
{
    /// <summary>
    /// Interaction logic for ListBoxButtons.xaml
    /// </summary>
    public partial class ListBoxButtons : ListBoxDraggable
    {
        /// <summary>
        /// Defaults to Right, the same default the paragraph constructor sets.
        /// </summary>
        public static readonly DependencyProperty JustifyItemsProperty = DependencyProperty.Register("JustifyItems", typeof(NGPluginParagraphButtons.Justification), typeof(ListBoxButtons), new UIPropertyMetadata(NGPluginParagraphButtons.Justification.Right));

        public NGPluginParagraphButtons.Justification JustifyItems
        {
            get { return (NGPluginParagraphButtons.Justification)GetValue(JustifyItemsProperty); }
            set { SetValue(JustifyItemsProperty, value); }
        }


        public ListBoxButtons() : base()
        {
            InitializeComponent();
        }
    }
}
