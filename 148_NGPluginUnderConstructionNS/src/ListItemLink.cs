using System.ComponentModel;

namespace NGPluginUnderConstructionNS
{
    /// <summary>
    /// Represents a Link Entry in the 'Under Construction' settings.
    /// </summary>
    public class ListItemLink: INotifyPropertyChanged
    {
        private string caption;
        /// <summary>
        /// Represents the caption with which the link is displayed in the list.
        /// </summary>
        public string Caption
        {
            get
            {
                return this.caption;
            }

            set
            {
                if (this.caption != value)
                {
                    this.caption = value;

                    this.OnPropertyChanged("Caption");
                }
            }
        }

        private string linkUrl;
        /// <summary>
        /// The URL for the link destination.
        /// </summary>
        public string LinkUrl
        {
            get
            {
                return this.linkUrl;
            }

            set
            {
                if (this.linkUrl != value)
                {
                    this.linkUrl = value;

                    this.OnPropertyChanged("LinkUrl");
                }
            }
        }

        // Implement INotifyPropertyChanged interface.
        /// <summary>
        /// Event handler to support WPF binding.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Method handler for Event handler support WPF binding.
        /// </summary>
        /// <param name="propertyName">Name of property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Raise the PropertyChanged event, passing the name of the property whose value has changed.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ListItemLink()
        {
            Caption = string.Empty;
            LinkUrl = string.Empty;
        }
    }
}
