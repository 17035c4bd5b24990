/*
 * Holds a sitemap paragraph's settings as mapped properties under the paragraphsitemap domain. The
 * constructor sets the defaults: a fixed parent UID, the default style, dynamic and animate on,
 * and a gray icon. The icon color is kept as a Color and stored as text through ColorValueIcon.
 * Dropping a topic on the paragraph makes it the map parent. Clone builds a new instance and fills
 * it through CloneTo.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphSitemapNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphSitemap : NGPluginParagraph
    {
        public const string DomainParagraphSitemap = "paragraphsitemap";

        [NGObjectMappedProperty("mapparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphSitemap)]
        public string MapParentUid { get; set; }

        [NGObjectMappedProperty("mapstyle", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphSitemap)]
        public string MapStyle { get; set; }

        [NGObjectMappedProperty("dynamic", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSitemap)]
        public bool Dynamic { get; set; }

        [NGObjectMappedProperty("animate", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSitemap)]
        public bool Animate { get; set; }

        /// <summary>
        /// This property has no mapping attribute, so it is saved and loaded only through
        /// ColorValueIcon.
        /// </summary>
        public Color ColorIcon { get; set; }

        [NGObjectMappedProperty("coloricon", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphSitemap)]
        public string ColorValueIcon
        {
            get { return NGColor.ConvertRGBToWebColor(ColorIcon); }
            set
            {
                // The gray passed here as the fallback is the same as the constructor's default
                // icon color.
                ColorIcon = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(85, 85, 85));
            }
        }

        public NGPluginParagraphSitemap()
            : base()
        {
            PluginName = "NGPluginParagraphSitemap";
            // This fixed UID is also the root that the editor sets on its folder selector.
            MapParentUid = "w0000000000000000000000000000013";
            MapStyle = "default";
            Dynamic = true;
            Animate = true;
            ColorIcon = Color.FromRgb(85, 85, 85);
        }

        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            if (draggedObject != null)
            {
                DragDataMovable dataMovable = draggedObject.GetData(typeof(DragDataMovable)) as DragDataMovable;
                if (dataMovable != null && dataMovable.MovedObject is NGTopic)
		        {
                    // Only an NGTopic replaces the parent. Any other drag leaves MapParentUid
                    // unchanged.
                    MapParentUid = dataMovable.MovedObject.ObjectUID;
                }
            }
        }

	    public override NGObjectMapped Clone()
	    {
		    // Starting from a new instance gives the copy the concrete sitemap type and its
		    // defaults; CloneTo then fills it from this paragraph.
		    var cloned = new NGPluginParagraphSitemap();
		    CloneTo(cloned);
		    return cloned;
	    }

        public override FrameworkElement CreatePreview()
        {
            // A new control is made on each call, and nothing from this paragraph is passed to it.
            return new Preview();
        }
    }
}
