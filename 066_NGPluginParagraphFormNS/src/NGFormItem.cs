/*
 * Base for the form field types: holds a caption and a mandatory flag, raises change notifications
 * for binding, and converts items to and from XML. ToXML writes a root element named after
 * ItemType and lets the virtual SaveToXML chain fill it; CreateFromXML reads that root name back,
 * picks the matching subclass and runs the virtual LoadFromXML chain on it. The subclasses shown
 * set itemType in their constructor, call the base Load and Save first and add their own child
 * elements after the shared ones. The element name one class writes must map back to that same
 * class when read.
 */
using ZalvaRo;
using System;
using System.Linq;
using System.Xml.Linq;

namespace NGPluginParagraphFormNS
{
    public class NGFormItem : System.ComponentModel.INotifyPropertyChanged
    {
        #region Node Names

        const string NodeCaption = "caption";
        const string NodeMandatory = "mandatory";

        #endregion Node Names

        #region Member Variables

        /// <summary>
        /// Set by each subclass constructor to its TypeID; it becomes both the XML root element
        /// name and the suffix of DataTemplateId. An empty value here makes ToXML throw, since an
        /// XML element name cannot be empty.
        /// </summary>
        protected string itemType = "";

        private string caption = "";
        private bool mandatory;

        #endregion Member Variables

        #region Public Properties

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string Caption
        {
            get { return caption; }
            set
            {
                // Both Caption and DisplayCaption are announced because DisplayCaption is computed
                // from the caption; the equality check keeps bindings from being notified when
                // nothing changed.
                if (value != caption) { caption = value; OnPropertyChanged("Caption"); OnPropertyChanged("DisplayCaption"); }
            }
        }

        public bool Mandatory
        {
            get { return mandatory; }
            set
            {
                // Mandatory also decides the marker in DisplayCaption, so both names are raised.
                if (value != mandatory) { mandatory = value; OnPropertyChanged("Mandatory"); OnPropertyChanged("DisplayCaption"); }
            }
        }

        public string DisplayCaption
        {
            // Appends an asterisk for mandatory items, e.g. Caption "Name" gives "Name *", and an
            // empty caption leaves just "*" after Trim; the Trim also strips outer spaces from the
            // caption, but only in the mandatory case.
            get { return mandatory ? (Caption + " *").Trim() : Caption; }
        }
        #endregion Public Properties


        #region Static Methods

        /// <summary>
        /// Parses the string as a whole XML document; malformed text makes XDocument.Parse throw
        /// before any type lookup happens.
        /// </summary>
        public static NGFormItem CreateFromXMLString(string xml)
        {
            return CreateFromXML(XDocument.Parse(xml));
        }

        public static NGFormItem CreateFromXML(XDocument document)
        {
            NGFormItem result = null;

            // The root element's local name decides the concrete class and must equal the TypeID
            // that class writes as its ItemType, e.g. a root named CheckBox yields an
            // NGFormItemCheckBox.
            switch (document.Root.Name.LocalName)
            {
                case NGFormItemText.TypeID:
                    result = new NGFormItemText();
                    break;
                case NGFormItemPassword.TypeID:
                    result = new NGFormItemPassword();
                    break;
                case NGFormItemHeadline.TypeID:
                    result = new NGFormItemHeadline();
                    break;
                case NGFormItemInfo.TypeID:
                    result = new NGFormItemInfo();
                    break;
                case NGFormItemTextArea.TypeID:
                    result = new NGFormItemTextArea();
                    break;
                case NGFormItemCheckBox.TypeID:
                    result = new NGFormItemCheckBox();
                    break;
                case NGFormItemConsent.TypeID:
                    result = new NGFormItemConsent();
                    break;
                case NGFormItemFile.TypeID:
                    result = new NGFormItemFile();
                    break;
                case NGFormItemDragDrop.TypeID:
                    result = new NGFormItemDragDrop();
                    break;
                case NGFormItemRadio.TypeID:
                    result = new NGFormItemRadio();
                    break;
                case NGFormItemSelect.TypeID:
                    result = new NGFormItemSelect();
                    break;
                case NGFormItemDate.TypeID:
                    result = new NGFormItemDate();
                    break;
                case NGFormItemTime.TypeID:
                    result = new NGFormItemTime();
                    break;
                case NGFormItemEmail.TypeID:
                    result = new NGFormItemEmail();
                    break;
                case NGFormItemNumber.TypeID:
                    result = new NGFormItemNumber();
                    break;
                case NGFormItemSpacer.TypeID:
                    result = new NGFormItemSpacer();
                    break;
                case NGFormItemLine.TypeID:
                    result = new NGFormItemLine();
                    break;
                case NGFormItemPicture.TypeID:
                    result = new NGFormItemPicture();
                    break;
                // An unknown root name leaves result null, and the method then returns null
                // without reading anything.
                default: break;
            }

            // Loading runs after construction, so values found in the XML override whatever the
            // constructor preset, such as a default value or the mandatory flag.
            if (result != null)
                result.LoadFromXML(document.Root);

            return result;
        }

        #endregion Static Methods

        #region Public Methods

        /// <summary>
        /// Reads only the first caption and mandatory children, and absent elements keep their
        /// current values. The fields are written directly, so this base step raises no
        /// PropertyChanged events, unlike the setters several subclasses use while loading.
        /// </summary>
        public virtual void LoadFromXML(XElement node)
        {
            if (node.Elements(NodeCaption).Count() > 0)
            {
                caption = node.Elements(NodeCaption).First().Value;
            }
            if (node.Elements(NodeMandatory).Count() > 0)
            {
                mandatory = NG.StringToBool(node.Elements(NodeMandatory).First().Value);
            }
        }

        public string ItemType
        {
            get { return itemType; }
        }

        /// <summary>
        /// Resource key looked up by FormItemTemplateSelector; for an ItemType of Date it is
        /// TemplateDate, so each item type needs a template resource with exactly that key or no
        /// template is selected.
        /// </summary>
        public string DataTemplateId
        {
            get { return "Template" + ItemType; }
        }

        /// <summary>
        /// Returns the XML on one line without indentation, text that CreateFromXMLString can parse
        /// back into an item of the same type.
        /// </summary>
        public override string ToString()
        {
            return ToXML().ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Builds a fresh document whose root element name is ItemType and lets the overridable
        /// SaveToXML chain add the children.
        /// </summary>
        public XDocument ToXML()
        {
            XDocument result = new XDocument();
            result.Add(new XElement(ItemType));
            SaveToXML(result.Root);
            return result;
        }

        /// <summary>
        /// Writes only non-default values: an empty caption or a false mandatory flag adds no
        /// element, and loading then keeps the defaults. Subclasses call this first, so these two
        /// elements come before their own.
        /// </summary>
        public virtual void SaveToXML(XElement node)
        {
            if (Caption != "")
            {
                node.Add(new XElement(NodeCaption, Caption));
            }
            if (Mandatory)
            {
                node.Add(new XElement(NodeMandatory, NG.BoolToString(true)));
            }
        }

        #endregion Public Methods

        #region OnPropertyChanged

        /// <summary>
        /// Public so that subclasses can raise notifications for derived properties as well; with
        /// no subscribers it does nothing.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion OnPropertyChanged
    }
}
