/*
 * Binding converter that turns a font name into a FontFamily, reusing one cached instance per name
 * across all converter instances. It converts only one way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace ZalvaRo.UI
{
	[ValueConversion(typeof(string), typeof(FontFamily))]
    public class StringToFontFamilyConverter : IValueConverter
    {
		private static Dictionary<string, FontFamily> fontFamilies = new Dictionary<string, FontFamily>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			// Null and any non-string value fall back to the system message font.
			if (!(value is string v))
				return SystemFonts.MessageFontFamily;
			else
			{
				if (!fontFamilies.ContainsKey(v))
					fontFamilies[v] = new FontFamily(v);

				return fontFamilies[v];
			}
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
