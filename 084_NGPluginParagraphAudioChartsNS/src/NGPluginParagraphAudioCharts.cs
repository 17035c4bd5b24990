/*
 * A paragraph model that stores an audio list, a style uid and an icon color through mapped
 * properties. The item list is held as one XML string; StringToItems and ItemsToString convert it
 * to and from ListItemAudio objects for the editor control. The icon color is kept as a Color and
 * stored as a web color string through ColorValueIcon. Dropping downloads whose names end in
 * ".mp3" replaces the whole list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;
using System.Xml.Linq;

namespace NGPluginParagraphAudioChartsNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphAudioCharts : NGPluginParagraph
    {
        /// <summary>
        /// One domain shared by all three mapped properties of this paragraph.
        /// </summary>
        public const string DomainParagraphAudioCharts = "paragraphaudiocharts";

        public NGPluginParagraphAudioCharts()
            : base()
        {
            PluginName = "NGPluginParagraphAudioCharts";
            PluginStyle = "default";
            Items = "";
            // A dark gray default, the same value ColorValueIcon passes as its fallback color.
            ColorIcon = Color.FromRgb(85, 85, 85);
        }

        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphAudioCharts, Localized = true)]
        public string Items {
            get; set; }

        [NGObjectMappedProperty("pluginstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphAudioCharts)]
        public string PluginStyle {
            get; set; }

        /// <summary>
        /// Not mapped itself; it is stored and loaded only through ColorValueIcon.
        /// </summary>
        public Color ColorIcon
        {
            get; set;
        }

        [NGObjectMappedProperty("coloricon", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphAudioCharts)]
        public string ColorValueIcon
        {
            get 
            { 
                return NGColor.ConvertRGBToWebColor(ColorIcon); 
            }

            set 
            { 
                // (85,85,85) is passed as the fallback color to ConvertWebColorToRGB, matching the
                // constructor's default.
                ColorIcon = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(85,85,85));
            } 
        }

        
        /// <summary>
        /// Creates a fresh instance with the constructor defaults, and CloneTo then copies this
        /// paragraph's state into it.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphAudioCharts clone = new NGPluginParagraphAudioCharts();
            CloneTo(clone);
            return clone;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        /// <summary>
        /// Only DragDataMovableMulti data is handled, and only downloads named "*.mp3" with any
        /// letter case are kept. The old Items are always replaced: if nothing matches, Items
        /// becomes "&lt;items /&gt;", which StringToItems reads back as an empty list.
        /// </summary>
        public override void ApplyDraggedData(System.Windows.IDataObject draggedObject)
        {
            if (draggedObject.GetData(typeof(DragDataMovableMulti)) is DragDataMovableMulti dragDataMovableMulti)
            {
                var downloadClass = NGObjectMapped.GetObjectClass(typeof(NGDownload));

                List<ListItemAudio> listNewItems = new List<ListItemAudio>();
                foreach (var movedObject in dragDataMovableMulti.MovedObjects)
                {
                    if (movedObject.ObjectClass == downloadClass && movedObject.Name.EndsWith(".mp3", StringComparison.InvariantCultureIgnoreCase))
                        listNewItems.Add(new ListItemAudio(movedObject));
                }
                Items = ItemsToString(listNewItems);
            }
        }

        internal static IEnumerable<ListItemAudio> StringToItems(string value)
        {
            // Items enthält die Items als xml string. Erzeuge eine ListItemAudio Liste daraus.
            List<ListItemAudio> result = new List<ListItemAudio>();

            // The empty string gives an empty list without parsing; any other value must be
            // well-formed XML, or XElement.Parse throws.
            if (value != "")
            {
                XElement doc = XElement.Parse(value);

                // Only direct "item" children of the root are read; uid, caption and ogg are each
                // read with SafeValue and a default of "".
                foreach (XElement xmlListItemText in doc.Elements("item"))
                {
                    ListItemAudio listItemAudio = new ListItemAudio();
                    listItemAudio.ObjectUid = xmlListItemText.Element("uid").SafeValue("");
                    listItemAudio.Caption = xmlListItemText.Element("caption").SafeValue("");
                    listItemAudio.Ogg = xmlListItemText.Element("ogg").SafeValue("");
                    result.Add(listItemAudio);
                }
            }

            return result;
        }

        /// <summary>
        /// Writes uid for every item and adds caption and ogg only when they are not empty.
        /// Example: uid "a1" with an empty caption and ogg gives
        /// &lt;items&gt;&lt;item&gt;&lt;uid&gt;a1&lt;/uid&gt;&lt;/item&gt;&lt;/items&gt;, on one
        /// line because formatting is disabled.
        /// </summary>
        internal static string ItemsToString(IEnumerable<ListItemAudio> items)
        {
            // Erzeuge einen xml string aus den Items
            XElement xmlRoot = new XElement("items");

            foreach (ListItemAudio listItemAudio in items)
            {
                XElement xmlListItemAudio = new XElement("item", new XElement("uid", listItemAudio.ObjectUid));
                if (listItemAudio.Caption != "")
                    xmlListItemAudio.Add(new XElement("caption", listItemAudio.Caption));
                if (listItemAudio.Ogg != "")
                    xmlListItemAudio.Add(new XElement("ogg", listItemAudio.Ogg));

                xmlRoot.Add(xmlListItemAudio);
            }
            return xmlRoot.ToString(SaveOptions.DisableFormatting);
        }

    }

    /// <summary>
    /// Define drag and drop
    /// </summary>
    public class DragDataListItemAudioCharts
    {
        /// <summary>
        /// Holds the list box where the drag started, the items being dragged and the index, all
        /// set once in the constructor.
        /// </summary>
        public System.Windows.Controls.ListBox InvokingControl;
        public List<ListItemAudio> DraggedItems;

        public int DragIndex;

        public DragDataListItemAudioCharts(ListBox invokingControl, List<ListItemAudio> draggedItems, int dragIndex)
        {
            this.InvokingControl = invokingControl;
            this.DraggedItems = draggedItems;
            this.DragIndex = dragIndex;
        }
    }
}
