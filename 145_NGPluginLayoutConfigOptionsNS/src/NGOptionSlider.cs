/*
 * An integer option for a slider. IntValue holds the number, Min and Max hold its range, and Value
 * converts IntValue to and from a string with NG.IntToString and NG.StringToInt. Each property
 * raises PropertyChanged only when its value really changes.
 */
using ZalvaRo;
using System.ComponentModel;

namespace NGPluginLayoutConfigOptionsNS
{
    public class NGOptionSlider : NGOption, INotifyPropertyChanged
    {
        private int intValue;
        public int IntValue
        {
            get { return intValue; }
            set
            {
                if (intValue != value)
                {
                    intValue = value;
                    this.OnPropertyChanged("IntValue");
                }
            }
        }
        private int min;
        public int Min
        {
            get { return min; }
            set
            {
                if (min != value)
                {
                    min = value;
                    this.OnPropertyChanged("Min");
                }
            }
        }
        private int max;
        public int Max
        {
            get { return max; }
            set
            {
                if (max != value)
                {
                    max = value;
                    this.OnPropertyChanged("Max");
                }
            }
        }

        public override string Value
        {
            get
            {
                return NG.IntToString(IntValue);
            }
            set
            {
                // Nothing here keeps the number within Min..Max; the parsed number is stored as it
                // comes.
                IntValue = NG.StringToInt(value);
            }
        }

        public NGOptionSlider(string id, string caption, int min, int max, string info)
        {
            Id = id;
            Caption = caption;
            Info = info;
            // The fields are set directly, so no PropertyChanged fires. IntValue starts at 0 even
            // when 0 lies outside the range, for example with min 10 and max 100.
            intValue = 0;
            this.min = min;
            this.max = max;
        }
    }
}
