/*
 * Pairs a UIElement with a Color; Color is a struct, so the stored colour is a copy of the one
 * passed in.
 */
using System.Windows;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    public class DragDataColor
    {
        public UIElement InvokingControl;
        public Color Color;

        public DragDataColor(UIElement invokingControl, Color color)
        {
            this.InvokingControl = invokingControl;
            this.Color = color;
        }
    }
}
