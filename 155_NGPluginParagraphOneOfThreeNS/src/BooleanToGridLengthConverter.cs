/*
 * Turns a boolean into a star-sized grid length, 3* for true and 2* for false; input that cannot
 * be read as a boolean falls back to 3*.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace NGPluginParagraphOneOfThreeNS
{
    [ValueConversion(typeof(bool), typeof(GridLength))]
    internal class BooleanToGridLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Example: with one 3* column and two 2* columns, the flagged column gets 3/7 of
                // the width and the others get 2/7 each.
                return (bool)value
                    ? new GridLength(3, GridUnitType.Star)
                    : (object)new GridLength(2, GridUnitType.Star);
            }
            catch (Exception)
            {
                return new GridLength(3, GridUnitType.Star);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
