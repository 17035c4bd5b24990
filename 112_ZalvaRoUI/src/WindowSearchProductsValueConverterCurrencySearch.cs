using System;
using System.Windows.Data;

namespace ZalvaRo.UI {
	/// <summary>
	/// Shows a price criterion in UI format with two decimals; empty input, or a value that throws
	/// while parsing, shows as empty text.
	/// </summary>
	public class WindowSearchProductsValueConverterCurrencySearch : IValueConverter {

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

			// When NGUI.StringToDoubleUI returns null, the criterion stays empty so that it can be
			// left unset. Unlike the cell converter, no clamping happens here, so a negative
			// number is stored unchanged.
			double? dValue = NGUI.StringToDoubleUI((string)value, 2);

			if(dValue == null) {
				return "";
			} else {
				return NG.FloatToString(dValue.Value);
			}

		}

	}

}
