/*
 * Wraps one HTML string for display in a list, with its plain-text form worked out on demand and
 * cached. Setting HTML drops the cache and raises change notices for both properties, and a nested
 * comparer orders items by that plain text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZalvaRo.UI;

namespace NGPluginParagraphTextChangerNS
{
    public class ListItemHTML : INotifyPropertyChanged
    {
        string html = string.Empty;

        string plainText = null;

        public string HTML
        {
            get { return html; }
            set
            {
                html = value;
                plainText = null;
                OnPropertyChanged("HTML");
                OnPropertyChanged("PlainText");
            }
        }

        public string PlainText
        {
            get
            {
                // Null marks the cache as stale; it is filled on the first read after each HTML
                // change.
                if (plainText == null)
                {
                    plainText = HTMLSerializer.HTMLToPlainText(html);
                }
                return plainText;
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        public ListItemHTML(string html)
        {
            this.html = html;
        }

        public class ComparerAlpha : IComparer<ListItemHTML>
        {
            bool descending = false;

            public int Compare(ListItemHTML x, ListItemHTML y)
            {
                // Descending swaps the operands: "apple" against "banana" is negative when
                // ascending, so apple sorts first, and positive when descending.
                return descending ? y.PlainText.CompareTo(x.PlainText) : x.PlainText.CompareTo(y.PlainText);
            }

            public ComparerAlpha(bool descending)
            {
                this.descending = descending;
            }
        }

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
