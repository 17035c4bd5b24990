using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace NGPluginParagraphCalendarNS
{
    /// <summary>
    /// One-way converter from a Color to a new SolidColorBrush, used by the design preview.
    /// </summary>
    [ValueConversion(typeof(Color), typeof(Brush))]
    public class ColorToSolidColorBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new SolidColorBrush((Color)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
