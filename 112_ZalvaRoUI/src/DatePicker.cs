using System;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Date-only picker whose Value is a plain DateTime; DateTime.MinValue stands for "no date".
    /// </summary>
    public class DatePicker : System.Windows.Controls.DatePicker
    {
        public DateTime Value
        {
            get
            {
                return SelectedDate ?? DateTime.MinValue;
            }
            set
            {
                if (value == DateTime.MinValue)
                    SelectedDate = null;
                else
                    SelectedDate = value.Date;
            }
        }
    }
}
