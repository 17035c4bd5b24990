/*
 * Turns a bound string into Visible when it equals the converter parameter and into Collapsed
 * otherwise, for one-way bindings only.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace NGPluginParagraphPanoramaNS
{
	[ValueConversion(typeof(string), typeof(Visibility))]
	public class MatchedStringToVisibilityConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(
			object value
			, Type targetType
			, object parameter
			, System.Globalization.CultureInfo culture)
		{
			// Both sides go through "as string", so non-string inputs become null and two nulls
			// compare equal, giving Visible; string equality here is ordinal and case-sensitive.
			if (value as string == parameter as string)
				return Visibility.Visible;
			else
				return Visibility.Collapsed;
		}

		// ConvertBack is not supported for a OneWay binding.
		public object ConvertBack(
			object value
			, Type targetType
			, object parameter
			, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
