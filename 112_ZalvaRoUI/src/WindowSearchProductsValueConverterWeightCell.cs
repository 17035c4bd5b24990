using System;
using System.Windows.Data;

namespace ZalvaRo.UI {
	/// <summary>
	/// Shows a weight with three decimals in UI format, but hides zero and negative weights as
	/// empty text; an exception while parsing also gives empty text.
	/// </summary>
	public class WindowSearchProductsValueConverterWeightCell : IValueConverter {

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

			// Unreadable input (null from NGUI.StringToDoubleUI) and negative weights both become
			// 0. For example, "-1,5" is stored as NG.FloatToString(0), which Convert then displays
			// as empty.
			double? iValue = NGUI.StringToDoubleUI((string)value, 3);

			if(iValue == null)
				iValue = 0;

			if(iValue < 0)
				iValue = 0;

			return NG.FloatToString(iValue.Value);

		}

	}

}
