/*
 * Converts a bool binding value to Visibility: true becomes Visible and false becomes Hidden, so
 * the element keeps its layout space. A non-bool value fails the cast, and converting back throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace LegacyImporter
{
	public class BoolToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (((bool)value) ? Visibility.Visible : Visibility.Hidden);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
