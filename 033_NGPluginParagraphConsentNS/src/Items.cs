/*
 * Models consent entries and their XML string form: Item carries caption, summary, id and an
 * essential flag with change notification, and Items is an observable list of them. Reading goes
 * ParseString, then ParseXML on the root, then one Item per child item element, then
 * Item.ParseXML. Writing goes ToString, then the list's ToXml, then Item.ToXml for each entry.
 * Item.ToXml leaves out empty text and a false flag, and ParseXML supplies exactly those values as
 * defaults, so a list survives a write followed by a read. Clone and CloneTo make deep copies, so
 * editing a copy leaves the source untouched.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Linq;

using ZalvaRo;

namespace NGPluginParagraphConsentNS
{
    [Serializable]
    public class Item : INotifyPropertyChanged
    {
        /// <summary>
        /// These element names are shared by ToXml and ParseXML. Renaming one changes the stored
        /// format, and strings written with the old name would read back as empty.
        /// </summary>
        internal const string NodeItem = "item";
        internal const string NodeCaption = "caption";
        internal const string NodeSummary = "summary";
        internal const string NodeId = "id";
        internal const string NodeEssential = "essential";

        //----------------
        #region Event PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        //----------------
        #region Public Properties

        #region Caption

        private String caption;
        public String Caption
        {
            get { return caption; }
            set
            {
                if (caption != value)
                {
                    caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }

        #endregion

        #region Summary

        private String summary;
        public String Summary
        {
            get { return summary; }
            set
            {
                if (summary != value)
                {
                    summary = value;
                    OnPropertyChanged("Summary");
                }
            }
        }

        #endregion

        #region Id

        private String id;
        public String Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        #endregion

        #region Essential

        bool essential;

        public bool Essential
        {
            get { return essential; }
            set
            {
                if (essential != value)
                {
                    essential = value;
                    OnPropertyChanged("Essential");
                }
            }
        }

        #endregion

        #endregion
        //----------------
        #region Public Methods

        #region Clear

        public void Clear()
        {
            // Fields are assigned directly, bypassing the setters, so no PropertyChanged is raised
            // and bound views aren't told of the reset. The constructor uses this to start from
            // empty strings rather than null.
            this.caption = "";
            this.summary = "";
            this.id = "";
            this.essential = false;
        }

        #endregion

        #endregion
        //--------------------
        #region Lifecycle

        public Item()
        {
            Clear();
        }

        internal Item(XElement root)
            : this()
        {
            ParseXML(root);
        }

        #endregion
        //--------------------
        #region Internal Methods

        #region ParseXML

        internal void ParseXML(XElement root)
        {
            // SafeValue is given "" and false as defaults for the elements that ToXml leaves out.
            Caption = root.Element(NodeCaption).SafeValue("");
            Summary = root.Element(NodeSummary).SafeValue("");
            Id = root.Element(NodeId).SafeValue("");
            Essential = root.Element(NodeEssential).SafeValue(false);
        }

        #endregion

        #region ToXml

        internal XElement ToXml()
        {
            XElement result = new XElement(NodeItem);

            // Empty values are skipped to keep the string short. For example, an essential item
            // with only the caption "A" writes
            // <item><caption>A</caption><essential>true</essential></item>.
            if (Caption != "")
                result.Add(new XElement(NodeCaption, Caption));
            if (Summary != "")
                result.Add(new XElement(NodeSummary, Summary));
            if (Id != "")
                result.Add(new XElement(NodeId, Id));
            if (Essential)
                result.Add(new XElement(NodeEssential, Essential));

            return result;
        }

        #endregion

        #region CloneTo

        /// <summary>
        /// Values are copied through the setters, so the target raises PropertyChanged for each
        /// field that actually changes.
        /// </summary>
        internal void CloneTo(Item other)
        {
            other.Caption = Caption;
            other.Summary = Summary;
            other.Id = Id;
            other.Essential = Essential;
        }

        #endregion

        #region Clone

        internal Item Clone()
        {
            Item result = new Item();
            CloneTo(result);
            return result;
        }

        #endregion

        #endregion
        //---------------
        #region Private Methods

        #region OnPropertyChanged

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #endregion
    }
    
    public class Items : ObservableCollection<Item>
    {
        internal const string NodeItems = "items";

        //--------------------
        #region Lifecycle

        public Items()
            : base()
        {
        }

        #endregion
        //--------------------
        #region Internal Methods

        #region ParseXML

        internal void ParseXML(XElement root)
        {
            // Only direct item children are read, and the root's own name isn't checked. Items are
            // appended, so callers clear the list first, as ParseString does.
            foreach (XElement node in root.Elements("item"))
                this.Add(new Item(node));
        }

        #endregion

        #region ToXml

        internal XElement ToXml()
        {
            XElement result = new XElement(NodeItems);

            foreach (Item item in this)
                result.Add(item.ToXml());

            return result;
        }

        #endregion

        #region Clone

        public Items Clone()
        {
            Items result = new Items();
            CloneTo(result);
            return result;
        }

        #endregion

        #endregion
        //--------------------
        #region Public Methods

        #region CloneTo

        public void CloneTo(Items other)
        {
            // The target is cleared first, so it ends as an exact deep copy rather than a merge,
            // with a new Item for each entry.
            other.Clear();
            foreach (Item item in this)
                other.Add(item.Clone());
        }

        #endregion            

        #region ParseString

        public void ParseString(string value)
        {
            Clear();
            // An empty string means an empty list. Any other text must be well-formed XML, because
            // XElement.Parse throws on malformed input.
            if (value!="")
                ParseXML(XElement.Parse(value));
        }

        #endregion

        #region ToString

        public override string ToString()
        {
            // An empty list yields "" instead of "<items />", which is the form ParseString treats
            // as empty. Otherwise the XML is written on one line without indentation.
            if (Count>0)
                return ToXml().ToString(SaveOptions.DisableFormatting);
            else
                return "";
        }

        #endregion

        #endregion
    }
}
