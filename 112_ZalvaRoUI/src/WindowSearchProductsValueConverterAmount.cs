/*
 * Shows a stored amount string as UI text through NGAmount and NGUI.AmountToString, or as empty
 * text if the cast or the parse throws. Converting back parses the typed text with
 * NGUI.StringToAmount.
 */
using System;
using System.Windows.Data;

namespace ZalvaRo.UI {
	public class WindowSearchProductsValueConverterAmount : IValueConverter {

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {

			try {

				string strValue = (string)value;

				return NGUI.AmountToString(new NGAmount(strValue));

			} catch(Exception) {
				return "";
			}

		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {

			return NGUI.StringToAmount((string)value).ToString();
		}

	}

}
