/*
 * Month picker that lists the long month names from the shared plugin resources and maps the
 * selected list index to a month number from 1 to 12. It offers bounded steps forward and back,
 * and raises a Month change notice on every selection change.
 */
using System.Windows.Controls;
using System.ComponentModel;

namespace NGPluginParagraphCalendarViewNS
{
    public class ComboBoxMonth : ComboBox, INotifyPropertyChanged
    {
        public int MinValue { get { return 1; } }
        public int MaxValue { get { return 12; } }

        public ComboBoxMonth()
            : base()
        {
            this.ItemsSource = PluginResources.Instance.MonthsLong;
            Month = MinValue;
        }

        public int Month
        {
            get
            {
                // Index 0 is month 1, so the names list must start with the first month; with
                // nothing selected, index -1 yields 0.
                return SelectedIndex + 1;
            }
            set
            {
                if (Month != SelectedIndex - 1)
                {
                    SelectedIndex = value - 1;
                }
            }
        }

        public void Next()
        {
            if (CanNext())
            {
                // Goes through the setter, which selects index value - 1; for example, month 5
                // becomes value 6, which selects index 5.
                Month++;
            }
        }

        public bool CanNext()
        {
            return Month < MaxValue;
        }

        public void Prev()
        {
            if (CanPrev())
            {
                Month--;
            }
        }

        public bool CanPrev()
        {
            return Month > MinValue;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            OnPropertyChanged("Month"); // notify the changes for the current item property
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
