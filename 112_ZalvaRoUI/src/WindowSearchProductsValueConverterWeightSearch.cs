using System;
using System.Windows.Data;

namespace ZalvaRo.UI {
	/// <summary>
	/// Shows a weight criterion with three decimals, hiding zero and negative values as empty text.
	/// Converting back stores 0 for unreadable input and keeps negative numbers.
	/// </summary>
	public class WindowSearchProductsValueConverterWeightSearch : IValueConverter {

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {

			try {

				string strValue = (string)value;

				if(strValue == "") {
					return "";
				} else {

					double sValue = NG.StringToFloat(strValue);
					return sValue <= 0 ? "" : NGUI.DoubleToStringFixedUI(sValue, 3);
				}

			} catch(Exception) {
				return "";
			}

		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {

			double? iValue = NGUI.StringToDoubleUI((string)value, 3);

			// Unlike the other search converters, null is stored as zero, not as an empty string.
			// Clearing the field therefore stores NG.FloatToString(0), which Convert displays as
			// empty.
			return NG.FloatToString(iValue != null ? iValue.Value : 0);

		}

	}

}
