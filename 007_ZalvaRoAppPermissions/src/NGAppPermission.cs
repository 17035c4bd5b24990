/*
 * Holds one permission as an integer level with an optional expiry date, where DateTime.MinValue
 * means no expiry. It also converts dates to and from the yyyy-MM-dd text used in license files,
 * so an empty string and MinValue stand for each other.
 */
using System;
using System.Globalization;


namespace ZalvaRo.AppPermissions
{
    public class NGAppPermission
    {
        private const string DateFormat = "yyyy-MM-dd";


        public DateTime Expire { get; private set; }
        public int Value { get; private set; }
      

        /// <summary>
        /// The level in effect right now. A permission with Value 3 that expires tomorrow yields 3
        /// today and 0 from the expiry instant on. A permission with no expiry yields Value at any
        /// time.
        /// </summary>
        public int CurrentValue
        {
            get
            {
                if (DoesExpire == false || DateTime.Now < Expire)
                {
                    return Value;
                }
                return 0;
            }
        }

        public bool DoesExpire 
        {
            get
            {
                return Expire != DateTime.MinValue;
            }
        }

        public NGAppPermission(int value)
        {
            Value = value;
            Expire = DateTime.MinValue;
        }

        public NGAppPermission()
        {
            Value = 0;
            Expire = DateTime.MinValue;
        }

        public NGAppPermission(int value, DateTime expire)
        {
            Value = value;
            Expire = expire;
        }

        /// <summary>
        /// Returns an empty string for MinValue so that callers can omit the expiry attribute
        /// entirely.
        /// </summary>
        public static string DateToString(DateTime date)
        {
            if (date != DateTime.MinValue)
            {
                
                return date.ToString(DateFormat);
            }
            return "";
        }

        /// <summary>
        /// Any text that does not parse, including an empty string, maps back to MinValue, which
        /// means no expiry. A null provider makes the parse use the current culture.
        /// </summary>
        public static DateTime StringToDate(string value)
        {
            DateTime result;

            if (DateTime.TryParseExact(value, DateFormat, null, DateTimeStyles.None, out result))
            {
                return result;
            }
            return DateTime.MinValue;
        }
    }
}
