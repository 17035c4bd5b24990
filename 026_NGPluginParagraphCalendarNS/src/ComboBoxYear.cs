using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphCalendarNS
{
    /// <summary>
    /// ComboBoxYear
    /// </summary>
    public class ComboBoxYear : ComboBox, INotifyPropertyChanged
    {
        List<int> years;
        int maxValue;

        /// <summary>
        /// Min value
        /// </summary>
        public int MinValue
        {
            // The year range runs from 2000 up to the current year plus 30, fixed when the control
            // is built. For example, a control built in 2024 offers years 2000 to 2054.
            get { return 2000; }
        }

        /// <summary>
        /// Max value
        /// </summary>
        public int MaxValue
        {
            get { return maxValue; }
        }

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public ComboBoxYear()
            : base()
        {
            years = new List<int>();
            maxValue = System.DateTime.Now.Year + 30;
            for (int year = MinValue; year <= MaxValue; year++)
            {
                years.Add(year);
            }
            ItemsSource = years;
            Year = MinValue;
        }

        /// <summary>
        /// Year
        /// </summary>
        public int Year
        {
            get
            {
                // This throws if nothing is selected. The constructor selects MinValue so that a
                // first read is valid.
                return (int)SelectedItem;
            }
            set
            {
                // The type check lets a null selection be replaced. The value compare avoids extra
                // selection-changed events when the year is the same.
                if ((!(SelectedItem is int)) || (((int)SelectedItem) != value))
                {
                    // A year outside the built range matches no item, so the selection does not
                    // move to it.
                    SelectedItem = value;
                }
            }
        }

        /// <summary>
        /// OnSelectionChanged
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            OnPropertyChanged("Year");
        }

        /// <summary>
        /// Goes to next year.
        /// </summary>
        public void Next()
        {
            if (CanNext())
            {
                this.Year++;
            }
        }

        /// <summary>
        /// Indicates whether or not it can go to next year.
        /// </summary>
        /// <returns></returns>
        public bool CanNext()
        {
            // Next and Prev stay inside the list range, so Year never leaves the items through
            // these methods.
            return Year < MaxValue;
        }

        /// <summary>
        /// Goes to prev year.
        /// </summary>
        public void Prev()
        {
            if (CanPrev())
            {
                this.Year--;
            }
        }

        /// <summary>
        /// Indicates whether or not it can go to prev year.
        /// </summary>
        /// <returns></returns>
        public bool CanPrev()
        {
            return Year > MinValue;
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
