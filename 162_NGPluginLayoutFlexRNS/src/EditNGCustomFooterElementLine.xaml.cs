/*
 * Edits a line footer element through a WPF user control. ReadFromElement copies width, stroke
 * width, margins and colour from the element into the controls, and WriteToElement copies them
 * back. The element must be assigned through Element, as the line type, before either call.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
    public partial class EditNGCustomFooterElementLine : UserControl, IEditElement
    {

        #region Fields

        /// <summary>
        /// Null until Element receives a line element; other types also leave it null.
        /// </summary>
        private NGCustomFooterElementLine element;

        #endregion

        #region Dependency properties

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(EditNGCustomFooterElementLine), new PropertyMetadata(null));

        #endregion

        #region Constructors

        public EditNGCustomFooterElementLine()
        {
            InitializeComponent();
        }

        #endregion

        #region IEditElement implementation

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        public NGCustomFooterElement Element
        {
            get { return element; }
            set
            {
                element = value as NGCustomFooterElementLine;
            }
        }
        public void ReadFromElement()
        {
            textBoxWidth.Value = element.Width;
            // Stroke width goes through a dedicated selector rather than a numeric box, so it has
            // no empty-value fallback.
            strokeWidthLine.SelectedWidth = element.StrokeWidth;
            textBoxMarginTop.Value = element.MarginTop;
            textBoxMarginBottom.Value = element.MarginBottom;
            colorSelector.SelectedColor = element.Color;
        }
        public void WriteToElement()
        {
            // Empty boxes fall back to width 100, top margin 0 and bottom margin 10; the width and
            // stroke width fallbacks match the defaults that NGCustomFooterElementLine.ParseXml
            // uses.
            element.Width = textBoxWidth.Value ?? 100;
            element.StrokeWidth = strokeWidthLine.SelectedWidth;
            element.MarginTop = textBoxMarginTop.Value ?? 0;
            element.MarginBottom = textBoxMarginBottom.Value ?? 10;
            element.Color = colorSelector.SelectedColor;
        }

        #endregion

    }
}
