/*
 * The base for one configurable option: an Id, a Caption, Info text, and a Value string that each
 * subclass maps onto its own typed state.
 */
using System.ComponentModel;

namespace NGPluginLayoutConfigOptionsNS
{
    public abstract class NGOption
    {
        public abstract string Value { get; set; }

        public string Id { get; set; }
        public string Caption { get; set; }
        public string Info { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when something has subscribed. Subclasses that declare
        /// INotifyPropertyChanged satisfy it with this inherited event.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
