/*
 * Holds one multi-column text paragraph: HTML text, column count, column gap and a separator
 * colour and width. The mapping attributes persist the properties under the paragraph's domain.
 * The colour is persisted as a web-notation string through SeparatorColorVerbose, not through the
 * Color property. Clone copies state with CloneTo. The preview binds to PreviewData, and drag and
 * drop carries the text under the "NGHTMLText" format, which the factory's HandleDragOver also
 * checks.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace NGPluginParagraphMultiColumnTextNS {
    // Class NGPluginParagraphMultiColumnText
    [ZalvaRo.NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphMultiColumnText : ZalvaRo.NGPluginParagraph {

        // Constants

        public const string DomainParagraphMultiColumnText = "paragraphmulticolumntext";

        // Constructor

        public NGPluginParagraphMultiColumnText() {
            base.PluginName = "NGPluginParagraphMultiColumnText";

            Text = "";
            Columns = 2;
            ColumnGap = 30;
            // Light grey, the same value that the SeparatorColorVerbose setter passes to the
            // conversion.
            SeparatorColor = Color.FromRgb(215, 215, 215);
            SeparatorWidth = 0;
            // Matches the default of two columns, as the editor sets it from Columns.
            PreviewData = "2";
        }

        // Properties

        [ZalvaRo.NGObjectMappedProperty("text", ZalvaRo.NGProperty.PropertyTypes.TypeFullText, Domain = DomainParagraphMultiColumnText, Localized = true)]
        public string Text { get; set; }

        [ZalvaRo.NGObjectMappedProperty("columns", ZalvaRo.NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphMultiColumnText)]
        public Int32 Columns { get; set; }

        [ZalvaRo.NGObjectMappedProperty("columngap", ZalvaRo.NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphMultiColumnText)]
        public Int32 ColumnGap { get; set; }

        /// <summary>
        /// Not mapped itself; persisted only through SeparatorColorVerbose.
        /// </summary>
        public Color SeparatorColor { get; set; }

        [ZalvaRo.NGObjectMappedProperty("separatorcolor", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphMultiColumnText)]
        public string SeparatorColorVerbose {  // color is stored in web notation
            get {
                return ZalvaRo.NGColor.ConvertRGBToWebColor(SeparatorColor);
            }
            set {
                SeparatorColor = ZalvaRo.NGColor.ConvertWebColorToRGB(value, Color.FromRgb(215, 215, 215));
            }
        }

        [ZalvaRo.NGObjectMappedProperty("separatorwidth", ZalvaRo.NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphMultiColumnText)]
        public Int32 SeparatorWidth { get; set; }

        public override ZalvaRo.NGObjectMapped Clone() {
            NGPluginParagraphMultiColumnText clone = new NGPluginParagraphMultiColumnText();
            // The clone starts with constructor defaults before CloneTo copies this instance's
            // state into it.
            this.CloneTo(clone);
            return clone;
        }

        public override FrameworkElement CreatePreview() {
            Preview preview = new Preview();
            // Binding with this paragraph as source means later PreviewData changes, such as those
            // made by the editor, update the preview.
            preview.SetBinding(Preview.PreviewDataProperty, new Binding(nameof(PreviewData)) { Source = this });

            return preview;
        }

        public override System.Windows.IDataObject GetRelatedData() {
            DataObject data = new DataObject();
            data.SetData("NGHTMLText", Text);
            return data;
        }

        public override void ApplyDraggedData(System.Windows.IDataObject draggedObject) {
            // Missing or non-string data gives null, so Text stays unchanged.
            String text = draggedObject.GetData("NGHTMLText") as String;
            if (text != null) {
                Text = text;
            }
        }

    }

}
