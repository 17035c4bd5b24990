/*
 * Converts a stored float value to and from the text shown in a binding. It takes precision,
 * default and limits from an NGAdvancedPropertyDefinitionFloat passed as the converter parameter.
 * Convert formats the value with the definition's Precision. ConvertBack parses the text, falls
 * back to DefaultValue when parsing yields nothing, then clamps the result to MinValue and
 * MaxValue.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ZalvaRo.UI
{
    public class WindowSearchProductsValueConverterAdvancedPropertyFloat : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string? sValue = value as string;
            NGAdvancedPropertyDefinitionFloat? def = parameter as NGAdvancedPropertyDefinitionFloat;
            return NGUI.DoubleToStringFixedUI(NG.StringToFloat(sValue), def.Precision);
        }

        public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string? sValue = value as string;
            NGAdvancedPropertyDefinitionFloat? def = parameter as NGAdvancedPropertyDefinitionFloat;
            double? dValue = NGUI.StringToDoubleUI(sValue, def.Precision);
            if (!dValue.HasValue)
            {
                dValue = def.DefaultValue;
            }
            // E.g. with MinValue 0 and MaxValue 10, input 12 is stored as 10 and -3 as 0.
            if (def.MinValue.HasValue)
            {
                if (dValue.Value < def.MinValue.Value)
                {
                    dValue = def.MinValue.Value;
                }
            }
            if (def.MaxValue.HasValue)
            {
                if (dValue.Value > def.MaxValue.Value)
                {
                    dValue = def.MaxValue.Value;
                }
            }

            return NG.FloatToString(dValue.Value);
        }
    }
}
