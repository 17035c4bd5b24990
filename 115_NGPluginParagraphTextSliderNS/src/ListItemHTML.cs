using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;

namespace NGPluginParagraphTextSliderNS
{
    [Serializable]
    public class ListItemHTML : INotifyPropertyChanged
    {
        private string html = string.Empty;
        private string picture = string.Empty;
        private string plainText = null;


        /// <summary>
        /// HTML-Text
        /// </summary>
        public string HTML
        {
            get
            {
                return html;
            }
            set
            {
                html = value;
                // Clearing the cache makes PlainText rebuild from the new HTML on its next read.
                plainText = null;
                OnPropertyChanged("HTML");
                OnPropertyChanged("PlainText");
            }
        }

        /// <summary>
        /// dataurl of picture
        /// </summary>
        public string Picture
        {
            get
            {
                return picture;
            }
            set
            {
                picture = value;
                OnPropertyChanged("Picture");
            }
        }

        public class ComparerAlpha : IComparer<ListItemHTML>
        {
            private bool descending = false;

            /// <summary>
            /// Compares to items
            /// </summary>
            /// <param name="x">Item 1</param>
            /// <param name="y">Item 2</param>
            /// <returns>integer with negative value, if item 1 is sorted before item 2</returns>
            public int Compare(ListItemHTML x, ListItemHTML y)
            {

                if (descending)
                {
                    // Sorting uses the plain text without HTML markup; swapping x and y reverses
                    // the order instead of negating the result.
                    return (y.PlainText.CompareTo(x.PlainText));
                }
                else
                {
                    return (x.PlainText.CompareTo(y.PlainText));
                }
            }

            /// <param name="descending">flag if descending order should be applied</param>
            public ComparerAlpha(bool descending)
            {
                this.descending = descending;
            }
        }

        public string PlainText
        {
            get
            {
                // Conversion happens at most once per HTML value because null marks the cached
                // text as stale.
                if (plainText == null)
                {
                    plainText = HTMLSerializer.HTMLToPlainText(html);
                }
                return plainText;
            }
        }

        /// <summary>
        /// creates a new item
        /// </summary>
        /// <param name="html">html content of item</param>
        /// <param name="picture">dataurl of picture</param>
        public ListItemHTML(string html, string picture)
        {
            // Fields are set directly, so no PropertyChanged event fires during construction.
            this.html = html;
            this.picture = picture;
        }

        /// <summary>
        /// constructor for specific creation
        /// </summary>
        /// <param name="xml">xml snippet to parse</param>
        public ListItemHTML(string xml)
        {
            ParseString(xml);
        }

        /// <summary>
        /// the string representation of this item
        /// </summary>
        /// <returns>string representation of this item</returns>
        public override string ToString()
        {
            XElement xItem =
                   new XElement("item",
                       new XElement("html", html),
                       new XElement("picture", picture)
                   );

            // The output has no formatting so it stays on one line and can be read back by
            // ParseString.
            return xItem.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// parses the string to fill the own values
        /// </summary>
        /// <param name="xml">xml snippet to parse</param>
        public void ParseString(string xml)
        {
            XElement xItem = XElement.Parse(xml);
            // Both "html" and "picture" child elements must exist; a missing one makes Element
            // return null and Value throws. The plain text cache is not cleared here.
            html = xItem.Element("html").Value;
            picture = xItem.Element("picture").Value;
        }


        /// <summary>
        /// the event to notify about propertychanges
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// the method to notify about propertychanges
        /// </summary>
        /// <param name="propertyName">name of the changed property</param>
        public void OnPropertyChanged(string propertyName)
        {
            // The handler is checked first because raising an event with no subscribers would
            // throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
