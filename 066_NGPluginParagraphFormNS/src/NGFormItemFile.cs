/*
 * Describes a file form item with an Accept string and a Multiplicity choice among Single,
 * Multiple and Directory. Both are optional child elements: accept is written only when non-empty,
 * multiplicity only when it is not Single.
 */
using ZalvaRo;
using System.Linq;
using System.Xml.Linq;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemFile : NGFormItem
    {
        #region Constants

        public new const string TypeID = "File";

        #endregion Constants

        #region Node Names

        public const string NodeAccept = "accept";
        const string NodeMultiplicity = "multiplicity";

        #endregion Node Names

        #region Member Variables

        private Multiplicities multiplicity;
        private string accept = "";

        #endregion Member Variables

        #region Constructor/Destructor

        public NGFormItemFile()
        {
            itemType = NGFormItemFile.TypeID;
        }

        #endregion Constructor/Destructor

        #region Public Properties

        public string Accept
        {
            get { return accept; }
            set
            {
                if (value != accept) { accept = value; OnPropertyChanged("Accept"); }
            }
        }

        public Multiplicities Multiplicity
        {
            get { return multiplicity; }
            set
            {
                if (value != multiplicity) { multiplicity = value; OnPropertyChanged("Multiplicity"); }
            }
        }

        /// <summary>
        /// Single is the first member and so has the value 0, which is both the field's initial
        /// value and the value SaveToXML leaves out.
        /// </summary>
        public enum Multiplicities
        {
            Single,
            Multiple,
            Directory
        };

        #endregion Public Properties

        #region Public Methods

        public override void LoadFromXML(XElement node)
        {
            base.LoadFromXML(node);

            if (node.Elements(NodeAccept).Count() > 0)
            {
                // Accept is set through its setter, so bindings see the loaded text.
                Accept = node.Elements(NodeAccept).First().Value;
            }
            if (node.Elements(NodeMultiplicity).Count() > 0)
            {
                // Passes Single as the second argument of NG.StringToEnum; the field is set
                // directly, so no Multiplicity notification is raised while loading.
                multiplicity = NG.StringToEnum<Multiplicities>(node.Elements(NodeMultiplicity).First().Value, Multiplicities.Single);
            }
        }

        public override void SaveToXML(XElement node)
        {
            base.SaveToXML(node);

            if (Accept != "")
            {
                node.Add(new XElement(NodeAccept, Accept));
            }
            // Comparing with 0 singles out Single, e.g. Multiple writes a multiplicity element
            // while Single writes none and reloads as the initial Single.
            if (Multiplicity != 0)
            {
                node.Add(new XElement(NodeMultiplicity, NG.EnumToString(Multiplicity)));
            }
        }
        #endregion Public Methods
    }
}
