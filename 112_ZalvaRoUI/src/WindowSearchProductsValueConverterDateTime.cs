using System;
using System.Globalization;
using System.Windows.Data;

namespace ZalvaRo.UI {
	/// <summary>
	/// Turns a stored date string into the current culture's short date followed by its long time.
	/// DateTime.MinValue from NG.StringToDateTime, or any exception, shows as empty text.
	/// </summary>
	public class WindowSearchProductsValueConverterDateTime : IValueConverter {

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {

			try {
				
				string strValue = (string)value;

				DateTime dtValue = NG.StringToDateTime(strValue);

				if(dtValue == DateTime.MinValue)
					return "";
				else
					return dtValue.ToShortDateString() + " " + dtValue.ToLongTimeString();

			} catch(Exception) {
				return "";
			}

		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {

			DateTime dtValue;

			// The typed text is parsed with the current culture, the same one used for display, so
			// a value shown in one locale reads back in that locale. Text that cannot be parsed is
			// stored as an empty string.
			bool parseOK = DateTime.TryParse((string)value, CultureInfo.CurrentCulture, DateTimeStyles.None, out dtValue);

			if(parseOK)
				return NG.DateTimeToString(dtValue, false);
			else
				return "";
		}

	}

}
