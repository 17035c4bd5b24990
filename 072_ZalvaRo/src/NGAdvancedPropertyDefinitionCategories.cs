/*
 * Observable list of definition categories that serializes to one "categories" element holding
 * each category's XML, and parses such an element back. It also converts to and from a single-line
 * string, with an empty string standing for an empty list. It supports deep cloning and a lookup
 * of a definition by id across all categories.
 */
using System.Xml.Linq;
using System.Collections.ObjectModel;

namespace ZalvaRo
{
    public class NGAdvancedPropertyDefinitionCategories : ObservableCollection<NGAdvancedPropertyDefinitionCategory>
    {
        private const string NodeCategories = "categories";

        public XElement ToXml()
        {
            XElement node = new XElement(NodeCategories);
            foreach(NGAdvancedPropertyDefinitionCategory cat in this)
            {
                node.Add(cat.ToXml());
            }
            return node;
        }

        public void ParseXML(XElement rootNode)
        {
            // Clear raises a single Reset collection notification before the parsed categories are
            // added one by one.
            this.Clear();
            // Descendants matches "category" elements at any depth, not only direct children of
            // rootNode.
            foreach (XElement elm in rootNode.Descendants(NGAdvancedPropertyDefinitionCategory.NodeCategory))
            {
                NGAdvancedPropertyDefinitionCategory cat = new NGAdvancedPropertyDefinitionCategory();
                cat.ParseXml(elm);
                this.Add(cat);
            }            
        }

        public override string ToString()
        {
            // An empty list gives "" instead of an empty "categories" element, and ParseString
            // treats "" as an empty list, so the two round-trip; otherwise the XML is written
            // unindented on one line.
            if (Count == 0) return "";
            else return ToXml().ToString(SaveOptions.DisableFormatting);
        }

        public void ParseString(string value)
        {
            this.Clear();
            if (value != "")
            {
                ParseXML(XElement.Parse(value));
            }
        }

        public NGAdvancedPropertyDefinitionCategories Clone()
        {
            NGAdvancedPropertyDefinitionCategories copy = new NGAdvancedPropertyDefinitionCategories();
            this.CloneTo(copy);
            return copy;
        }

        public void CloneTo(NGAdvancedPropertyDefinitionCategories other)
        {
            // Each category is cloned, so the target shares no category or definition objects with
            // this list.
            other.Clear();
            foreach (NGAdvancedPropertyDefinitionCategory cat in this)
            {
                other.Add(cat.Clone());
            }
        }

        /// <summary>
        /// Searches categories in list order and items within each category in order, and returns
        /// the first definition whose Id matches; it returns null when none matches.
        /// </summary>
        public NGAdvancedPropertyDefinition GetDefinitionById(string id)
        {
            foreach (NGAdvancedPropertyDefinitionCategory cat in this)
            {
                foreach (NGAdvancedPropertyDefinition def in cat.Items)
                {
                    if (def.Id == id)
                        return def;
                }
            }
            return null;
        }

    }
}
