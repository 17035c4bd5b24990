/*
 * Defines the ultra-slider paragraph as a mapped object whose picture selection and display
 * options are persisted as properties in the "paragraphultraslider" domain. The two enum fields
 * are not mapped themselves; they are stored through the ItemsSourceVerbose and SortModeVerbose
 * string wrappers. GetRelatedData and ApplyDraggedData move the picture selection out of and into
 * the paragraph through an NGBouquet, so one paragraph can be dragged onto another or filled from
 * dragged pictures. EditorControlDefault reads and writes these same fields while the paragraph is
 * edited.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.ComponentModel;
using System.Windows;

namespace NGPluginParagraphUltraSliderNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphUltraSlider : NGPluginParagraph
    {
        /// <summary>
        /// Matches the Domain literal repeated in every mapping attribute below.
        /// </summary>
        public const string DomainParagraphUltraSlider = "paragraphultraslider";

        /// <summary>
        /// Persisted as text; an unknown stored string falls back to Manual.
        /// </summary>
        [NGObjectMappedProperty("itemssource", NGProperty.PropertyTypes.TypeString, Domain = "paragraphultraslider")]
        public string ItemsSourceVerbose
        {
            get
            {
                return NG.EnumToString(this.ItemsSource);
            }
            set
            {
                this.ItemsSource = NG.StringToEnum<NGBouquet.ItemSources>(value, NGBouquet.ItemSources.Manual);
            }
        }

        /// <summary>
        /// Persisted as text; an unknown stored string falls back to Shuffle, whereas a new
        /// paragraph starts with NameAsc.
        /// </summary>
        [NGObjectMappedProperty("sortmode", NGProperty.PropertyTypes.TypeString, Domain = "paragraphultraslider")]
        public string SortModeVerbose
        {
            get
            {
                return NG.EnumToString(this.SortMode);
            }
            set
            {
                this.SortMode = NG.StringToEnum<NGBouquet.SortModes>(value, NGBouquet.SortModes.Shuffle);
            }
        }

        /// <summary>
        /// Held as plain fields, so they are persisted only through the Verbose string properties
        /// above.
        /// </summary>
        public NGBouquet.ItemSources ItemsSource;
        public NGBouquet.SortModes SortMode;

        [NGObjectMappedProperty("itemsparentuid", NGProperty.PropertyTypes.TypeString, Domain = "paragraphultraslider")]
        public string ItemsParentUID { get; set; }

        /// <summary>
        /// Receives NGBouquet.ItemsXML, so it carries the picture list as XML text. It is empty for
        /// a new paragraph.
        /// </summary>
        [NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeText, Domain = "paragraphultraslider")]
        public string Items { get; set; }


        [NGObjectMappedProperty("darkmode", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphultraslider")]
        public bool Darkmode { get; set; }

        [NGObjectMappedProperty("showcaptions", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphultraslider")]
        public bool ShowCaptions { get; set; }

        [NGObjectMappedProperty("sticky", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphultraslider")]
        public bool Sticky { get; set; }

        [NGObjectMappedProperty("captionbold", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphultraslider")]
        public bool CaptionBold { get; set; }

        [NGObjectMappedProperty("captionitalic", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphultraslider")]
        public bool CaptionItalic { get; set; }

        [NGObjectMappedProperty("captionupper", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphultraslider")]
        public bool CaptionUpper { get; set; }

        [NGObjectMappedProperty("captionspaced", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphultraslider")]
        public bool CaptionSpaced { get; set; }

        /// <summary>
        /// Set from a slider value that WindowConfig truncates to int, and the same holds for Zoom.
        /// </summary>
        [NGObjectMappedProperty("delay", NGProperty.PropertyTypes.TypeInt, Domain = "paragraphultraslider")]
        public int Delay { get; set; }

        [NGObjectMappedProperty("zoom", NGProperty.PropertyTypes.TypeInt, Domain = "paragraphultraslider")]
        public int Zoom { get; set; }

        /// <summary>
        /// Set from WindowConfig's icon list, whose keys include "arrow", the default.
        /// </summary>
        [NGObjectMappedProperty("linkicon", NGProperty.PropertyTypes.TypeString, Domain = "paragraphultraslider")]
        public string LinkIcon { get; set; }


        /// <summary>
        /// Creates an instance of this exact type so the copy stays an ultra-slider paragraph, then
        /// passes it to CloneTo.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphUltraSlider paragraphUltraSlider = new NGPluginParagraphUltraSlider();
            this.CloneTo(paragraphUltraSlider);
            return paragraphUltraSlider;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        /// <summary>
        /// Packages the four picture fields in an NGBouquet under the "NGPictureBouquet" format,
        /// which the factory's HandleDragOver accepts and ApplyDraggedData reads. The display
        /// options are not included.
        /// </summary>
        public override IDataObject GetRelatedData()
        {
            DataObject dataObject = new DataObject();
            NGBouquet ngBouquet = new NGBouquet();
            ngBouquet.ItemsXML = this.Items;
            ngBouquet.ItemSource = this.ItemsSource;
            ngBouquet.SortMode = this.SortMode;
            ngBouquet.ParentUID = this.ItemsParentUID;
            dataObject.SetData("NGPictureBouquet", ngBouquet);
            return dataObject;
        }

        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // Moved objects are turned into a new bouquet, whose source, sort mode, parent and
            // items replace the paragraph's own.
            if (draggedObject.GetData(typeof(DragDataMovableMulti)) is DragDataMovableMulti data)
            {
                NGBouquet ngBouquet = new NGBouquet(data.MovedObjects);
                this.ItemsSource = ngBouquet.ItemSource;
                this.SortMode = ngBouquet.SortMode;
                this.ItemsParentUID = ngBouquet.ParentUID;
                this.Items = ngBouquet.ItemsXML;
            }
            // The two formats are checked independently. When both are present, the bouquet format
            // wins because it is applied second, and when neither is present nothing changes.
            if (!(draggedObject.GetData("NGPictureBouquet") is NGBouquet bouquet))
                return;
            this.Items = bouquet.ItemsXML;
            this.ItemsSource = bouquet.ItemSource;
            this.SortMode = bouquet.SortMode;
            this.ItemsParentUID = bouquet.ParentUID;
        }

        /// <summary>
        /// Defaults for a new paragraph: manual pictures, sorted by name, dark scheme, captions on,
        /// sticky, 5 delay, 110 zoom, arrow icon.
        /// </summary>
        public NGPluginParagraphUltraSlider()
        {
            // Same text as the factory's Name, which comes from nameof on this class.
            this.PluginName = "NGPluginParagraphUltraSlider";
            this.ItemsSource = NGBouquet.ItemSources.Manual;
            this.SortMode = NGBouquet.SortModes.NameAsc;
            this.ItemsParentUID = string.Empty;
            this.Items = string.Empty;
            this.Darkmode = true;
            this.ShowCaptions = true;
            this.CaptionBold = false;
            this.CaptionItalic = false;
            this.CaptionUpper = false;
            this.CaptionSpaced = false;
            this.Sticky = true;
            this.Delay = 5;
            this.Zoom = 110;
            this.LinkIcon = "arrow";
        }
    }
}
