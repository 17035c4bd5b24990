/*
 * Value converters for product-search bindings whose stored values are strings. The integer
 * property is shown as on-screen text and is clamped to its definition's range when written back.
 * The boolean property maps between a stored string and a bool. Keywords are shown unchanged and
 * cleaned up when written back.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ZalvaRo.UI
{
	public class WindowSearchProductsValueConverterAdvancedPropertyInt : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return NGUI.IntToStringUI(NG.StringToInt(value as string));
		}

		/// <summary>
		/// Parses the entered text and falls back to the definition's default when it does not
		/// parse. It then clamps the number to MinValue..MaxValue and returns the stored string
		/// form; with range 1..10, an entry of 25 is stored as 10. The binding's ConverterParameter
		/// must be an NGAdvancedPropertyDefinitionInt with MinValue and MaxValue set, since both
		/// are read with .Value.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string s = value as string;
			NGAdvancedPropertyDefinitionInt ngapdi = parameter as NGAdvancedPropertyDefinitionInt;

			int? i = NGUI.StringToIntUI(s);
			if (i == null) i = ngapdi.DefaultValue;

			if (i.Value < ngapdi.MinValue.Value)
				i = ngapdi.MinValue.Value;
			if (i.Value > ngapdi.MaxValue.Value)
				i = ngapdi.MaxValue.Value;

			return NG.IntToString(i.Value);
		}
	}

	public class WindowSearchProductsValueConverterAdvancedPropertyBool : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return NG.StringToBool((string)value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return NG.BoolToString((bool)value);
		}
	}

	public class WindowSearchProductsValueConverterKeywords : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value as string;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return NGUI.CleanupKeywords((string)value);
		}
	}

}
