/*
 * Holds one food menu paragraph, whose entries are kept as a single localized XML text in Items.
 * It creates a preview bound to the paragraph's PreviewData.
 */
using ZalvaRo;

namespace NGPluginParagraphFoodMenuNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphFoodMenu : NGPluginParagraph
    {
        public const string DomainParagraphFoodMenu = "paragraphfoodmenu";

        public NGPluginParagraphFoodMenu()
            : base()
        {
            this.PluginName = "NGPluginParagraphFoodMenu";
            // Starts with no entries, since "" is the text that Items.ParseString reads as an
            // empty list.
            this.Items = "";
        }

        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = NGPluginParagraphFoodMenu.DomainParagraphFoodMenu, Localized = true)]
        public string Items { get; set; }

        public override NGObjectMapped Clone()
        {
            NGPluginParagraphFoodMenu newParagraph = new NGPluginParagraphFoodMenu();

            this.CloneTo(newParagraph);

            return newParagraph;
        }

        public override System.Windows.FrameworkElement CreatePreview()
        {
            Preview preview = new Preview();

            // The binding reads PreviewData from this paragraph, and the editor sets that value to
            // the entry count.
            preview.SetBinding(Preview.PreviewDataProperty, new System.Windows.Data.Binding("PreviewData") { Source = this });

            return preview;
        }
    }
}
