/*
 * Defines one button entry with icon, link uid, link title and link caption strings, plus a small
 * holder for the source list box, the dragged entries and the index during a drag. Each setter
 * raises PropertyChanged only when the new value differs, so bound UI refreshes without redundant
 * notifications.
 */
using System.ComponentModel;

namespace NGPluginParagraphButtonsNS
{
    public class DragDataListItemButton
    {
        public System.Windows.Controls.ListBox InvokingControl;
        public System.Collections.Generic.List<ListItemButton> DraggedItems;
        public int DragIndex;
        public DragDataListItemButton(System.Windows.Controls.ListBox invokingControl, System.Collections.Generic.List<ListItemButton> draggedItems, int dragIndex)
        {
            InvokingControl = invokingControl;
            DraggedItems = draggedItems;
            DragIndex = dragIndex;
        }
    }

    public class ListItemButton : INotifyPropertyChanged
    {
        private string icon;
        private string linkUid;
        private string linkTitle;
        private string linkCaption;

        public event PropertyChangedEventHandler PropertyChanged;

        public string LinkUid
        {
            get { return linkUid; }
            set
            {
                // Ordinal string comparison, so assigning the same text again fires no event.
                if (linkUid != value)
                {
                    linkUid = value;
                    OnPropertyChanged("LinkUid");
                }
            }
        }

        public string LinkTitle
        {
            get { return linkTitle; }
            set
            {
                if (linkTitle != value)
                {
                    linkTitle = value;
                    OnPropertyChanged("LinkTitle");
                }
            }
        }

        public string LinkCaption
        {
            get { return linkCaption; }
            set
            {
                if (linkCaption != value)
                {
                    linkCaption = value;
                    OnPropertyChanged("LinkCaption");
                }
            }
        }

        public string Icon
        {
            get { return icon; }
            set
            {
                if (icon != value)
                {
                    icon = value;
                    OnPropertyChanged("Icon");
                }
            }
        }

        /// <summary>
        /// The null check covers the case where nothing has subscribed, since invoking a null event
        /// would throw.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// All four fields start as empty strings rather than null. ItemsToString relies on this
        /// when it compares each field with "" to decide which child elements to write.
        /// </summary>
        public ListItemButton() : base()
        {
            linkUid = "";
            linkCaption = "";
            linkTitle = "";
            icon = "";
        }
    }
}
