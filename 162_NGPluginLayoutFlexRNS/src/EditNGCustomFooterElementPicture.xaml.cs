/*
 * Edits a picture footer element through a WPF user control: picture, width, maximum width,
 * margins, alignment and link. ReadFromElement fills the controls from the element and
 * WriteToElement writes them back. Element must hold a picture element before either call. A
 * MaxWidth of 0 appears as an empty box, and an empty box is written back as 0, so that value
 * survives a read and write unchanged.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
    public partial class EditNGCustomFooterElementPicture : UserControl, IEditElement
    {

        #region Fields

        private NGCustomFooterElementPicture element;

        #endregion

        #region Dependency properties

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(EditNGCustomFooterElementPicture), new PropertyMetadata(null));

        #endregion

        #region Constructors

        public EditNGCustomFooterElementPicture()
        {
            InitializeComponent();
            // Keys are the alignment tokens stored on the element; values are captions from this
            // control's resources.
            comboBoxAlignment.ItemsSource =
               new Dictionary<string, string>() {
                    { "left", (string)Resources["left"] },
                    { "center", (string)Resources["center"] },
                    { "right", (string)Resources["right"] }
            };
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
                // Stays null when the assigned element is not a picture element.
                element = value as NGCustomFooterElementPicture;
            }
        }
        public void ReadFromElement()
        {
            pictureSelector.PictureUID = element.PictureUID;
            textBoxWidth.Value = element.Width;
            // 0 is shown as an empty box rather than the number 0.
            if (element.MaxWidth == 0)
                textBoxMaxWidth.Value = null;
            else
                textBoxMaxWidth.Value = element.MaxWidth;
            textBoxMarginTop.Value = element.MarginTop;
            textBoxMarginBottom.Value = element.MarginBottom;
            comboBoxAlignment.SelectedValue = element.Alignment;
            // The stored link string is wrapped in an NGLink for the selector; WriteToElement
            // turns it back into a string with ToString.
            linkSelector.SelectedLink = new NGLink(element.Link);
        }
        public void WriteToElement()
        {
            element.PictureUID = pictureSelector.PictureUID;
            // Empty boxes fall back to width 100 and maximum width 0; these match the defaults
            // that NGCustomFooterElementPicture.ParseXml uses.
            element.Width = textBoxWidth.Value ?? 100;
            element.MaxWidth = textBoxMaxWidth.Value ?? 0;
            element.MarginTop = textBoxMarginTop.Value ?? 0;
            element.MarginBottom = textBoxMarginBottom.Value ?? 10;
            element.Alignment = (string)comboBoxAlignment.SelectedValue;
            element.Link = linkSelector.SelectedLink.ToString();
        }

        #endregion

    }
}
