using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphPictureMatrixNS
{
    /// <summary>
    /// One placeholder cell of the matrix preview: a grey box standing for a picture.
    /// </summary>
    public class ColumnPreview : Border
    {
        public ColumnPreview()
        {
            Margin = new Thickness(2);
            MinHeight = 12;
            SetResourceReference(BackgroundProperty, "genericGrayLight");
        }
    }
}
