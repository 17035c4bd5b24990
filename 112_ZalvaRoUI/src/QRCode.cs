using System;
using System.Windows;
using System.Windows.Media;
using QRCoder;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Draws the module matrix of a QRCoder <see cref="QRCodeData"/> as a WPF DrawingImage.
    /// </summary>
    public class QRCode
    {
        // QRCoder's module matrix carries a quiet zone of four modules on each side.
        private const int QuietZone = 4;

        private readonly QRCodeData data;

        public QRCode(QRCodeData data)
        {
            this.data = data;
        }

        /// <summary>
        /// Scales the code into viewBox (square, the smaller side), dark modules in darkBrush on lightBrush.
        /// </summary>
        public DrawingImage GetGraphic(Size viewBox, Brush darkBrush, Brush lightBrush, bool drawQuietZones)
        {
            int offset = drawQuietZones ? 0 : QuietZone;
            int modules = data.ModuleMatrix.Count - offset * 2;
            double unit = Math.Min(viewBox.Width, viewBox.Height) / modules;

            GeometryGroup dark = new GeometryGroup();
            for (int y = 0; y < modules; y++)
            {
                for (int x = 0; x < modules; x++)
                {
                    if (data.ModuleMatrix[y + offset][x + offset])
                    {
                        dark.Children.Add(new RectangleGeometry(new Rect(x * unit, y * unit, unit, unit)));
                    }
                }
            }

            DrawingGroup drawing = new DrawingGroup();
            drawing.Children.Add(new GeometryDrawing(lightBrush, null, new RectangleGeometry(new Rect(0, 0, modules * unit, modules * unit))));
            drawing.Children.Add(new GeometryDrawing(darkBrush, null, dark));
            return new DrawingImage(drawing);
        }
    }
}
