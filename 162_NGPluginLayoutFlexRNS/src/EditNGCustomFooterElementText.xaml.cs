/*
 * Editor panel for a text footer element. The host assigns Element, then calls ReadFromElement to
 * fill the HTML editor, caption and margin boxes, and calls WriteToElement to copy the edited
 * values back.
 */
using ZalvaRo;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginLayoutFlexRNS
{
    /// <summary>
    /// Interaction logic for EditNGCustomFooterElementText.xaml
    /// </summary>
    public partial class EditNGCustomFooterElementText : UserControl, IEditElement
    {
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(EditNGCustomFooterElementText), new PropertyMetadata(null));

        private NGCustomFooterElementText element;
        public NGCustomFooterElement Element
        {
            get
            {
                return element;
            }
            set
            {
                // Any element that is not a text element is stored as null. Element must therefore
                // be a text element before ReadFromElement or WriteToElement runs, since both
                // dereference the field.
                element = value as NGCustomFooterElementText;
            }
        }

        public EditNGCustomFooterElementText()
        {
            InitializeComponent();
        }

        public void ReadFromElement()
        {
            htmlEditor.HTML = element.Html;
            textBoxCaption.Text=element.Caption;
            textBoxMarginTop.Value = element.MarginTop;
            textBoxMarginBottom.Value = element.MarginBottom;
        }

        public void WriteToElement()
        {
            element.Html = htmlEditor.HTML;
            element.Caption = textBoxCaption.Text;
            // An empty margin box gives a null Value, which falls back to 0 for the top margin and
            // 10 for the bottom.
            element.MarginTop = textBoxMarginTop.Value ?? 0;
            element.MarginBottom = textBoxMarginBottom.Value ?? 10;
        }
    }
}
