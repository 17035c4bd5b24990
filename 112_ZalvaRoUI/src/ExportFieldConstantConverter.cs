/*
 * Formats a non-empty string as a bracketed suffix with a leading space, so "SKU" becomes " (SKU)"
 * and an empty string stays empty; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ZalvaRo.UI {
	[ValueConversion(typeof(string), typeof(string))]
	public class ExportFieldConstantConverter : IValueConverter {

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			string constant = value as string;
			if(constant != "")
				return String.Format(" ({0})", constant);
			else
				return "";
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}

	}

}
