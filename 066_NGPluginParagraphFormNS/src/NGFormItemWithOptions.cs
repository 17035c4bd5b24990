/*
 * Abstract base for items offering a list of NGFormOption choices. The list is an observable
 * collection created in the constructor; DefaultValue is computed from it and re-announced
 * whenever the collection changes. In XML the choices sit as option elements inside an options
 * element, each option's text being its caption, with its default flag and targets stored as
 * attributes.
 */
using ZalvaRo;
using System.Collections.ObjectModel;
using System.Xml.Linq;

namespace NGPluginParagraphFormNS
{
    public abstract class NGFormItemWithOptions : NGFormItem
    {
        #region Node Names

        public const string NodeOptions = "options";
        public const string NodeOption = "option";
        public const string NodeDefault = "default";
        public const string NodePageSuccess = "pagesuccess";
        public const string NodeSendTo = "sendto";

        #endregion Node Names

        #region Constructor/Destructor

        public NGFormItemWithOptions()
        {
            Options = new System.Collections.ObjectModel.ObservableCollection<NGFormOption>();
            // The handler is attached once here and Options has a private setter, so the same
            // collection stays for the item's lifetime and each Clear or Add triggers the
            // DefaultValue notification.
            Options.CollectionChanged += Options_CollectionChanged;
        }

        #endregion Constructor/Destructor

        #region Options Event Handlers

        private void Options_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Fires only for changes to the collection itself; switching IsDefault on an option
            // already in the list does not pass through here.
            OnPropertyChanged("DefaultValue");
        }

        #endregion Options Event Handlers

        #region Public Properties

        public ObservableCollection<NGFormOption> Options { get; private set; }

        /// <summary>
        /// Returns the caption of the first option marked as default, or an empty string if none
        /// is, e.g. options A, B (default), C (default) give B. It has no setter and is separate
        /// from NGFormItemWithDefaultValue.DefaultValue.
        /// </summary>
        public string DefaultValue
        {
            get
            {
                foreach (NGFormOption option in Options)
                {
                    if (option.IsDefault)
                        return option.Caption;
                }
                return "";
            }
        }
        #endregion Public Properties

        #region Public Methods

        public override void LoadFromXML(XElement node)
        {
            base.LoadFromXML(node);
            // Clearing first makes a reload replace the list rather than append to it.
            Options.Clear();

            // Options in every options element are read in document order; option elements placed
            // directly under the item node are ignored.
            foreach (XElement child in node.Elements(NodeOptions).Elements(NodeOption))
            {
                NGFormOption option = new NGFormOption();
                option.Caption = child.Value;
                // An option is default only when the default attribute equals exactly the text
                // NG.BoolToString(true) returns; any other text counts as not default.
                option.IsDefault = child.Attribute(NodeDefault) != null && child.Attribute(NodeDefault).Value == NG.BoolToString(true);

                if (child.Attribute(NodePageSuccess) != null)
                {
                    option.PageSuccess = child.Attribute(NodePageSuccess).Value;
                }
                if (child.Attribute(NodeSendTo) != null)
                {
                    option.SendTo = child.Attribute(NodeSendTo).Value;
                }

                Options.Add(option);
            }
        }

        public override void SaveToXML(XElement node)
        {
            base.SaveToXML(node);

            // With no options the options element is left out entirely, and LoadFromXML then
            // yields an empty list.
            if (Options.Count > 0)
            {
                XElement optionsNode = new XElement(NodeOptions);
                foreach (NGFormOption option in Options)
                {
                    XElement optionNode = new XElement(NodeOption, option.Caption);

                    if (option.IsDefault)
                        optionNode.Add(new XAttribute(NodeDefault, NG.BoolToString(true)));

                    // Empty PageSuccess or SendTo values add no attribute, and loading then leaves
                    // those properties at their NGFormOption initial values.
                    if (option.PageSuccess != "")
                        optionNode.Add(new XAttribute(NodePageSuccess, option.PageSuccess));

                    if (option.SendTo != "")
                        optionNode.Add(new XAttribute(NodeSendTo, option.SendTo));

                    optionsNode.Add(optionNode);
                }

                node.Add(optionsNode);
            }
        }

        #endregion Public Methods
    }
}
