using System;
using System.Windows.Data;

namespace ZalvaRo.UI {
	public class WindowSearchProductsValueConverterIntSearch : IValueConverter {

		/// <summary>
		/// A criterion value of zero or below shows as empty, so a criterion stored as "0" looks
		/// the same as one that was never set. An exception while parsing also gives empty text.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {

			try {

				string strValue = (string)value;

				if(strValue == "") {
					return "";
				} else {

					int sValue = NG.StringToInt(strValue);

					return sValue <= 0 ? "" : NGUI.IntToStringUI(sValue);

				}

			} catch(Exception) {
				return "";
			}

		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {

			// Unreadable input leaves the criterion empty instead of storing 0. Negative numbers
			// are not clamped, unlike the cell converter, so "-2" is stored as NG.IntToString(-2).
			int? iValue = NGUI.StringToIntUI((string)value);

			if(iValue == null) {
				return "";
			} else {
				return NG.IntToString(iValue.Value);
			}

		}

	}

}
