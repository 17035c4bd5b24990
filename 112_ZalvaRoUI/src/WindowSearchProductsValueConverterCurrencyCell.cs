/*
 * Shows a stored price in UI format with two decimals; empty input, or a value that throws while
 * parsing, shows as empty text.
 */
using System;
using System.Windows.Data;

namespace ZalvaRo.UI {
	public class WindowSearchProductsValueConverterCurrencyCell : IValueConverter {

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {

			try {

				string strValue = (string)value;

				if(strValue == "") {
					return "";
				} else {
					return NGUI.DoubleToStringFixedUI(NG.StringToFloat(strValue), 2);
				}

			} catch(Exception) {
				return "";
			}

		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {

			// Blank or unreadable input, for which NGUI.StringToDoubleUI returns null, and
			// negative numbers are both clamped to zero. For example, "-5" is stored as
			// NG.FloatToString(0), so a result cell never holds an empty or negative price.
			double? dValue = NGUI.StringToDoubleUI((string)value, 2);

			if(dValue == null)
				dValue = 0;

			if(dValue < 0)
				dValue = 0;

			return NG.FloatToString(dValue.Value);

		}

	}

}
