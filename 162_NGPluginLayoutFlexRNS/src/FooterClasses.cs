/*
 * Models a custom footer as rows of columns of content elements and converts the whole tree to and
 * from XML. Each row and element writes its class name into a type attribute. When parsing, the
 * static Create methods match that attribute against a fixed list of types, build the object and
 * let it read its own node. Row classes with more columns inherit from those with fewer: at each
 * level ToXml and ParseXml call the base first and then handle one more column, so columns are
 * written and read in index order. The collection classes add a string form in which an empty list
 * is an empty string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using ZalvaRo;

namespace NGPluginLayoutFlexRNS
{
    public class NGCustomFooterColumn
    {
        /// <summary>
        /// Rows find their column nodes with a literal "column" rather than this constant, so the
        /// two must stay equal.
        /// </summary>
        internal const string IdColumn = "column";

        public NGCustomFooterElements Elements { get; private set; }

        public NGCustomFooterColumn()
        {
            Elements = new NGCustomFooterElements();
        }

        /// <summary>
        /// Produces a column node wrapping an elements node; ParseXml expects the same nesting.
        /// </summary>
        public XElement ToXml()
        {
            XElement column = new XElement(IdColumn);
            column.Add(Elements.ToXml());
            return column;
        }

        public void ParseXml(XElement node)
        {
            Elements.ParseXml(node.Element("elements"));
        }
    }

    /// <summary>
    /// Footer element that adds a root folder and an alignment, written as child elements after the
    /// shared margins.
    /// </summary>
    public class NGCustomFooterElementPages : NGCustomFooterElement
    {
        const string IdRootFolder = "rootfolder";
        const string IdAlignment = "alignment";

        string rootfolder = "";
        string alignment = "left";

        public string RootFolder
        {
            get
            {
                return (this.rootfolder);
            }
            set
            {
                if (this.rootfolder != value)
                {
                    this.rootfolder = value;
                    OnPropertyChanged("RootFolder");
                }
            }
        }

        public string Alignment
        {
            get
            {
                return (this.alignment);
            }
            set
            {
                if (this.alignment != value)
                {
                    this.alignment = value;
                    OnPropertyChanged("Alignment");
                }
            }
        }

        /// <summary>
        /// Writes the fields directly, so parsing raises no PropertyChanged. The fallbacks match
        /// the field initializers, so a node missing either child reads back like a new instance.
        /// </summary>
        public override void ParseXml(XElement root)
        {
            base.ParseXml(root);
            rootfolder = root.Element(IdRootFolder).SafeValue("");
            alignment = root.Element(IdAlignment).SafeValue("left");
        }

        public override XElement ToXml()
        {
            // The base call creates the element node with its type attribute and margins, and the
            // subclass appends its own children to that node.
            XElement element = base.ToXml();
            element.Add(new XElement(IdRootFolder, rootfolder));
            element.Add(new XElement(IdAlignment, alignment));
            return (element);
        }

    }

    /// <summary>
    /// Footer element holding an HTML string and a caption, serialized the same way as the pages
    /// element, with both defaults empty.
    /// </summary>
    public class NGCustomFooterElementText : NGCustomFooterElement
    {
        const string IdHtml = "html";
        const string IdCaption = "caption";

        string html = "";
        string caption = "";

        public string Html
        {
            get
            {
                return(this.html);
            }
            set
            {
                if (this.html != value)
                {
                    this.html = value;
                    OnPropertyChanged("Html");
                }
            }
        }

        public string Caption
        {
            get
            {
                return (this.caption);
            }
            set
            {
                if (this.caption != value)
                {
                    this.caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }

        public override void ParseXml(XElement root)
        {
            base.ParseXml(root);
            html = root.Element(IdHtml).SafeValue("");
            caption = root.Element(IdCaption).SafeValue("");
        }

        public override XElement ToXml()
        {
            XElement element = base.ToXml();
            element.Add(new XElement(IdHtml, html));
            element.Add(new XElement(IdCaption, caption));
            return (element);
        }
    }

    /// <summary>
    /// Ordered list of footer elements; the order is kept in the XML and restored on parse.
    /// </summary>
    public class NGCustomFooterElements : ObservableCollection<NGCustomFooterElement>
    {
        internal const string IdElements = "elements";

        public NGCustomFooterElements() : base()
        {
        }

        public NGCustomFooterElements(string data) : this()
        {
            ParseString(data);
        }

        internal XElement ToXml()
        {
            XElement root = new XElement(IdElements);
            foreach (NGCustomFooterElement element in this)
            {
                root.Add(element.ToXml());
            }
            return (root);
        }

        /// <summary>
        /// An empty list becomes "" rather than an empty elements node; ParseString reads "" as an
        /// empty list, so the two match on a round trip.
        /// </summary>
        public override string ToString()
        {
            if (this.Count == 0)
                return ("");
            return (ToXml().ToString(SaveOptions.DisableFormatting));
        }

        public void ParseString(string data)
        {
            // Clears first, so an empty string leaves no old items. XElement.Parse throws on
            // malformed text, and that happens after the clear.
            this.Clear();
            if (data != "")
            {
                ParseXml(XElement.Parse(data));
            }
        }

        internal void ParseXml(XElement root)
        {
            this.Clear();
            // Only children named element are read; any other children are ignored.
            foreach (var node in root.Elements("element"))
            {
                this.Add(NGCustomFooterElement.Create(node));
            }
        }
    }

    /// <summary>
    /// Base for footer elements: shared top and bottom margins, XML tagged with the element type,
    /// and the factory used when parsing.
    /// </summary>
    public abstract class NGCustomFooterElement : INotifyPropertyChanged
    {
        internal const string IdElement = "element";
        internal const string IdType = "type";
        internal const string IdMarginTop = "margintop";
        internal const string IdMarginBottom = "marginbottom";

        /// <summary>
        /// Only these classes can be created from XML, matched by simple class name. A new element
        /// type must be added here or its saved nodes are not recognized, and renaming a listed
        /// class breaks existing XML.
        /// </summary>
        private static readonly Type[] elementTypes = { typeof(NGCustomFooterElementText), typeof(NGCustomFooterElementPicture), typeof(NGCustomFooterElementPages), typeof(NGCustomFooterElementFoldersAndPages), typeof(NGCustomFooterElementContact), typeof(NGCustomFooterElementLine) };

        private int marginTop;
        /// <summary>
        /// Defaults to 10 here and in ParseXml's fallback; the top margin defaults to 0 in both
        /// places.
        /// </summary>
        private int marginBottom = 10;

        public event PropertyChangedEventHandler PropertyChanged;

        public int MarginTop
        {
            get
            {
                return marginTop;
            }
            set
            {
                if (this.marginTop != value)
                {
                    this.marginTop = value;
                    OnPropertyChanged("MarginTop");
                }
            }
        }

        public int MarginBottom
        {
            get
            {
                return marginBottom;
            }
            set
            {
                if (this.marginBottom != value)
                {
                    this.marginBottom = value;
                    OnPropertyChanged("MarginBottom");
                }
            }
        }

        public virtual XElement ToXml()
        {
            XElement element = new XElement(IdElement);
            // Create matches on this class name (without namespace) when reading back.
            element.Add(new XAttribute(IdType, GetType().Name));
            element.Add(new XElement(IdMarginTop, marginTop));
            element.Add(new XElement(IdMarginBottom, marginBottom));
            return element;
        }

        public virtual void ParseXml(XElement root)
        {
            marginTop = root.Element(IdMarginTop).SafeValue(0);
            marginBottom = root.Element(IdMarginBottom).SafeValue(10);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        internal static NGCustomFooterElement Create(XElement root)
        {
            // Requires a type attribute on the node.
            string type = root.Attribute(IdType).Value;
            foreach (Type t in elementTypes)
            {
                if (t.Name == type)
                {
                    // Activator needs a public parameterless constructor on each listed type. The
                    // new object then parses its own node, so the overridden ParseXml fills the
                    // subclass fields.
                    NGCustomFooterElement e = Activator.CreateInstance(t) as NGCustomFooterElement;
                    e.ParseXml(root);
                    return (e);
                }
            }
            // Returns null rather than throwing when no listed type matches.
            return null;
        }
    }

    /// <summary>
    /// Four-column row that adds column index 3 on top of the three-column row.
    /// </summary>
    public class NGCustomFooterRow4Columns : NGCustomFooterRow3Columns
    {
        public override XElement ToXml()
        {
            XElement element = base.ToXml();
            element.Add(column[3].ToXml());
            return (element);
        }

        public NGCustomFooterColumn Column4
        {
            get
            {
                return (column[3]);
            }
        }

        public override void ParseXml(XElement root)
        {
            base.ParseXml(root);
            // Skip(3).First() picks the fourth column node and throws InvalidOperationException if
            // the row has fewer than four.
            column[3].ParseXml(root.Elements("column").Skip(3).First());
        }

        public override List<NGCustomFooterElement> AllElements
        {
            get
            {
                // The base list already holds columns 1 to 3 in order. A new list is built on each
                // get, so changing it does not change the row.
                List<NGCustomFooterElement> result = base.AllElements;
                result.AddRange(column[3].Elements);
                return result;
            }
        }

        public NGCustomFooterRow4Columns()
        {
            // Base constructors run first and each one allocates its own smaller array; this
            // assignment runs last and replaces them. For this class the arrays have lengths 1, 2,
            // 3, then 4, and only the last is kept.
            column = new NGCustomFooterColumn[4];
            column[0] = new NGCustomFooterColumn();
            column[1] = new NGCustomFooterColumn();
            column[2] = new NGCustomFooterColumn();
            column[3] = new NGCustomFooterColumn();
        }
    }

    /// <summary>
    /// Three-column row that adds column index 2 on top of the two-column row, following the same
    /// pattern.
    /// </summary>
    public class NGCustomFooterRow3Columns : NGCustomFooterRow2Columns
    {
        public override XElement ToXml()
        {
            XElement element = base.ToXml();
            element.Add(column[2].ToXml());
            return (element);
        }

        public NGCustomFooterColumn Column3
        {
            get
            {
                return (column[2]);
            }
        }

        public override void ParseXml(XElement root)
        {
            base.ParseXml(root);
            column[2].ParseXml(root.Elements("column").Skip(2).First());
        }

        public override List<NGCustomFooterElement> AllElements
        {
            get
            {
                List<NGCustomFooterElement> result = base.AllElements;
                result.AddRange(column[2].Elements);
                return result;
            }
        }

        public NGCustomFooterRow3Columns()
        {
            column = new NGCustomFooterColumn[3];
            column[0] = new NGCustomFooterColumn();
            column[1] = new NGCustomFooterColumn();
            column[2] = new NGCustomFooterColumn();
        }
    }

    /// <summary>
    /// Two-column row that adds column index 1 on top of the one-column row.
    /// </summary>
    public class NGCustomFooterRow2Columns : NGCustomFooterRow1Column
    {
        public override XElement ToXml()
        {
            XElement element = base.ToXml();
            element.Add(column[1].ToXml());
            return (element);
        }

        public override void ParseXml(XElement root)
        {
            base.ParseXml(root);
            column[1].ParseXml(root.Elements("column").Skip(1).First());
        }

        public NGCustomFooterColumn Column2
        {
            get
            {
                return (column[1]);
            }
        }

        public override List<NGCustomFooterElement> AllElements
        {
            get
            {
                List<NGCustomFooterElement> result = base.AllElements;
                result.AddRange(column[1].Elements);
                return result;
            }
        }

        public NGCustomFooterRow2Columns()
        {
            column = new NGCustomFooterColumn[2];
            column[0] = new NGCustomFooterColumn();
            column[1] = new NGCustomFooterColumn();
        }
    }

    public class NGCustomFooterRow1Column : NGCustomFooterRow
    {
        public override XElement ToXml()
        {
            XElement element = base.ToXml();
            element.Add(column[0].ToXml());
            return (element);
        }

        public override void ParseXml(XElement root)
        {
            // Does not call the base method, which is abstract. This is the bottom of the ParseXml
            // chain and reads the first column node, throwing if there is none.
            column[0].ParseXml(root.Elements("column").First());
        }

        public NGCustomFooterColumn Column1
        {
            get
            {
                return (column[0]);
            }
        }

        public override List<NGCustomFooterElement> AllElements
        {
            get
            {
                // Start of the AllElements chain: a new list with the first column's elements,
                // which each derived row extends.
                List<NGCustomFooterElement> result = new List<NGCustomFooterElement>();
                result.AddRange(column[0].Elements);
                return result;
            }
        }

        public NGCustomFooterRow1Column()
        {
            column = new NGCustomFooterColumn[1];
            column[0] = new NGCustomFooterColumn();
        }
    }

    /// <summary>
    /// Base for footer rows: holds the column array that subclasses size and fill, and tags its XML
    /// with the concrete class name.
    /// </summary>
    public abstract class NGCustomFooterRow : INotifyPropertyChanged
    {
        internal const string IdRow = "row";
        internal const string IdType = "type";

        /// <summary>
        /// Only these types can be rebuilt from a row node, matched by simple class name; a row
        /// class not listed here reads back as null.
        /// </summary>
        private static readonly Type[] rowTypes =  { typeof(NGCustomFooterRow1Column),
                                                     typeof(NGCustomFooterRow2Columns),
                                                     typeof(NGCustomFooterRow3Columns),
                                                     typeof(NGCustomFooterRow4Columns),
                                                     typeof(NGCustomFooterRow2Columns1by2),
                                                     typeof(NGCustomFooterRow2Columns2by1),
                                                     typeof(NGCustomFooterRow2Columns1by3),
                                                     typeof(NGCustomFooterRow2Columns3by1)
                                                   };

        /// <summary>
        /// Allocated by each concrete row's constructor. Its length is the column count, and index
        /// i is Column(i+1).
        /// </summary>
        protected NGCustomFooterColumn[] column;

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual XElement ToXml()
        {
            XElement element = new XElement(IdRow);
            element.Add(new XAttribute(IdType, GetType().Name));
            return (element);
        }

        public abstract void ParseXml(XElement root);

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        public abstract List<NGCustomFooterElement> AllElements { get; }

        /// <summary>
        /// Same scheme as the element factory: match the type attribute, create an instance, then
        /// let the row parse its own columns.
        /// </summary>
        internal static NGCustomFooterRow Create(XElement root)
        {
            string type = root.Attribute(IdType).Value;
            foreach (Type t in rowTypes)
            {
                if (t.Name == type)
                {
                    NGCustomFooterRow e = Activator.CreateInstance(t) as NGCustomFooterRow;
                    e.ParseXml(root);
                    return (e);
                }
            }
            return null;
        }
    }

    public class NGCustomFooterRows : ObservableCollection<NGCustomFooterRow>
    {
        const string NodeRows = "rows";

        public NGCustomFooterRows() : base()
        {

        }

        public NGCustomFooterRows(string data) : this()
        {
            ParseString(data);
        }

        public XElement ToXml()
        {
            XElement root = new XElement(NodeRows);
            foreach (NGCustomFooterRow row in this)
            {
                root.Add(row.ToXml());
            }
            return (root);
        }

        public override string ToString()
        {
            if (this.Count == 0)
                return ("");
            return (ToXml().ToString(SaveOptions.DisableFormatting));
        }

        public void ParseXml(XElement xml)
        {
            // Clears first, then rebuilds rows in document order from children named row.
            this.Clear();
            foreach (var node in xml.Elements("row"))
            {
                Add(NGCustomFooterRow.Create(node));
            }
        }

        public void ParseString(string data)
        {
            this.Clear();
            if (data != "")
            {
                ParseXml(XElement.Parse(data));
            }
        }
    }
}
