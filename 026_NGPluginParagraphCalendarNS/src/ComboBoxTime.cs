/*
 * Editable combo box for clock times that lists every quarter hour from 00:00 to 23:45 (96
 * entries) and also accepts free typing. When focus leaves, Normalize reduces the typed text to a
 * four-digit HHmm string and Beautyfy shows it again as HH:mm, so 9.30 becomes 09:30. Value
 * exposes the HHmm form, or an empty string when the text is not a valid time.
 */
using System.Windows.Controls;

namespace NGPluginParagraphCalendarNS
{
    public class ComboBoxTime : ComboBox
    {
        public ComboBoxTime()
        {
            MinWidth = 60;
            IsEditable = true;
            LostFocus += new System.Windows.RoutedEventHandler(ComboBoxTime_LostFocus);
            for (int h = 0; h < 24; h++)
                for (int m = 0; m < 60; m += 15)
                    Items.Add(h.ToString().PadLeft(2, '0') + ":" + m.ToString().PadLeft(2, '0'));
        }

        private void ComboBoxTime_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            Text = Beautyfy(Normalize(Text));
        }

        public string Value
        {
            get { return Normalize(Text); }
            // The setter expects the four-character HHmm form; any other length clears the text.
            set { Text = Beautyfy(value); }
        }

        private string Beautyfy(string value)
        {
            if (value.Length != 4)
                return "";
            return value.Substring(0, 2).PadLeft(2, '0') + ":" + value.Substring(2, 2).PadLeft(2, '0');
        }
        /// <summary>
        /// Keeps only the digits and pads them by count: 7 gives 0700, 14 gives 1400 and 930 gives
        /// 0930. Zero digits, more than four digits, an hour above 23 or a minute above 59 (2460,
        /// for example) all give an empty string.
        /// </summary>
        private string Normalize(string value)
        {
            string result = "";
            for (int index = 0; index < value.Length; index++)
                if (value[index] >= '0' && value[index] <= '9')
                    result += value[index].ToString();
            switch (result.Length)
            {
                case 1:
                    result = "0" + result + "00";
                    break;
                case 2:
                    result += "00";
                    break;
                case 3:
                    result = "0" + result;
                    break;
                case 4:
                    break;
                default:
                    return "";
            }
            int hour = int.Parse(result.Substring(0, 2));
            if (hour < 0 || hour > 23)
                return "";
            int minute = int.Parse(result.Substring(2, 2));
            if (minute < 0 || minute > 59)
                return "";
            return result;
        }
    }
}
