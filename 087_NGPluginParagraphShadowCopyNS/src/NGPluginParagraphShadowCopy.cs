/*
 * Holds the settings of a paragraph that follows another paragraph, named by its UID. The UID and
 * three sync flags are stored as mapped properties under one shared domain. A new instance starts
 * with no source and all three flags on. Clone builds a fresh instance of this type and fills it
 * through CloneTo. A drag-and-drop can set the source UID when it carries the matching data
 * format.
 */
using System.Windows;
using ZalvaRo;
namespace NGPluginParagraphShadowCopyNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphShadowCopy : NGPluginParagraph
    {
        public NGPluginParagraphShadowCopy()
        {
            PluginName = "NGPluginParagraphShadowCopy";
            SourceUID = "";
            SyncCaption = true;
            SyncAdvanced = true;
            SyncVisibility = true;
        }

        /// <summary>
        /// All four mapped properties below use this domain value.
        /// </summary>
        public const string DomainParagraphShadowCopy = "paragraphshadowcopy";
        [NGObjectMappedProperty("sourceuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphShadowCopy)]
        public string SourceUID { get; set; }

        [NGObjectMappedProperty("synccaption", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphShadowCopy)]
        public bool SyncCaption { get; set; }

        [NGObjectMappedProperty("syncadvanced", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphShadowCopy)]
        public bool SyncAdvanced { get; set; }

        [NGObjectMappedProperty("syncvisibility", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphShadowCopy)]
        public bool SyncVisibility { get; set; }

        public override NGObjectMapped Clone()
        {
            // Building the derived type here makes the clone a shadow copy rather than a base
            // paragraph; CloneTo then fills it from this instance.
            NGPluginParagraphShadowCopy result = new NGPluginParagraphShadowCopy();
            this.CloneTo(result);
            return result;
        }
        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // Dropped data without this format is ignored and SourceUID stays unchanged; the value
            // is cast to string, so it must be stored as one.
            if(draggedObject.GetDataPresent("NGShadowCopySourceUID"))
            {
                SourceUID = (string)draggedObject.GetData("NGShadowCopySourceUID");
            }
        }
    }
}
