/*
 * Holds the six text fields of one fact entry and raises PropertyChanged whenever a field actually
 * changes, so bound UI can refresh. Every field starts as an empty string, which is the value
 * ItemsToString leaves out and StringToItems restores for a missing element.
 */
using System.ComponentModel;

namespace NGPluginParagraphFactsNS
{
    public class ListItemFact : INotifyPropertyChanged
    {

        private string caption;

        public string Caption
        {
            set
            {
                // Assigning the same string again raises no event, because only a real change
                // notifies; each of the six properties follows this pattern.
                if (caption != value)
                {
                    caption = value;
                    OnPropertyChanged("Caption");
                }
            }
            get { return caption; }
        }

        private string summary;

        public string Summary
        {
            set
            {
                if (summary != value)
                {
                    summary = value;
                    OnPropertyChanged("Summary");
                }
            }
            get { return summary; }
        }

        private string linkUid;

        public string LinkUid
        {
            set
            {
                if (linkUid != value)
                {
                    linkUid = value;
                    OnPropertyChanged("LinkUid");
                }
            }
            get { return linkUid; }
        }

        private string pictureUid;

        public string PictureUid
        {
            set
            {
                if (pictureUid != value)
                {
                    pictureUid = value;
                    OnPropertyChanged("PictureUid");
                }
            }
            get { return pictureUid; }
        }

        private string linkCaption;

        public string LinkCaption
        {
            set
            {
                if (linkCaption != value)
                {
                    linkCaption = value;
                    OnPropertyChanged("LinkCaption");
                }
            }
            get { return linkCaption; }
        }

        private string icon;

        public string Icon
        {
            set
            {
                if (icon != value)
                {
                    icon = value;
                    OnPropertyChanged("Icon");
                }
            }
            get { return icon; }
        }


        /// <summary>
        /// Subscribers receive the changed property's own name, such as "Summary", so listeners can
        /// react per field.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null check matters because invoking an event with no subscribers would call a null
        /// delegate and throw NullReferenceException.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // Fire the PropertyChanged event if we have subscribers
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Empty strings rather than null let the != "" checks in ItemsToString drop unset fields,
        /// so a new fact serializes to a bare &lt;item /&gt;.
        /// </summary>
        public ListItemFact()
        {
            caption = "";
            summary = "";
            linkUid = "";
            pictureUid = "";
            linkCaption = "";
            icon = "";
        }
    }
}
