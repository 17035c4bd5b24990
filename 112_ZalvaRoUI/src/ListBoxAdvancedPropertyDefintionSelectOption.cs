/*
 * A bindable option that holds a caption and a default flag. Each setter compares first and raises
 * PropertyChanged only when the value really changes, so bound rows refresh without redundant
 * notifications.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Eine Auswahloption einer erweiterten Eigenschaftsdefinition.
    /// </summary>
    public class ListBoxAdvancedPropertyDefintionSelectOption: INotifyPropertyChanged
    {
        private string caption;
        public string Caption
        {
            get { return this.caption; }
            set
            {
                // This is string equality, so assigning the same text again leaves listeners
                // untouched.
                if (this.caption != value)
                {
                    this.caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }

        private bool isDefault;
        public bool IsDefault
        {
            get { return this.isDefault; }
            set
            {
                if (this.isDefault != value)
                {
                    this.isDefault = value;
                    OnPropertyChanged("IsDefault");
                }
            }
        }

        public ListBoxAdvancedPropertyDefintionSelectOption()
        {
            // Starts with an empty caption instead of null, so a bound text shows blank.
            this.caption = "";
            this.isDefault = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // With no listener attached the event is null and nothing is raised.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

        }
    }  
}
