using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// A DatePicker for the day next to an HourMinutePicker for the time of day.
    /// </summary>
    public class DateTimePicker : UserControl
    {
        DatePicker datePicker;
        HourMinutePicker hourMinutePicker;

        public DateTimePicker()
        {
            datePicker = new DatePicker { MinWidth = 110, VerticalAlignment = VerticalAlignment.Center };
            hourMinutePicker = new HourMinutePicker { Margin = new Thickness(4, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };

            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(datePicker);
            panel.Children.Add(hourMinutePicker);
            Content = panel;

            // Focus() on the control hands the keyboard focus on to the date part.
            Focusable = true;
            IsTabStop = false;

            Value = DateTime.Now.Date;
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);

            if (e.NewFocus == this)
                datePicker.Focus();
        }

        /// <summary>
        /// Date and time to minute precision.
        /// </summary>
        public DateTime Value
        {
            get
            {
                var time = hourMinutePicker.Value;
                return datePicker.Value.Date.Add(new TimeSpan(time.Hour, time.Minute, 0));
            }
            set
            {
                datePicker.Value = value;
                hourMinutePicker.Value = new HourMinutePicker.HourMinute(value.Hour, value.Minute);
            }
        }
    }
}
