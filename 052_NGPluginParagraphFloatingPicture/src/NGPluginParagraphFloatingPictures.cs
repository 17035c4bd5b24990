/*
 * Holds the stored settings of a floating-pictures paragraph. Each attributed property is mapped
 * under the paragraphfloatingpictures domain, and the enum and color fields travel through string
 * wrapper properties that fall back to the constructor defaults when a stored string cannot be
 * read. The picture selection is kept as bouquet data (source, sort mode, parent UID and item XML)
 * and leaves or enters the paragraph through drag-and-drop. GetRelatedData packs it under the
 * NGPictureBouquet format, and ApplyDraggedData reads either that format or a list of moved
 * objects. The editor control copies these values to and from its dialogs.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Automation;
using ZalvaRo;
using System.Windows.Media.Effects;

namespace NGPluginParagraphFloatingPicturesNS
{
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphFloatingPictures : NGPluginParagraph
    {
        /// <summary>
        /// PropertyDomain
        /// </summary>
        public const string DomainParagraphFloatingPictures = "paragraphfloatingpictures";
        
        /// <summary>
        /// crop
        /// </summary>
        public NGPicture.CropSetting.CropRatios Crop;

        /// <summary>
        /// textcolor
        /// </summary>
        public System.Windows.Media.Color TextColor;

        /// <summary>
        /// itemssource
        /// </summary>
        public NGBouquet.ItemSources ItemsSource;

        /// <summary>
        /// sortmode
        /// </summary>
        public NGBouquet.SortModes SortMode;

        /// <summary>
        /// Constructor
        /// </summary>
        public NGPluginParagraphFloatingPictures()
        {           
            // Defaults for a new paragraph. Crop, TextColor, ItemsSource and SortMode start at the
            // same values their string setters fall back to, so an unreadable stored value reads
            // the same as a new paragraph.
            PluginName = "NGPluginParagraphFloatingPictures";
            ItemsSource = NGBouquet.ItemSources.Manual;
            SortMode = NGBouquet.SortModes.Natural;
            ItemsParentUID = "";
            Items = "";
            Crop = NGPicture.CropSetting.CropRatios.Ratio4by3;
            Panorama = false;
            TextColor = Colors.White;
            TextOverlay = "";
            TextBold = false;
            TextItalic = false;
            Delay = 5;
            // TextSize 3 makes the layout dialog show the caption stored under resource key size3.
            TextSize = 3;
            ZoomDepht = 50;
           }

        /// <summary>
        /// Enums and colors are stored as strings; an unreadable stored value falls back to
        /// Ratio4by3 instead of throwing.
        /// </summary>
        [NGObjectMappedPropertyAttribute("crop", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFloatingPictures)]
        public string CropVerbose
        {
            get
            {
                return NG.EnumToString(Crop);
            }
            set
            {
                Crop = NG.StringToEnum(value, NGPicture.CropSetting.CropRatios.Ratio4by3);
            }
        }

        [NGObjectMappedPropertyAttribute("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphFloatingPictures)]
        public bool Panorama
        {
            get;
            set;
        }

        /// <summary>
        /// Marked Localized in the mapping, unlike the other settings.
        /// </summary>
        [NGObjectMappedPropertyAttribute("textoverlay", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphFloatingPictures, Localized = true)]
        public string TextOverlay
        {
            get;
            set;
        }

        /// <summary>
        /// The dialog writes Delay, TextSize and ZoomDepht from sliders cast to int, so fractional
        /// slider values are cut toward zero.
        /// </summary>
        [NGObjectMappedPropertyAttribute("delay", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFloatingPictures)]
        public int Delay
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("textsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFloatingPictures)]
        public int TextSize
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("textbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphFloatingPictures)]
        public bool TextBold
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("textitalic", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphFloatingPictures)]
        public bool TextItalic
        {
            get;
            set;
        }

        /// <summary>
        /// The mapped name and the property keep this spelling; the editor copies it to and from
        /// LayoutSettings.ZoomDepth.
        /// </summary>
        [NGObjectMappedPropertyAttribute("zoomdepht", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphFloatingPictures)]
        public int ZoomDepht
        {
            get;
            set;
        }

        [NGObjectMappedPropertyAttribute("textcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFloatingPictures)]
        public string TextColorVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(TextColor);
            }
            set
            {
                // A string that ConvertWebColorToRGB cannot parse yields Colors.White, the
                // constructor default.
                TextColor = NGColor.ConvertWebColorToRGB(value, Colors.White);
            }
        }

        [NGObjectMappedPropertyAttribute("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFloatingPictures)]
        public string ItemsSourceVerbose
        {
            get
            {
                return NG.EnumToString(ItemsSource);
            }
            set
            {
                // Manual here and Natural below are the fallbacks, matching the constructor
                // defaults.
                ItemsSource = NG.StringToEnum(value, NGBouquet.ItemSources.Manual);
            }
        }

        [NGObjectMappedPropertyAttribute("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphFloatingPictures)]
        public string SortModeVerbose
        {
            get
            {
                return NG.EnumToString(SortMode);
            }
            set
            {
                SortMode = NG.StringToEnum(value, NGBouquet.SortModes.Natural);
            }
        }

        /// <summary>
        /// Together with ItemsSource, SortMode and Items, this forms the bouquet state that
        /// GetRelatedData, ApplyDraggedData and the editor copy as a unit.
        /// </summary>
        [NGObjectMappedPropertyAttribute("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphFloatingPictures)]
        public string ItemsParentUID
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the bouquet's ItemsXML text; the constructor starts it empty.
        /// </summary>
        [NGObjectMappedPropertyAttribute("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphFloatingPictures)]
        public string Items
        {
            get;
            set;
        }

        /// <summary>
        /// Create a deep clone
        /// </summary>
        public override NGObjectMapped Clone()
        {
            // Starts from a new instance with constructor defaults, then passes it to the base
            // CloneTo to fill in this object's values.
            NGPluginParagraphFloatingPictures result = new NGPluginParagraphFloatingPictures();
            CloneTo(result);
            return result;
        }

        /// <summary>
        /// Create an ZalvaRo.NGPluginParagraphControl
        /// </summary>
        public override FrameworkElement CreatePreview()
        {
            // Each call builds a new Preview element.
            return new Preview();
        }

        /// <summary>
        /// Create an related data
        /// </summary>
        public override IDataObject GetRelatedData()
        {
            // Packs the four bouquet values into an NGBouquet under the NGPictureBouquet format,
            // the same format that ApplyDraggedData and the factory's HandleDragOver check for.
            DataObject dataObject = new DataObject();
            NGBouquet pictureBouquet = new NGBouquet();
            pictureBouquet.ItemsXML = Items;
            pictureBouquet.ItemSource = ItemsSource;
            pictureBouquet.SortMode = SortMode;
            pictureBouquet.ParentUID = ItemsParentUID;
            dataObject.SetData("NGPictureBouquet", pictureBouquet);
            return dataObject;
        }

        /// <summary>
        /// Apply drag'n'dropdata to represent
        /// </summary>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            //case dragsource
            ZalvaRo.UI.DragDataMovableMulti moved = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
            //check if object is moved
            if (moved != null)
            {
                // Builds a bouquet from the dragged objects and copies its resulting source, sort
                // mode, parent UID and items.
                NGBouquet pictureBouquet = new NGBouquet(moved.MovedObjects);
                ItemsSource = pictureBouquet.ItemSource;
                SortMode = pictureBouquet.SortMode;
                ItemsParentUID = pictureBouquet.ParentUID;
                Items = pictureBouquet.ItemsXML;
            }

            //case Bouquet
            NGBouquet savedPictureBouquet = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
            //check if object is copied or moved
            if (savedPictureBouquet != null)
            {
                // This block runs after the moved-objects block, so when the data carries both
                // formats the NGPictureBouquet values win.
                Items = savedPictureBouquet.ItemsXML;
                ItemsSource = savedPictureBouquet.ItemSource;
                SortMode = savedPictureBouquet.SortMode;
                ItemsParentUID = savedPictureBouquet.ParentUID;
            }
        }
    }
}
