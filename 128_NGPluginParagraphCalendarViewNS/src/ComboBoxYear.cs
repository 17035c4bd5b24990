/*
 * Year picker whose selected item is itself the year. It lists every year from 2000 up to, but not
 * including, thirty years past the current one. It offers bounded steps forward and back and
 * raises a Year change notice whenever the selection changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;

namespace NGPluginParagraphCalendarViewNS
{
    public class ComboBoxYear : ComboBox, INotifyPropertyChanged
    {
        List<int> years;
        int maxValue;

        public int MinValue { get { return 2000; } }
        public int MaxValue { get { return maxValue; } }

        public ComboBoxYear()
            : base()
        {
            years = new List<int>();
            // Computed once at construction, so an instance that lives across a change of year
            // keeps the old upper bound.
            maxValue = DateTime.Now.Year + 30;
            for (int year = MinValue; year < MaxValue; year++)
            {
                years.Add(year);
            }
            this.ItemsSource = years;
            // Starts on 2000; the setter assigns it because SelectedItem is not yet an int.
            Year = MinValue;
        }

        public int Year
        {
            get
            {
                return (int)SelectedItem;
            }
            set
            {
                // Reassigns only when the selection is empty or holds another year, so setting the
                // year already shown causes no selection change.
                if (!(this.SelectedItem is int) || (int)SelectedItem != value)
                {
                    SelectedItem = value;
                }
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);            
            OnPropertyChanged("Year"); // notify the changes for the current item property
        }

        public void Next()
        {
            if (CanNext())
            {
                // Goes through the setter, so the combo box selects the next item in the list.
                Year++;
            }
        }

        public bool CanNext()
        {
            // CanNext stops at the last listed year, maxValue - 1, since maxValue is not in the
            // list.
            return Year < MaxValue - 1;
        }

        public void Prev()
        {
            if (CanPrev())
            {
                Year--;
            }
        }

        public bool CanPrev()
        {
            return Year > MinValue;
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
