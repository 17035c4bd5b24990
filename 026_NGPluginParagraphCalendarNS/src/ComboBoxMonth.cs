using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphCalendarNS
{
    /// <summary>
    /// ComboBoxMonth
    /// </summary>
    public class ComboBoxMonth: ComboBox, INotifyPropertyChanged
    {
        /// <summary>
        /// Min value
        /// </summary>
        public int MinValue
        {
            get { return 1; }
        }

        /// <summary>
        /// Max value
        /// </summary>
        public int MaxValue
        {
            get { return 12; }
        }

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public ComboBoxMonth()
            : base()
        {
            // The item index maps to the month as index + 1. The resource list must hold exactly
            // 12 names for MaxValue to hold.
            ItemsSource = PluginResources.Instance.MonthsLong;
            Month = MinValue;
        }
        
        /// <summary>
        /// Month
        /// </summary>
        public int Month
        {
            get
            {
                // With no selection, SelectedIndex is -1, so Month reads as 0.
                return SelectedIndex + 1;
            }
            set
            {
                if (Month != SelectedIndex - 1)
                {
                    // Values outside 1..12 give an index with no item, so callers should keep to
                    // MinValue and MaxValue.
                    SelectedIndex = value - 1;
                }
            }
        }

        /// <summary>
        /// Goes to next month.
        /// </summary>
        public void Next()
        {
            if (CanNext())
            {
                this.Month++;
            }
        }

        /// <summary>
        /// Indicates whether or not it can go to next month.
        /// </summary>
        /// <returns></returns>
        public bool CanNext()
        {
            // Stepping stops at December and does not wrap into the next year. Year changes have
            // their own commands.
            return Month < MaxValue;
        }

        /// <summary>
        /// Goes to prev month.
        /// </summary>
        public void Prev()
        {
            if (CanPrev())
            {
                this.Month--;
            }
        }

        /// <summary>
        /// Indicates whether or not it can go to prev month.
        /// </summary>
        /// <returns></returns>
        public bool CanPrev()
        {
            return Month > MinValue;
        }

        /// <summary>
        /// OnSelectionChanged
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // WPF raises Month change notices from here, so a change from the UI and a change from
            // code both notify listeners.
            OnPropertyChanged("Month");
        }

        /// <summary>
        /// Occurs when a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OnPropertyChanged
        /// </summary>
        /// <param name="propertyName"></param>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
