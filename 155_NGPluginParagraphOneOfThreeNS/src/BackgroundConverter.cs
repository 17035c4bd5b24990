/*
 * Turns a background mode string and two colors into a brush for a WPF multi-binding: a solid
 * fill, a top-to-bottom gradient, or transparency. A wrong value type or an unknown mode gives a
 * transparent brush, and converting back is not supported.
 */
using ZalvaRo;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace NGPluginParagraphOneOfThreeNS
{
    public class BackgroundConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The values must come in the order mode, color A, color B; a missing or wrongly
                // typed entry throws and lands in the catch below.
                string mode = (string)values[0];
                Color colorA = (Color)values[1];
                Color colorB = (Color)values[2];
                switch (mode)
                {
                    case "color":
                        return new SolidColorBrush(colorA);

                    case "fade":
                        // In the brush's default relative coordinates, (0,0) to (0,1) runs the
                        // gradient vertically, with colorA at the top and colorB at the bottom.
                        return new LinearGradientBrush(colorA, colorB, new Point(0, 0), new Point(0, 1));

                    // Any other mode, such as the paragraph's default "none", gives no fill.
                    default:
                        return Brushes.Transparent;
                }
            }
            catch (Exception)
            {
                return Brushes.Transparent;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
