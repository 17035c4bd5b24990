/*
 * Holds the stored model of a collage paragraph and its tile contents. NGPluginParagraphCollage
 * keeps grid size, XML tile Data, border colour and transition effect, exposing colour and effect
 * as strings for the mapped properties. CollageSize carries a column by row grid size. TileItem
 * holds one tile slot's picture, text and link, raises change notifications, and converts to and
 * from an item XML element.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace NGPluginParagraphCollageNS
{
    [ZalvaRo.NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphCollage : ZalvaRo.NGPluginParagraph
    {
        public enum TransEffects { LeftRight, UpDown }
        public const string DomainParagraphCollage = "paragraphcollage";

        /// <summary>
        /// Defaults for a new paragraph: empty Data, a 2×2 grid, transparent borders and the UpDown
        /// effect.
        /// </summary>
        public NGPluginParagraphCollage()
        {
            PluginName = "NGPluginParagraphCollage";
            Data = "";
            Columns = 2;
            Rows = 2;
            CellBorderColor = System.Windows.Media.Colors.Transparent;
            TransEffect = TransEffects.UpDown;
        }

        [ZalvaRo.NGObjectMappedProperty("data", ZalvaRo.NGProperty.PropertyTypes.TypeText, Localized = true, Domain = DomainParagraphCollage)]
        public string Data { get; set; }

        [ZalvaRo.NGObjectMappedProperty("columns", ZalvaRo.NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCollage)]
        public int Columns { get; set; }

        [ZalvaRo.NGObjectMappedProperty("rows", ZalvaRo.NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCollage)]
        public int Rows { get; set; }

        /// <summary>
        /// Not mapped itself; it is persisted through CellBorderColorVerbose as a web colour
        /// string, with Transparent passed to the converter as the fallback when reading.
        /// </summary>
        public System.Windows.Media.Color CellBorderColor { get; set; }
        [ZalvaRo.NGObjectMappedProperty("bordercolor", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphCollage)]
        public string CellBorderColorVerbose { get { return ZalvaRo.NGColor.ConvertRGBToWebColor(CellBorderColor); } set { CellBorderColor = ZalvaRo.NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Colors.Transparent); } }

        /// <summary>
        /// Persisted through TransEffectVerbose as a string from EnumToString; reading passes
        /// UpDown to StringToEnum as the default.
        /// </summary>
        public TransEffects TransEffect { get; set; }
        [ZalvaRo.NGObjectMappedProperty("transeffect", ZalvaRo.NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphCollage)]
        public string TransEffectVerbose { get { return ZalvaRo.NG.EnumToString(TransEffect); } set { TransEffect = ZalvaRo.NG.StringToEnum<TransEffects>(value, TransEffects.UpDown); } }

        #region ICloneable Members

        /// <summary>
        /// Creates a fresh instance and lets the base CloneTo copy this paragraph's state into it.
        /// </summary>
        public override ZalvaRo.NGObjectMapped Clone()
        {
            NGPluginParagraphCollage clone = new NGPluginParagraphCollage();
            CloneTo(clone);
            return clone;
        }

        #endregion
        #region For Preview

        public override System.Windows.FrameworkElement CreatePreview()
        {
            Preview preview = new Preview();

            // Binds the preview's PreviewData to this paragraph, so the string the editor sets in
            // ReadFromControls reaches the preview.
            Binding b2 = new Binding("PreviewData");
            b2.Source = this;
            preview.SetBinding(Preview.PreviewDataProperty, b2);

            return preview;
        }

        #endregion

    }

    public struct CollageSize
    {
        public int Columns { get; set; }
        public int Rows { get; set; }
        /// <summary>
        /// Product of the two counts: 3×5 gives 15; a default struct gives 0.
        /// </summary>
        public int Total { get { return Columns * Rows; } }
    }

    public class TileItem : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Resets to the same empty state the parameterless constructor sets.
        /// </summary>
        public void Clear()
        {
            PictureUID = "";
            Text = "";
            Link = new ZalvaRo.NGLink();
        }

        private string pictureUID;
        private string text;
        private ZalvaRo.NGLink link;

        public TileItem()
        {
            pictureUID = "";
            text = "";
            link = new ZalvaRo.NGLink();
        }
        /// <summary>
        /// Reads the child elements ToNode writes; each missing one is read as an empty string.
        /// </summary>
        public TileItem(System.Xml.Linq.XElement node) : this()
        {
            pictureUID = ZalvaRo.XElementExtension.SafeValue(node.Element("pictureuid"), "");
            text = ZalvaRo.XElementExtension.SafeValue(node.Element("text"), "");
            link = new ZalvaRo.NGLink(ZalvaRo.XElementExtension.SafeValue(node.Element("link"), ""));
            link.Properties.Title = ZalvaRo.XElementExtension.SafeValue(node.Element("title"), "");
        }

        /// <summary>
        /// Link is cloned so the copy does not share the link object; assignments go through the
        /// setters, raising the clone's change events.
        /// </summary>
        public void CloneTo(TileItem clone)
        {
            clone.Text = Text;
            clone.PictureUID = PictureUID;
            clone.Link = Link.Clone();
        }
        /// <summary>
        /// Empty fields are omitted; a title is written only alongside a defined link, and only
        /// when non-empty.
        /// </summary>
        public System.Xml.Linq.XElement ToNode()
        {
            System.Xml.Linq.XElement item = new System.Xml.Linq.XElement("item");
            if (pictureUID != "")
            {
                item.Add(new System.Xml.Linq.XElement("pictureuid", pictureUID));
            }

            if (text != "")
            {
                item.Add(new System.Xml.Linq.XElement("text", text));
            }

            if (link.LinkType != ZalvaRo.NGLink.LinkTypes.Undefined)
            {
                item.Add(new System.Xml.Linq.XElement("link", link.ToString()));
                if (link.Properties.Title != "")
                {
                    item.Add(new System.Xml.Linq.XElement("title", link.Properties.Title));
                }
            }

            return item;
        }

        /// <summary>
        /// Each setter raises PropertyChanged only when the value actually changes.
        /// </summary>
        public string PictureUID { get { return pictureUID; } set { if (pictureUID != value) { pictureUID = value; OnPropertyChanged("PictureUID"); } } }
        public string Text { get { return text; } set { if (text != value) { text = value; OnPropertyChanged("Text"); } } }
        /// <summary>
        /// Compared by reference, so assigning a different but equal link still raises Link.
        /// </summary>
        public ZalvaRo.NGLink Link { get { return link; } set { if ((object)link != (object)value) { link = value; OnPropertyChanged("Link"); } } }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
