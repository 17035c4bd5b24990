/*
 * One-way binding converter that turns a numeric value into a label chosen from a pipe-separated
 * converter parameter.
 */
using System;
using System.Windows.Data;

namespace NGPluginParagraphTextSliderNS
{
    [ValueConversion(typeof(double), typeof(string))]
    class ValueConverterAutoChange : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is truncated to an int. A value of 2 gives the parameter's first part, and
            // any other value gives the number followed by the second part, so with "X|Y", 3.7
            // gives "3 Y" and 2.0 gives "X".
            int intValue = (int)(double)value;
            string[] items = ((string)parameter).Split('|');

            return intValue != 2 ? $"{intValue} {items[1]}" : items[0];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
