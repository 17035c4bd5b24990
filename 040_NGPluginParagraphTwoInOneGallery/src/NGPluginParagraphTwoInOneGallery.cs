/*
 * Holds one gallery paragraph's picture selection, colors and column count, and maps them to
 * stored properties in the paragraphtwoinonegallery domain. The enums and colors are kept as typed
 * fields. String wrapper properties expose them to storage and convert on every get and set.
 * GetRelatedData packs the four item fields into an NGBouquet under the NGPictureBouquet format.
 * ApplyDraggedData takes those fields back, either from that format or from a multi-object move.
 * This lets a paragraph's selection be dragged onto another paragraph.
 */
using ZalvaRo;
using System.Windows;
using System.Windows.Media;
using ZalvaRo.UI;
using System.IO;
using System.Reflection;

namespace NGPluginParagraphTwoInOneGalleryNS
{
    /// <summary>
    /// The class is mapped under the NGPluginParagraph class name, while each of its properties
    /// carries the domain defined below.
    /// </summary>
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphTwoInOneGallery : NGPluginParagraph
    {
        /// <summary>
        /// Every mapped property in this class uses this domain.
        /// </summary>
        public const string DomainParagraphTwoInOneGallery = "paragraphtwoinonegallery";

        /// <summary>
        /// These typed fields are not mapped directly; the Verbose properties below convert them to
        /// and from strings for storage.
        /// </summary>
        public NGBouquet.ItemSources ItemsSource;
        public NGBouquet.SortModes SortMode;
        public System.Windows.Media.Color ColorControls;
        public System.Windows.Media.Color ColorBorder;
        public System.Windows.Media.Color ColorBackground;

        /// <summary>
        /// Defaults are the zero value of both enums, empty item strings, a Gray controls color, a
        /// LightGray border, a White background and 6 columns.
        /// </summary>
        public NGPluginParagraphTwoInOneGallery()
        {
            PluginName = "NGPluginParagraphTwoInOneGallery";
            this.ItemsSource = default(NGBouquet.ItemSources);
            this.SortMode = default(NGBouquet.SortModes);
            this.ItemsParentUID = "";
            this.Items = "";
            this.ColorControls = Colors.Gray;
            this.ColorBorder = Colors.LightGray;
            this.ColorBackground = Colors.White;
            this.Columns = 6;
        }

        [NGObjectMappedPropertyAttribute("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTwoInOneGallery)]
        public string ItemsSourceVerbose
        {
            get
            {
                return NG.EnumToString(this.ItemsSource);
            }
            set
            {
                // Text that cannot be parsed falls back to the enum's zero value, which is the
                // same value the constructor uses.
                this.ItemsSource = NG.StringToEnum<NGBouquet.ItemSources>(value, default(NGBouquet.ItemSources));
            }
        }

        [NGObjectMappedPropertyAttribute("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTwoInOneGallery)]
        public string SortModeVerbose
        {
            get
            {
                return NG.EnumToString(this.SortMode);
            }
            set
            {
                this.SortMode = NG.StringToEnum<NGBouquet.SortModes>(value, default(NGBouquet.SortModes));
            }
        }

        [NGObjectMappedPropertyAttribute("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphTwoInOneGallery)]
        public string ItemsParentUID { get; set; }

        [NGObjectMappedPropertyAttribute("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphTwoInOneGallery)]
        public string Items { get; set; }

        [NGObjectMappedPropertyAttribute("columns", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTwoInOneGallery)]
        public int Columns { get; set; }

        [NGObjectMappedPropertyAttribute("colorcontrols", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTwoInOneGallery)]
        public string ColorControlsVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(this.ColorControls);
            }
            set
            {
                // Text that cannot be read falls back to Gray, which matches the constructor
                // default.
                this.ColorControls = NGColor.ConvertWebColorToRGB(value, Colors.Gray);
            }
        }

        [NGObjectMappedPropertyAttribute("colorborder", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTwoInOneGallery)]
        public string ColorBorderVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(this.ColorBorder);
            }
            set
            {
                // Text that cannot be read gives Transparent here, not the LightGray the
                // constructor sets, so a new paragraph and one loaded from a bad value end up with
                // different borders.
                this.ColorBorder = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
            }
        }

        [NGObjectMappedPropertyAttribute("colorbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTwoInOneGallery)]
        public string ColorBackgroundVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(this.ColorBackground);
            }
            set
            {
                // Text that cannot be read gives Transparent, whereas a new paragraph starts with
                // White.
                this.ColorBackground = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
            }
        }

        public override NGObjectMapped Clone()
        {
            // Creates this concrete type and lets CloneTo fill it, so the copy is a gallery
            // paragraph and not a base instance.
            NGPluginParagraphTwoInOneGallery newObject = new NGPluginParagraphTwoInOneGallery();
            this.CloneTo(newObject);
            return newObject;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        public override IDataObject GetRelatedData()
        {
            DataObject dataObject = new DataObject();
            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemsXML = this.Items;
            bouquet.ItemSource = this.ItemsSource;
            bouquet.SortMode = this.SortMode;
            bouquet.ParentUID = this.ItemsParentUID;

            // This format name is the one the factory's HandleDragOver accepts and that
            // ApplyDraggedData reads.
            dataObject.SetData("NGPictureBouquet", bouquet);
            return dataObject;
        }

        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // Both formats are checked in turn. If both are present, the copied bouquet's values
            // overwrite the ones taken from the moved objects.
            DragDataMovableMulti dataMovable = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
            if (dataMovable != null)
            {
                // Builds a bouquet from the moved objects and then takes its four item fields.
                NGBouquet bouquet = new NGBouquet(dataMovable.MovedObjects);
                this.ItemsSource = bouquet.ItemSource;
                this.SortMode = bouquet.SortMode;
                this.ItemsParentUID = bouquet.ParentUID;
                this.Items = bouquet.ItemsXML;
            }

            NGBouquet draggedCopiedBouquet = draggedObject.GetData("NGPictureBouquet") as NGBouquet;
            if (draggedCopiedBouquet != null)
            {
                this.Items = draggedCopiedBouquet.ItemsXML;
                this.ItemsSource = draggedCopiedBouquet.ItemSource;
                this.SortMode = draggedCopiedBouquet.SortMode;
                this.ItemsParentUID = draggedCopiedBouquet.ParentUID;
            }
        }

        /// <summary>
        /// Gives the same .chm path as the factory's HelpFile, and because it is static it can be
        /// used without an instance.
        /// </summary>
        public static string HelpFileHelper
        {
            get
            {
                string assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(assemblyPath, assemblyName + ".chm");
            }
        }
    }
}
