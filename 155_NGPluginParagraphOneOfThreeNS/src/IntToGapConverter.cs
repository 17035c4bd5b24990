/*
 * Converts an integer pixel count into a fixed-size GridLength, one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace NGPluginParagraphOneOfThreeNS
{
    [ValueConversion(typeof(int), typeof(GridLength))]
    public class IntToGapConverter : IValueConverter
    {
        /// <summary>
        /// The value must be a boxed int; null, or another numeric type such as a double, throws on
        /// the unboxing cast.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => new GridLength((int)value, GridUnitType.Pixel);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
