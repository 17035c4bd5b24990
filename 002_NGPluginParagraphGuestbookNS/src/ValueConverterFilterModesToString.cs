/*
 * One-way converter that turns a ListBoxPosts.FilterModes value into its name with NG.EnumToString
 * and looks that name up as a key in PluginResources.
 */
using ZalvaRo;
using System;
using System.Globalization;
using System.Windows.Data;

namespace NGPluginParagraphGuestbookNS
{
    public class ValueConverterFilterModesToString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return PluginResources.Instance[NG.EnumToString((ListBoxPosts.FilterModes)value)];
            }
            catch (Exception)
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
