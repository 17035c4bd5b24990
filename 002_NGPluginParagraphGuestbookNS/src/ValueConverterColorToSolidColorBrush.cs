/*
 * One-way binding converter that wraps a Color in a new SolidColorBrush. The unboxing cast throws
 * for null or any non-Color value, and ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace NGPluginParagraphGuestbookNS
{
    [ValueConversion(typeof(Color), typeof(Brush))]
    public class ValueConverterColorToSolidColorBrush : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => new SolidColorBrush((Color)value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
