using System;
using System.Windows.Data;

namespace ZalvaRo.UI {
	/// <summary>
	/// Shows the stored filename unchanged; text typed by the user is passed through
	/// NG.SafeFilename with true before it is stored.
	/// </summary>
	public class WindowSearchProductsValueConverterFilenameDisplay : IValueConverter {

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {

			return value;

		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {

			return NG.SafeFilename((string)value, true);

		}

	}

}
