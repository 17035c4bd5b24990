/*
 * Represents one panel list entry with a caption, link and icon, and converts it to and from a
 * small item XML element. The parsing constructor and ToString form a round trip, which the editor
 * uses to turn the paragraph's stored strings into editable objects and back. Property setters
 * raise PropertyChanged so bound controls update.
 */
using System.Xml.Linq;
using System.ComponentModel;

using ZalvaRo;

namespace NGPluginParagraphFactPanoNS
{
    public class ListItemFactPano : INotifyPropertyChanged
    {
        private string caption;
        private string link;
        private string icon;

        public string Link
        {
            get
            {
                return link;
            }
            set
            {
                link = value;
                this.OnPropertyChanged("Link");
            }
        }

        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                caption = value;
                this.OnPropertyChanged("Caption");
            }
        }

        public string Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
                this.OnPropertyChanged("Icon");
            }
        }

        public ListItemFactPano()
        {
            caption = string.Empty;
            link = string.Empty;
            icon = string.Empty;
        }

        /// <summary>
        /// Parses an item XML string and reads the caption, link and icon children through
        /// SafeValue with an empty string argument; the fields are assigned directly, so no change
        /// notification is raised.
        /// </summary>
        public ListItemFactPano(string xml)
        {
            if (xml != "")
            {
                XElement itemXML = XElement.Parse(xml);
                caption = itemXML.Element("caption").SafeValue("");
                link = itemXML.Element("link").SafeValue("");
                icon = itemXML.Element("icon").SafeValue("");
            }

        }

        /// <summary>
        /// Serializes to an item element and leaves out empty fields, so an entry with only a
        /// caption "Tour" becomes an item holding just a caption element.
        /// </summary>
        public override string ToString()
        {            
            XElement item = new XElement("item");
            if (caption != "")
            {
                item.Add(new XElement("caption", caption));    
            }
            if (link != "")
            {
                item.Add(new XElement("link", link));
            }
            if (icon != "")
            {
                item.Add(new XElement("icon", icon));                
            }
        
            return item.ToString();
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when a handler is attached.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
