/*
 * Holds list entries whose text is HTML, with a plain-text form that is computed lazily and used
 * for sorting. Setting HTML clears the cached plain text and raises change notifications for both
 * properties. Bound views then refresh, and the next PlainText read recomputes the text.
 * DragDataListItemHTML bundles a ListBox, a list of items and an index into one object.
 * ComparerAlpha orders items by their plain text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using ZalvaRo.UI;
using System.ComponentModel;

namespace NGPluginParagraphTableNS
{
    public class DragDataListItemHTML
    {
        public ListBox InvokingControl;
        public List<ListItemHTML> DraggedItems;
        public int DragIndex;

        public DragDataListItemHTML(ListBox invokingControl, List<ListItemHTML> draggedItems, int dragIndex)
        {
            InvokingControl = invokingControl;
            DraggedItems = draggedItems;
            DragIndex = dragIndex;
        }
    }

    public class ListItemHTML : INotifyPropertyChanged
    {
        /// <summary>
        /// Null means the plain text has not been computed since HTML last changed.
        /// </summary>
        private string plainText = null;

        public string HTML
        {
            get
            {
                return html;
            }
            set
            {
                html = value;
                // Reset before the notifications, so a listener that reads PlainText gets text for
                // the new HTML.
                plainText = null;
                OnPropertyChanged("HTML");
                OnPropertyChanged("PlainText");
            }
        }
        public string PlainText
        {
            get
            {
                if (plainText == null)
                {
                    plainText = HTMLSerializer.HTMLToPlainText(html);
                }
                return plainText;
            }
        }

        private string html = string.Empty;

        public ListItemHTML(String html)
        {
            // Assigns the field directly, so construction raises no PropertyChanged event.
            this.html = html;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region classname Comparers

        public class ComparerAlpha : IComparer<ListItemHTML>
        {
            private bool descending;

            /// <summary>
            /// Uses culture-sensitive string.CompareTo. Descending order swaps the arguments rather
            /// than negating the result.
            /// </summary>
            public int Compare(ListItemHTML x, ListItemHTML y)
            {
                if (descending)
                    return y.PlainText.CompareTo(x.PlainText);
                else
                    return x.PlainText.CompareTo(y.PlainText);
            }

            public ComparerAlpha(bool descending)
            {
                this.descending = descending;
            }
        }
        #endregion

    }
}
