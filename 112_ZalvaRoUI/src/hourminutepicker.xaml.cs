/*
 * Lets the user enter a time of day as an hour and a minute, held in the HourMinute struct, which
 * checks ranges, parses "h:m" text and prints it zero-padded. The Value property moves that struct
 * into and out of two child input controls, and the Now button copies the current local clock time
 * into them.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public partial class HourMinutePicker : UserControl
    {
        public struct HourMinute
        {
            public int Hour;
            public int Minute;

            public HourMinute(int hour, int minute)
            {
                if (hour > 23 || hour < 0)
                {
                    throw new ArgumentException("Hour must be between 0 and 23");
                }

                if (minute > 59 || minute < 0)
                {
                    throw new ArgumentException("Minute must be between 0 and 59");
                }

                this.Minute = minute;
                this.Hour = hour;
            }

            public static HourMinute Now
            {
                get
                {
                    var now = DateTime.Now.TimeOfDay;
                    return new HourMinute(now.Hours, now.Minutes);
                }
            }

            /// <summary>
            /// Splitting on ':' must give exactly two pieces, so "7:5" yields 7 and 5 while "7" or
            /// "7:5:0" throw. int.Parse then throws on non-numeric pieces, and the constructor
            /// throws on out-of-range ones.
            /// </summary>
            public static HourMinute Parse(string data)
            {
                var items = data.Split(':');

                if (items.Length != 2)
                {
                    throw new Exception();
                }

                return new HourMinute(int.Parse(items[0]), int.Parse(items[1]));
            }

            /// <summary>
            /// Any exception from Parse, including a null input failing at Split, becomes false
            /// with result set to 00:00.
            /// </summary>
            public static bool TryParse(string data, out HourMinute result)
            {
                try
                {
                    result = HourMinute.Parse(data);
                    return true;
                }
                catch (Exception)
                {
                    result = new HourMinute(0, 0);
                    return false;
                }
            }

            public override string ToString()
            {
                // Pads both parts to two digits, so hour 7 and minute 5 print as "07:05".
                return string.Format("{0}:{1}", this.Hour.ToString("00"), this.Minute.ToString("00"));
            }
        }

        public HourMinutePicker()
        {
            this.InitializeComponent();
            this.Value = new HourMinute();
        }

        public HourMinute Value
        {
            get
            {
                // If the two controls hold an hour outside 0-23 or a minute outside 0-59, the
                // constructor throws, and the getter returns the default 00:00 instead.
                var result = new HourMinute();
                try
                {
                    result = new HourMinute(this.textBoxHour.Value, this.textBoxMinute.Value);
                }
                catch (Exception)
                {
                }
                return result;
            }
            set
            {
                this.textBoxHour.Value = value.Hour;
                this.textBoxMinute.Value = value.Minute;
            }
        }

        private void buttonNow_Click(object sender, RoutedEventArgs e)
        {
            this.Value = HourMinute.Now;
        }
    }
}
