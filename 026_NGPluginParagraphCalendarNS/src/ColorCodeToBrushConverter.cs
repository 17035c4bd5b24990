/*
 * Maps a ColorCodes value to one of four shared brushes for a one-way WPF binding. Green, Orange
 * and Red each get their own color; anything else gets white, including null, a value that is not
 * a ColorCodes, and Neutral.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace NGPluginParagraphCalendarNS
{
    [ValueConversion(typeof(ColorCodes), typeof(Brush))]
    public class ColorCodeToBrushConverter : IValueConverter
    {
        /// <summary>
        /// These are static fields, so every converter instance hands out the same brush objects.
        /// </summary>
        public static SolidColorBrush BrushRed = new SolidColorBrush(Color.FromRgb(221, 54, 0));
        public static SolidColorBrush BrushOrange = new SolidColorBrush(Color.FromRgb(251, 191, 10));
        public static SolidColorBrush BrushGreen = new SolidColorBrush(Color.FromRgb(77, 186, 29));
        public static SolidColorBrush BrushNeutral = Brushes.White;


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is ColorCodes))
                return BrushNeutral;
            switch ((ColorCodes)value)
            {
                case ColorCodes.Green:
                    return BrushGreen;
                case ColorCodes.Orange:
                    return BrushOrange;
                case ColorCodes.Red:
                    return BrushRed;
                default:
                    return BrushNeutral;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings work; a two-way binding through this converter throws as soon
            // as the target pushes a value back.
            throw new NotSupportedException();
        }
    }
}
