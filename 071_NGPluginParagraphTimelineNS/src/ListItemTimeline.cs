/*
 * Holds one timeline entry (caption, summary, picture reference, link, side, click behaviour and
 * style) and turns it to and from a small XML "item" string; the editor control builds these from
 * the paragraph's stored strings and calls ToString to write them back. Each property setter
 * raises PropertyChanged so bound controls update.
 */
using System.ComponentModel;
using System.Xml.Linq;
using ZalvaRo;

namespace NGPluginParagraphTimelineNS
{
    /// <summary>
    /// Represents a single entry of the timeline.
    /// </summary>
    public class ListItemTimeline : INotifyPropertyChanged
    {
        /// <summary>
        /// Side on which the entry is placed; Left is the default both in the standard constructor
        /// and when loading finds no usable value.
        /// </summary>
        public enum Positions { Left, Right };
        
        private string                        summary;
        public string Summary
        {
            get { return summary; }
            set { summary = value; OnPropertyChanged("Summary"); }
        }

        private string                        caption;

        private Positions                position;
        
        private string                        pictureUID;

        private string                        style;
        public string Style
        {
            get { return style; }
            set { style = value; OnPropertyChanged("Style"); }
        }

        private ZalvaRo.NGPicture.PictureClickBehaviours                       click;
        public ZalvaRo.NGPicture.PictureClickBehaviours                       Click
        {
            get { return click; }
            set { click = value; OnPropertyChanged("Click"); }
        }

        private string                  link;
        public string Link
        {
            get { return link; }
            set { link = value; OnPropertyChanged("Link"); }
        }



        public Positions Position
        {
            get { return position; }
            set { position = value; OnPropertyChanged("Position"); }
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; OnPropertyChanged("Caption"); }
        }

        public string PictureUID
        {
            get { return pictureUID; }
            set { pictureUID = value; OnPropertyChanged("PictureUID"); }
        }


        /// <summary>
        /// Standard-Ctor.
        /// </summary>
        public ListItemTimeline()
        {
            // Every text field starts as an empty string, so ToString leaves these elements out of
            // the XML until they are filled.
            summary    = string.Empty;
            caption    = string.Empty;
            position   = Positions.Left;
            pictureUID = string.Empty;
            click      = ZalvaRo.NGPicture.PictureClickBehaviours.Enlarge;
            Style      = "donut";
            link       = "";
        }

        /// <summary>
        /// Loading-Ctor.
        /// </summary>
        /// <param name="xml"></param>
        public ListItemTimeline(string xml)
        {
            // Parsing happens only for a non-empty string; for an empty one the fields are left
            // with their type defaults.
            if (xml != "")
            {
                XElement xmlItem = XElement.Parse(xml);
                caption          = xmlItem.Element("caption").SafeValue("");
                summary          = xmlItem.Element("summary").SafeValue("");
                pictureUID       = xmlItem.Element("pictureuid").SafeValue("");
                // A missing or unreadable position value falls back to Left, so older or partial
                // XML still loads.
                position         = NG.StringToEnum<Positions>(xmlItem.Element("position").SafeValue(""), Positions.Left);
                click            = NG.StringToEnum<NGPicture.PictureClickBehaviours>(xmlItem.Element("click").SafeValue("Enlarge"), NGPicture.PictureClickBehaviours.Enlarge);
                link             = xmlItem.Element("link").SafeValue("");
                // Missing style falls back to "donut", matching the standard constructor.
                style            = xmlItem.Element("style").SafeValue("donut");
            }
        }


        /// <summary>
        /// Rückgabe der zur Klassenstruktur passenden XML-Darstellung.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Builds the XML that the loading constructor reads back, with the same element names.
            // Text fields are written only when non-empty, while position, click and style are
            // always written; for example, caption "A" alone gives an item with caption, position,
            // click and style elements.
            XElement xmlItem = new XElement("item");
            if (caption != "")
                xmlItem.Add(new XElement("caption", caption));
            if (summary != "")
                xmlItem.Add(new XElement("summary", summary));
            if (pictureUID != "")
                xmlItem.Add(new XElement("pictureuid", pictureUID));
            if (link != "")
                xmlItem.Add(new XElement("link", link));
            xmlItem.Add(new XElement("position", NG.EnumToString(position)));
            xmlItem.Add(new XElement("click", NG.EnumToString(click)));
            xmlItem.Add(new XElement("style", style));
            return xmlItem.ToString();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null check skips raising the event when nothing has subscribed.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
