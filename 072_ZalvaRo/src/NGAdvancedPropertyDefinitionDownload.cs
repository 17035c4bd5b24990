/*
 * Describes a download advanced property whose default is a plain string. The default is saved in
 * a defaultvalue element after the base XML and restored from it. Cloning copies the base data
 * first and then the default.
 */
using System.Xml.Linq;
namespace ZalvaRo
{
    public class NGAdvancedPropertyDefinitionDownload : NGAdvancedPropertyDefinition
    {
        public const string NodeDefaultValue = "defaultvalue";

        public const string TypeDownload = "download";

        private string defaultValue;
        public string DefaultValue
        {
            get
            {
                return this.defaultValue;
            }
            set
            {
                if (this.defaultValue != value)
                {
                    this.defaultValue = value;
                    OnPropertyChanged("DefaultValue");
                }
            }
        }

        public NGAdvancedPropertyDefinitionDownload()
        {
            // Starts from an empty string, so DefaultValue is not null on a new instance.
            this.defaultValue = "";
        }

        override public XElement ToXml()
        {
            var rootNode = base.ToXml();
            rootNode.Add(new XElement(NodeDefaultValue, this.DefaultValue));
            return rootNode;
        }

        override public void ParseXML(XElement rootNode)
        {
            base.ParseXML(rootNode);
            // Sets the field directly, so no DefaultValue notification is raised while parsing.
            this.defaultValue = rootNode.Element(NodeDefaultValue).SafeValue("");
        }

        override public string PropertyType
        {
            get { return TypeDownload; }
        }

        override public NGAdvancedPropertyDefinition Clone()
        {
            var clone = new NGAdvancedPropertyDefinitionDownload();
            this.CloneTo(clone);
            return clone;
        }
        override public void CloneTo(NGAdvancedPropertyDefinition other)
        {
            base.CloneTo(other);
            ((NGAdvancedPropertyDefinitionDownload)other).defaultValue = this.defaultValue;
        }
    }
}
