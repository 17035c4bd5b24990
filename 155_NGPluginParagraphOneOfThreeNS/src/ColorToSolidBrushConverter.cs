/*
 * Wraps a bound Color in a new SolidColorBrush, one way only.
 */
using ZalvaRo;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace NGPluginParagraphOneOfThreeNS
{
    [ValueConversion(typeof(Color), typeof(Brush))]
    public class ColorToSolidBrushConverter : IValueConverter
    {
        /// <summary>
        /// The value must be a boxed Color; null or another type throws an invalid cast, and there
        /// is no fallback brush.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => new SolidColorBrush((Color)value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
