/*
 * Named group of property definitions with a caption and an id. It serializes as a "category"
 * element with caption and id attributes and one "definition" child per item. Items has a private
 * setter, so the same collection instance lives as long as the category and any bindings to it
 * stay valid. ParseXml and CloneTo clear that collection and refill it instead of replacing it.
 */
using System.Xml.Linq;
using System.Collections.ObjectModel;

namespace ZalvaRo
{
    public class NGAdvancedPropertyDefinitionCategory : System.ComponentModel.INotifyPropertyChanged
    {
        public const string NodeCategory = "category";

        public const string NodeCaption = "caption";

        public const string NodeId = "id";

        private string caption;

        private string id;

        public ObservableCollection<NGAdvancedPropertyDefinition> Items { get; private set; }

        public NGAdvancedPropertyDefinitionCategory()
        {
            caption = "";
            Items = new ObservableCollection<NGAdvancedPropertyDefinition>();
        }

        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                if (caption != value)
                {
                    caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }

        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        public XElement ToXml()
        {
            XElement node = new XElement(NodeCategory);
            node.Add(new XAttribute(NodeCaption, this.Caption));
            // Id must be non-null here, because an XAttribute with a null value throws.
            node.Add(new XAttribute(NodeId, this.Id));
            foreach (NGAdvancedPropertyDefinition def in this.Items)
            {
                node.Add(def.ToXml());
            }
            return node;            
        }

        public void ParseXml(XElement rootNode)
        {
            // Clearing first makes a re-parse replace the items rather than append to them.
            Items.Clear();
            Caption = rootNode.SafeAttribute(NodeCaption, "");
            Id = rootNode.SafeAttribute(NodeId, "");
            // Elements looks only at direct "definition" children, whereas the collection class
            // finds categories with Descendants.
            foreach (XElement elm in rootNode.Elements(NGAdvancedPropertyDefinition.NodeDefinition))
            {
                // CreateFromXml chooses the definition subclass from each element's "type"
                // attribute.
                Items.Add(NGAdvancedPropertyDefinition.CreateFromXml(elm));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public NGAdvancedPropertyDefinitionCategory Clone()
        {
            NGAdvancedPropertyDefinitionCategory copy = new NGAdvancedPropertyDefinitionCategory();
            CloneTo(copy);
            return copy;
        }

        public void CloneTo(NGAdvancedPropertyDefinitionCategory other)
        {
            // Unlike the definition CloneTo methods, this goes through the setters, so the target
            // raises Caption and Id notifications when they change.
            other.Caption = Caption;
            other.Id = Id;
            other.Items.Clear();
            foreach (NGAdvancedPropertyDefinition d in Items)
            {
                // Each definition is cloned, so editing the copy leaves this category's items
                // untouched.
                other.Items.Add(d.Clone());
            }
        }

    }
}
