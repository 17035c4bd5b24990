using System;
using System.Windows.Data;

namespace ZalvaRo.UI {
	public class WindowSearchProductsValueConverterIntCell : IValueConverter {

		/// <summary>
		/// Hides zero and negative counts, so "0" and "-3" both show as empty, while "12" shows as
		/// NGUI.IntToStringUI(12). An exception while parsing also shows as empty.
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

			// Unreadable input (null from NGUI.StringToIntUI) and negative input both become 0, so
			// a result cell always stores a non-negative integer.
			int? iValue = NGUI.StringToIntUI((string)value);

			if(iValue == null)
				iValue = 0;

			if(iValue < 0)
				iValue = 0;

			return NG.IntToString(iValue.Value);

		}

	}

}
