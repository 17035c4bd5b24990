/*
 * Represents a single recorded download access, a time and an IP string, and converts it to and
 * from the attributes of an access element.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace ZalvaRo
{
    // time
    // ip
    public class NGShopDownloadAccess : INotifyPropertyChanged
    {
        #region variables

        DateTime time;
        string ip;

        public DateTime Time
        {
            get { return time; }
            set
            {
                if (time != value)
                {
                    time = value;
                    OnPropertyChanged("Time");
                }
            }
        }

        public string Ip
        {
            get { return ip; }
            set
            {
                if (ip != value)
                {
                    ip = value;
                    OnPropertyChanged("Ip");
                }
            }
        }

        #endregion

        #region xml

        internal const string NodeAccess = "access";
        const string NodeTime = "time";
        const string NodeIp = "ip";

        /// <summary>
        /// Creates the access element itself under parentNode and writes Time and Ip as its
        /// attributes, so callers pass the container element. ParseXml, by contrast, expects the
        /// access element.
        /// </summary>
        public void ToXml(XmlElement parentNode)
        {
            var nodeDownload = NGRest.AddElement(parentNode, NodeAccess);
            NGRest.AddAttribute(nodeDownload, NodeTime, NG.DateTimeToString(Time, true));
            NGRest.AddAttribute(nodeDownload, NodeIp, Ip);
      }

        public void ParseXml(XmlElement rootNode)
        {
            // Clearing first gives DateTime.MinValue and an empty string for any attribute that is
            // absent.
            Clear();

            // Time is written by NG.DateTimeToString with true and read back by
            // NG.StringToDateTime, so both must keep using the same format.
            if (rootNode.HasAttribute(NodeTime)) { Time = NG.StringToDateTime(rootNode.GetAttribute(NodeTime)); }
            if (rootNode.HasAttribute(NodeIp)) { Ip = rootNode.GetAttribute(NodeIp); }
        }

        #endregion

        #region internals

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public NGShopDownloadAccess()
        {
            // Starts from the same defaults that Clear sets, so a parsed access element with no
            // attributes equals a new instance.
            Clear();
        }

        public void Clear()
        {
            Time = DateTime.MinValue;
            Ip = "";
        }
    
        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        /// <returns>New instance with same values.</returns>
        public NGShopDownloadAccess Clone()
        {
            var clone = new NGShopDownloadAccess();
            this.CloneTo(clone);
            return clone;
        }

        /// <summary>
        /// Copies the values of this instance to another.
        /// </summary>
        /// <param name="clone">Copied instance.</param>
        public void CloneTo(NGShopDownloadAccess clone)
        {
            clone.time = this.Time;
            clone.Ip = Ip;
        }

        public bool IsEqual(object otherObject)
        {
            var other = otherObject as NGShopDownloadAccess;

            if (other == null) { return false; }

            // DateTime inequality compares ticks only, so equal times with a different Kind count
            // as the same access.
            if (other.Time != this.Time) { return false; }
            if (other.Ip != this.Ip) { return false; }

            return true;
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
