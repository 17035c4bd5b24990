/*
 * Treats only the string "1" as checked, so "0", empty or any other text shows unchecked.
 * Converting back writes "1" for checked and "0" otherwise.
 */
using System;
using System.Windows.Data;

namespace ZalvaRo.UI {
	public class WindowSearchProductsValueConverterCheckBox : IValueConverter {

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {

			return (string)value == "1";

		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {

			if(!(bool)value)
				return "0";
			else
				return "1";

		}
		
	}

}
