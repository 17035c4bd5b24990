using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace NGPluginParagraphTextNS
{
    /// <summary>
    /// Sidebar part of the text preview for a picture sidebar: a picture block above one caption
    /// bar, in the same grey and spacing as the text bars of Preview.
    /// </summary>
    public class SidebarPicturePreview : StackPanel
    {
        public SidebarPicturePreview()
        {
            Margin = new Thickness(3, 0, 0, 3);

            Rectangle picture = new Rectangle();
            picture.SetResourceReference(Shape.FillProperty, "genericGrayLight");
            picture.Margin = new Thickness(2);
            picture.Height = 28;
            Children.Add(picture);

            Rectangle caption = new Rectangle();
            caption.SetResourceReference(Shape.FillProperty, "genericGrayLight");
            caption.Margin = new Thickness(2);
            caption.Height = 6;
            caption.Opacity = 0.6;
            Children.Add(caption);
        }
    }
}
