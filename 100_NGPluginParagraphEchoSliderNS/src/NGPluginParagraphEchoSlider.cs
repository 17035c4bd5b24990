/*
 * Defines an echo slider paragraph plugin in two parts: a factory that describes it to the editor
 * and decides which drags it accepts, and a paragraph class whose settings persist through
 * NGObjectMapped attributes in the paragraphechoslider domain. Enum and colour settings live as
 * plain members and are saved through string "Verbose" wrapper properties, which convert on get
 * and parse with a fallback on set. Picture items travel as an NGBouquet. The factory accepts
 * drags of two to six pictures or an "NGPictureBouquet" object, ApplyDraggedData copies such a
 * drop into the four item fields, and GetRelatedData emits that same format.
 */
using System;
using System.Windows;
using System.Windows.Media;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphEchoSliderNS
{
    /// <summary>
    /// Supplies the editor with the plugin's captions, images and help file, and creates
    /// EditorControlDefault instances, passing itself so they share ShowDragSource.
    /// </summary>
    public class NGPluginParagraphFactoryEchoSlider : ZalvaRo.NGPluginFactoryParagraph<NGPluginParagraphEchoSlider>
    {
        //
        // show the drag source in the editor control
        //
        internal bool ShowDragSource = true;

        //
        // instantiate pluginResources
        //
        private PluginResources pluginResources = new PluginResources();

        //
        // mandatory Caption for this paragraph, displayed in the paragraph-browser and in the list in the properties-pane
        //
        public override string Caption
        {
            get
            {
                // The resource values under factoryCaption, factorySummary and
                // factoryCategoryCaption are cast to string, so they must be strings in
                // PluginResources or the cast throws.
                return (string)pluginResources["factoryCaption"];
            }
        }

        //
        // mandatory overview of what this plugin is all about
        //
        public override string Summary
        {
            get
            {
                return (string)pluginResources["factorySummary"];
            }
        }

        //
        // mandatory name of the plugin
        //
        public override string Name
        {
            get
            {
                // Same string the paragraph constructor assigns to PluginName.
                return "NGPluginParagraphEchoSlider";
            }
        }

        //
        // mandatory name of the category for this paragraph, displayed in the paragraph-browser
        //
        public override string CategoryCaption
        {
            get
            {
                return (string)pluginResources["factoryCategoryCaption"];
            }
        }

        //
        // mandatory preview-image displayed in the paragraph-browser in the editor
        //
        protected override string ImageRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphEchoSlider;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        //
        // mandatory preview-image shown in the tool-tip in the paragraph-browser in the editor
        //
        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphEchoSlider;component/Images/PluginPreview/BigPreview.png";
            }
        }

        public override string Author
        {
            get
            {
                return "Example Software Ltd";
            }
        }

        public NGPluginParagraphFactoryEchoSlider()
        {
        }

        //
        // mandatory editor stuff
        //
        public override ZalvaRo.NGPluginParagraphEditorControl CreateEditorControl()
        {
            // Session comes from the factory's base class; each call builds a new control that
            // holds a reference to this factory.
            return new EditorControlDefault(Session, this);
        }

        //
        // everything about help
        //
        public static string HelpFileHelper
        {
            get
            {
                // Looks for a .chm beside the plugin assembly, named after the assembly: an
                // assembly named NGPluginParagraphEchoSlider loaded from folder D gives
                // D\NGPluginParagraphEchoSlider.chm. Whether the file exists is not checked here.
                return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".chm");
            }
        }

        public override string HelpFile
        {
            get
            {
                return HelpFileHelper;
            }
        }

        public override string InitialVersion
        {
            get
            {
                return "8.0";
            }
        }

        //
        //  DragNDrop support
        //
        public override int HandleDragOver(System.Windows.IDataObject draggedObject)
        {
            // A null drag object falls straight through to -1.
            if (draggedObject != null)
            {
                DragDataMovableMulti dragDataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;
                // Items are matched by comparing mapped class-name strings, so only objects whose
                // ObjectClass equals NGPicture's mapped class are counted.
                string pictureClass = NGObjectMapped.GetObjectClass(typeof(NGPicture));

                if (dragDataMovableMulti != null)
                {
                    int numberOfPictures = 0;

                    // Objects of other classes are skipped, not rejected: three pictures plus one
                    // object of another class still count as 3, and the drag returns 100.
                    foreach (NGObjectNamed item in dragDataMovableMulti.MovedObjects)
                    {
                        if (item.ObjectClass == pictureClass)
                        {
                            numberOfPictures++;
                        }
                    }

                    // The range is inclusive: 2 to 6 pictures return 100, while 0, 1 or 7 return
                    // -1.
                    if ((numberOfPictures >= 2) && (numberOfPictures <= 6))
                    {
                        return 100;
                    }

                    // Once multi-object data is present, the NGPictureBouquet format is never
                    // consulted, even if it is also on the drag object.
                    return -1;
                }
                else if (draggedObject.GetDataPresent("NGPictureBouquet"))
                {
                    return 100;
                }
            }

            return -1;
        }
    }

    //
    // mark up NGPluginParagraphEchoSlider as ObjectMapped and derive it from NGPluginParagraph
    //
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphEchoSlider : NGPluginParagraph
    {
        // domain used for storing settings in NGObjectMapped database
        public const string DomainParagraphEchoSlider = "paragraphechoslider";

        //
        // initialize defaults for properties if the plugin-instance was newly instantiated
        //
        public NGPluginParagraphEchoSlider() : base()
        {
            PluginName = "NGPluginParagraphEchoSlider";

            // The crop-ratio fallbacks in the setters differ from these defaults for desktop
            // (Ratio16by9 there), so a missing or unreadable stored value does not yield a new
            // paragraph's ratio.
            CropRatioDesktop = NGPicture.CropSetting.CropRatios.Ratio2by1;
            CropRatioMobile = NGPicture.CropSetting.CropRatios.Ratio3by1;

            Panorama = true;
            NavStyle = "default";
            BulletStyle = "default";
            UseLightbox = false;
            AutoChange = 0;

            EchoEffect = EchoEffects.Dark;

            CaptionBold = true;
            CaptionItalic = false;
            CaptionUppercase = true;
            CaptionLetterSpacing = 10;
            CaptionSize = 26;
            // White; CaptionColorVerbose passes the same white as its conversion default.
            CaptionColor = Color.FromRgb(255, 255, 255);

            ItemsSource = NGBouquet.ItemSources.ChildPictures;
            SortMode = NGBouquet.SortModes.Natural;
            ItemsParentUID = "";
            Items = "";
        }

        public enum EchoEffects
        {
            None,
            Dark,
            Light
        }

        /// <summary>
        /// Not mapped itself; it is saved and loaded only through EchoEffectVerbose.
        /// </summary>
        public EchoEffects EchoEffect { get; set; }

        [NGObjectMappedPropertyAttribute("echoeffect", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphEchoSlider)]
        public string EchoEffectVerbose
        {
            get
            {
                return NG.EnumToString(EchoEffect);
            }
            set
            {
                // NG.StringToEnum receives None as its second argument, so text it cannot read
                // yields None, whereas a new paragraph starts as Dark.
                EchoEffect = NG.StringToEnum(value, EchoEffects.None);
            }
        }
        [NGObjectMappedPropertyAttribute("captionbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphEchoSlider)]
        public bool CaptionBold { get; set; }

        [NGObjectMappedPropertyAttribute("captionitalic", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphEchoSlider)]
        public bool CaptionItalic { get; set; }

        [NGObjectMappedPropertyAttribute("captionuppercase", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphEchoSlider)]
        public bool CaptionUppercase { get; set; }

        [NGObjectMappedPropertyAttribute("captionletterspacing", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphEchoSlider)]
        public int CaptionLetterSpacing { get; set; }
        /// <summary>
        /// Not mapped directly; it persists as a web colour string through CaptionColorVerbose.
        /// </summary>
        public Color CaptionColor { get; set; }

        [NGObjectMappedPropertyAttribute("captioncolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphEchoSlider)]
        public string CaptionColorVerbose
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(CaptionColor);
            }
            set
            {
                // White is passed as the conversion default, matching the constructor's value.
                CaptionColor = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(255, 255, 255));
            }
        }

        [NGObjectMappedPropertyAttribute("captionsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphEchoSlider)]
        public int CaptionSize { get; set; }

        [NGObjectMappedPropertyAttribute("autochange", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphEchoSlider)]
        /// <summary>
        /// Time between a  change of images 0 = auto change deactivated
        /// </summary>
        public int AutoChange { get; set; }

        [NGObjectMappedPropertyAttribute("uselightbox", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphEchoSlider)]
        /// <summary>
        /// Using the full size pictures for lightbox
        /// </summary>
        public bool UseLightbox { get; set; }

        [NGObjectMappedPropertyAttribute("cropratiodesktop", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphEchoSlider)]
        /// <summary>
        /// crop ratio for desktop pictures
        /// </summary>
        public string CropRatioDesktopVerbose
        {
            get
            {
                return NG.EnumToString(CropRatioDesktop);
            }
            set
            {
                CropRatioDesktop = NG.StringToEnum(value, NGPicture.CropSetting.CropRatios.Ratio16by9);
            }
        }
        /// <summary>
        /// Specifies the desktop ratio for entire image cropped from its center
        /// </summary>
        public NGPicture.CropSetting.CropRatios CropRatioDesktop;

        [NGObjectMappedPropertyAttribute("cropratiomobile", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphEchoSlider)]
        /// <summary>
        /// crop ratio for mobile pictures
        /// </summary>
        public string CropRatioMobileVerbose
        {
            get
            {
                return NG.EnumToString(CropRatioMobile);
            }
            set
            {
                CropRatioMobile = NG.StringToEnum(value, NGPicture.CropSetting.CropRatios.Ratio3by1);
            }
        }

        /// <summary>
        /// Specifies the mobile ratio for entire image cropped from its center
        /// </summary>
        public NGPicture.CropSetting.CropRatios CropRatioMobile;

        [NGObjectMappedPropertyAttribute("itemssource", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphEchoSlider)]
        /// <summary>
        /// source of the slider items
        /// </summary>
        public string ItemsSourceVerbose
        {
            get
            {
                return NG.EnumToString(ItemsSource);
            }
            set
            {
                // An unparsable stored value gives ItemSources.Manual, not the constructor default
                // ChildPictures.
                ItemsSource = NG.StringToEnum(value, NGBouquet.ItemSources.Manual);
            }
        }
        /// <summary>
        /// ItemsSource, SortMode and both crop ratios are public fields rather than properties;
        /// only their Verbose wrappers carry mapping attributes.
        /// </summary>
        public NGBouquet.ItemSources ItemsSource;

        [NGObjectMappedPropertyAttribute("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphEchoSlider)]
        /// <summary>
        /// Use panorama pictures as slider
        /// </summary>
        public bool Panorama { get; set; }

        [NGObjectMappedPropertyAttribute("sortmode", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphEchoSlider)]
        public string SortModeVerbose
        {
            get
            {
                return NG.EnumToString(SortMode);
            }
            set
            {
                // The fallback here, Natural, matches the constructor default.
                SortMode = NG.StringToEnum(value, NGBouquet.SortModes.Natural);
            }
        }
        public NGBouquet.SortModes SortMode;

        [NGObjectMappedPropertyAttribute("itemsparentuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphEchoSlider)]
        public string ItemsParentUID { get; set; }

        /// <summary>
        /// Holds an NGBouquet's ItemsXML string, copied unchanged to and from bouquets in
        /// WriteToControls, ReadFromControls, ApplyDraggedData and GetRelatedData.
        /// </summary>
        [NGObjectMappedPropertyAttribute("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphEchoSlider)]
        public string Items { get; set; }

        [NGObjectMappedPropertyAttribute("navstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphEchoSlider)]
        /// <summary>
        /// Navigation View Data
        /// </summary>
        public string NavStyle { get; set; }

        [NGObjectMappedPropertyAttribute("bulletstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphEchoSlider)]
        /// <summary>
        /// Bullet View Data
        /// </summary>
        public string BulletStyle { get; set; }


        //
        // mandatory support for cloning
        //
        public override NGObjectMapped Clone()
        {
            // The clone starts with the constructor defaults before CloneTo runs, so any member
            // CloneTo does not copy keeps those defaults rather than this instance's values.
            NGPluginParagraphEchoSlider clone = new NGPluginParagraphEchoSlider();

            CloneTo(clone);

            return clone;
        }

        //
        // mandatory preview stuff
        //
        public override FrameworkElement CreatePreview()
        {
            // The preview is created without any reference to this paragraph or its settings.
            return new Preview();
        }

        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // draggedObject is dereferenced directly here, so callers must pass a non-null object.
            DragDataMovableMulti dragDataMovableMulti = draggedObject.GetData(typeof(DragDataMovableMulti)) as DragDataMovableMulti;

            if (dragDataMovableMulti != null)
            {
                // The four item fields come from a bouquet built over the moved objects; unlike
                // HandleDragOver, no two-to-six picture count is enforced here.
                NGBouquet bouquet = new NGBouquet(dragDataMovableMulti.MovedObjects);

                ItemsSource = bouquet.ItemSource;
                SortMode = bouquet.SortMode;
                ItemsParentUID = bouquet.ParentUID;
                Items = bouquet.ItemsXML;
            }
            // Checked even after a multi-object drag; if both formats are present, the bouquet's
            // values are applied second and win.
            NGBouquet pictureBouquet = (draggedObject.GetData("NGPictureBouquet") as NGBouquet);

            if (pictureBouquet != null)
            {
                Items = pictureBouquet.ItemsXML;
                ItemsSource = pictureBouquet.ItemSource;
                SortMode = pictureBouquet.SortMode;
                ItemsParentUID = pictureBouquet.ParentUID;
            }
        }

        public override IDataObject GetRelatedData()
        {
            DataObject result = new DataObject();
            NGBouquet bouquet = new NGBouquet();

            bouquet.ItemsXML = Items;
            bouquet.ItemSource = ItemsSource;
            bouquet.SortMode = SortMode;
            bouquet.ParentUID = ItemsParentUID;

            // Uses the "NGPictureBouquet" format name that HandleDragOver accepts and
            // ApplyDraggedData reads, so data produced here passes that check and is read back
            // into the four item fields.
            result.SetData("NGPictureBouquet", bouquet);

            return result;
        }
    }

}
