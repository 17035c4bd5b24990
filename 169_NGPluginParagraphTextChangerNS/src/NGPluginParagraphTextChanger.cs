/*
 * Holds a text changer paragraph's state, a localized list of HTML strings and an integer delay,
 * mapped to stored properties under one domain. It also moves that list through drag and drop:
 * GetRelatedData packs a copy under "NGHTMLList" and ApplyDraggedData replaces the list from such
 * data.
 */
using System.Collections.Generic;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTextChangerNS
{
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphTextChanger : NGPluginParagraph
    {
        public const string DomainParagraphTextChanger = "paragraphtextchanger";

        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphTextChanger, Localized = true, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List)]
        public List<string> Items { get; set; }

        [NGObjectMappedProperty("delay", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTextChanger)]
        public int Delay { get; set; }

        public NGPluginParagraphTextChanger()
            : base()
        {
            this.PluginName = "NGPluginParagraphTextChanger";
            Items = new List<string>();
            // A new paragraph starts with no items and a delay of 5.
            this.Delay = 5;
        }

        public override NGObjectMapped Clone()
        {
            NGPluginParagraphTextChanger resClone = new NGPluginParagraphTextChanger();
            this.CloneTo(resClone);
            return resClone;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        public override IDataObject GetRelatedData()
        {
            DataObject resWriteObject = new DataObject();
            // The copy keeps later edits to Items from changing data already handed out for a
            // drag.
            List<string> itemsCopy = new List<string>();
            itemsCopy.AddRange(Items);
            resWriteObject.SetData("NGHTMLList", itemsCopy);

            return resWriteObject;
        }

        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            List<string> draggedHTML = draggedObject.GetData("NGHTMLList") as List<string>;
            // Data lacking the format, or holding something other than a List<string>, leaves
            // Items untouched.
            if (draggedHTML != null)
            {
                Items = new List<string>();
                Items.AddRange(draggedHTML);
            }
        }
    }
}
