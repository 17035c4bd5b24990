/*
 * A multi-value converter that reports whether an element name appears in a '|'-separated list of
 * names. An empty list allows every name.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    public class ValueConverterTreeViewAdvancedPropertyDefinition : IMultiValueConverter
    {
        // {0} -> The element in question
        // {1} -> The definition
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any non-string input returns a black brush instead of a boolean.
            if (!(values[0] is string)) return Brushes.Black;
            if (!(values[1] is string)) return Brushes.Black;

            string elementName = (string)values[0];
            string tree = (string)values[1];

            if (tree == "") return true;
            // Matching is exact and case-sensitive: with "A|B", the name "A" gives true, while "a"
            // or "A " gives false.
            string[] temp = tree.Split('|');
            return temp.Contains(elementName);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
