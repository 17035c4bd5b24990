/*
 * Describes one page paragraph whose settings are stored as mapped properties, grouped under the
 * domains "paragraph", "border" and "seo". Values that are not plain text, such as alignments,
 * caption colour, panoramic background and border style, are stored through paired "Verbose"
 * string properties that convert to and from their typed forms. All border-related properties read
 * and write an NGSettingsBorder instance that the constructor creates. The attached Factory
 * supplies the caption and the default preview. LoadStatePlugin and ErrorPlugin record the
 * progress of the asynchronous plugin-data load that NGPluginParagraphController drives.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZalvaRo
{
    /// <summary>
    /// The class name in the attribute and ObjectClassPluginParagraph hold the same text and must
    /// stay equal.
    /// </summary>
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraph : NGObjectNamed
    {
        #region classes
        /// <summary>
        /// Not stored directly; ParagraphAlignVerbose persists it as text, with Center as the
        /// fallback.
        /// </summary>
        public enum ParagraphAligns
        {
            Left,
            Center,
            Right
        }

        /// <summary>
        /// Default has no stored text: ParagraphCaptionAlignVerbose writes it as an empty string,
        /// and reads an empty string back as Default.
        /// </summary>
        public enum CaptionAligns
        {
            Default,
            Left,
            Center,
            Right,
            Justify
        }

        #endregion

        public const string ObjectClassPluginParagraph = "NGPluginParagraph";

        #region members
        /// <summary>
        /// Domain tag shared by every paragraph-level mapped property below; border and SEO
        /// properties use the literal domains "border" and "seo" instead.
        /// </summary>
        public const string DomainParagraph = "paragraph";
        public const string RenderModeAlwaysBoxed = "allwaysboxed";
        public const string RenderModeMobileFullWidth = "mobilefullwidth";
        public const string RenderModeAlwaysFullWidth = "allwaysfullwidth";


        private string previewData;

        private DateTime visibleFrom;
        private DateTime visibleTo;
        /// <summary>
        /// Besides backing Hide, this flag suppresses TimedVisibility, so its setter also raises
        /// that notification.
        /// </summary>
        private bool hide;

        private bool isCurrent;
        private int level;
        private int marginBottom;
        private NGPanoramicBackground panoramicBackground;
        #endregion
        #region properties
        [NGObjectMappedProperty("pluginname", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraph)]
        public string PluginName { get; set; }
        [NGObjectMappedProperty("plugincategory", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraph)]
        public string PluginCategory { get; set; }
        [NGObjectMappedProperty("visiblefrom", NGProperty.PropertyTypes.TypeDateTime, Domain = DomainParagraph)]
        public DateTime VisibleFrom
        {
            get { return visibleFrom; }
            // Also notifies TimedVisibility, because that property is computed from this value and
            // has no setter of its own.
            set { if (visibleFrom != value) { visibleFrom = value; OnPropertyChanged("VisibleFrom"); OnPropertyChanged("TimedVisibility"); } }
        }
        [NGObjectMappedProperty("visibleto", NGProperty.PropertyTypes.TypeDateTime, Domain = DomainParagraph)]
        public DateTime VisibleTo
        {
            get { return visibleTo; }
            set { if (visibleTo != value) { visibleTo = value; OnPropertyChanged("VisibleTo"); OnPropertyChanged("TimedVisibility"); } }
        }
        public bool TimedVisibility
        {
            // DateTime.MinValue means the bound is unset; the constructor starts both bounds
            // there. For example, with VisibleFrom set and Hide false this is true, but setting
            // Hide to true makes it false even though the date is still set.
            get { return (visibleFrom != DateTime.MinValue || visibleTo != DateTime.MinValue) && !hide; }
        }
        [NGObjectMappedProperty("isanchor", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraph)]
        public bool IsAnchor
        {
            get { return isAnchor; }
            set { if (isAnchor != value) { isAnchor = value; OnPropertyChanged("IsAnchor"); } }
        }
        [NGObjectMappedProperty("anchortext", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraph, Localized = true)]
        public string AnchorText { get; set; }
        [NGObjectMappedProperty("hide", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraph)]
        public bool Hide
        {
            get { return hide; }
            set { if (hide != value) { hide = value; OnPropertyChanged("Hide"); OnPropertyChanged("TimedVisibility"); } }
        }
        [NGObjectMappedProperty("hidemobile", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraph)]
        public bool HideMobile { get; set; }
        [NGObjectMappedProperty("hidecaption", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraph)]
        public bool HideCaption { get; set; }
        [NGObjectMappedProperty("hidedesktop", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraph)]
        public bool HideDesktop { get; set; }
        [NGObjectMappedProperty("paragraphwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraph)]
        public int ParagraphWidth { get; set; }
        [NGObjectMappedProperty("paragraphmaxwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraph)]
        public int ParagraphMaxWidth { get; set; }
        /// <summary>
        /// Typed value used by code; the mapped property is ParagraphAlignVerbose below.
        /// </summary>
        public ParagraphAligns ParagraphAlign { get; set; }
        [NGObjectMappedProperty("paragraphalign", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraph)]
        public string ParagraphAlignVerbose
        {
            get { return NG.EnumToString(ParagraphAlign); }
            // Center is passed as the fallback value for text that does not parse, which matches
            // the constructor's default.
            set { ParagraphAlign = NG.StringToEnum<NGPluginParagraph.ParagraphAligns>(value, NGPluginParagraph.ParagraphAligns.Center); }
        }

        public CaptionAligns ParagraphCaptionAlign { get; set; }
        [NGObjectMappedProperty("paragraphcaptionalign", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraph)]
        public string ParagraphCaptionAlignVerbose
        {
            get
            {
                // Default is returned as "" rather than its enum name, so a stored empty value
                // stays distinguishable from an explicit alignment.
                if (ParagraphCaptionAlign != CaptionAligns.Default)
                    return NG.EnumToString(ParagraphCaptionAlign);
                else
                    return "";
            }
            set
            {
                // Only the exact empty string selects Default. Any other text, including null,
                // goes through StringToEnum with Left as the fallback.
                if (value == "")
                {
                    ParagraphCaptionAlign = CaptionAligns.Default;
                }
                else
                {
                    ParagraphCaptionAlign = NG.StringToEnum<NGPluginParagraph.CaptionAligns>(value, NGPluginParagraph.CaptionAligns.Left);
                }
            }
        }


        public Color ParagraphCaptionColor { get; set; }
        [NGObjectMappedProperty("paragraphcaptioncolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraph)]
        public string ParagraphCaptionColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ParagraphCaptionColor); }
            set
            {
                // Text that cannot be converted falls back to Transparent, which is also the
                // constructor's default colour.
                ParagraphCaptionColor = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
            }
        }




        /// <summary>
        /// Managed by the controller's Current setter, which sets this to true on at most one
        /// cached paragraph and false on all others.
        /// </summary>
        public bool IsCurrent { get { return isCurrent; } set { if (isCurrent != value) { isCurrent = value; OnPropertyChanged("IsCurrent"); } } }

        [NGObjectMappedProperty("previewdata", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraph)]
        public virtual string PreviewData { get { return previewData; } set { previewData = value; OnPropertyChanged("PreviewData"); } }
        [NGObjectMappedProperty("level", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraph)]
        public int Level { get { return level; } set { level = value; OnPropertyChanged("Level"); } }
        [NGObjectMappedProperty("marginbottom", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraph)]
        public int MarginBottom { get { return marginBottom; } set { marginBottom = value; OnPropertyChanged("MarginBottom"); } }

        /// <summary>
        /// Setter notifies observers, while PanoramicBackgroundVerbose below writes the field
        /// directly without raising PropertyChanged.
        /// </summary>
        public NGPanoramicBackground PanoramicBackground { get { return panoramicBackground; } set { panoramicBackground = value; OnPropertyChanged("PanoramicBackground"); } }
        [NGObjectMappedProperty("panoramicbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraph)]
        public string PanoramicBackgroundVerbose { get { return panoramicBackground.ToString(); } set { panoramicBackground = NGPanoramicBackground.CreateFromString(value); } }

        [NGObjectMappedProperty("borderstyle", NGProperty.PropertyTypes.TypeString, Domain = "border")]
        public string BorderStyleVerbose { get { return NG.EnumToString(settingsBorder.BorderStyle); } set { settingsBorder.BorderStyle = NG.StringToEnum(value, NGSettingsBorder.BorderStyles.None); } }
        [NGObjectMappedProperty("fxstyle", NGProperty.PropertyTypes.TypeString, Domain = "border")]
        public string FXStyle { get { return settingsBorder.FXStyle; } set { settingsBorder.FXStyle = value; } }
        [NGObjectMappedProperty("background", NGProperty.PropertyTypes.TypeString, Domain = "border")]
        public string BackgroundVerbose { get { return settingsBorder.BackgroundVerbose; } set { settingsBorder.BackgroundVerbose = value; } }
        [NGObjectMappedProperty("borderwidth", NGProperty.PropertyTypes.TypeString, Domain = "border")]
        public string BorderWidthVerbose { get { return settingsBorder.BorderWidthVerbose; } set { settingsBorder.BorderWidthVerbose = value; } }
        [NGObjectMappedProperty("bordercolor", NGProperty.PropertyTypes.TypeString, Domain = "border")]
        public string BorderColorVerbose { get { return settingsBorder.BorderColorVerbose; } set { settingsBorder.BorderColorVerbose = value; } }
        [NGObjectMappedProperty("margin", NGProperty.PropertyTypes.TypeString, Domain = "border")]
        public string MarginVerbose { get { return settingsBorder.MarginVerbose; } set { settingsBorder.MarginVerbose = value; } }
        [NGObjectMappedProperty("padding", NGProperty.PropertyTypes.TypeString, Domain = "border")]
        public string PaddingVerbose { get { return settingsBorder.PaddingVerbose; } set { settingsBorder.PaddingVerbose = value; } }
        [NGObjectMappedProperty("shadow", NGProperty.PropertyTypes.TypeString, Domain = "border")]
        public string Shadow { get { return settingsBorder.ShadowVerbose; } set { settingsBorder.ShadowVerbose = value; } }
        [NGObjectMappedProperty("roundedcorners", NGProperty.PropertyTypes.TypeString, Domain = "border")]
        public string RoundedCorners { get { return settingsBorder.RoundedCornersVerbose; } set { settingsBorder.RoundedCornersVerbose = value; } }



        [NGObjectMappedProperty("keywords", NGProperty.PropertyTypes.TypeFullText, Domain = "seo", Localized = true)]
        public string Keywords { get; set; }

        /// <summary>
        /// Assigned by the controller when a loaded paragraph is cast to its plugin subclass.
        /// CreatePreview, QueueSave and QueueLoadPlugin use it without a null check.
        /// </summary>
        public IPluginParagraphFactory Factory { get; set; }

        public NGSettingsBorder SettingsBorder { get { return settingsBorder; } }

        private bool isAnchor;
        /// <summary>
        /// Created once, in the constructor. CloneParagraphTo copies into the target's existing
        /// instance rather than replacing that instance.
        /// </summary>
        private NGSettingsBorder settingsBorder;


        #endregion

        #region virtual methods
        /// <summary>
        /// Default preview for paragraphs without their own: the factory caption shown in gray.
        /// Unlike PluginCaption, this requires Factory to be non-null.
        /// </summary>
        public virtual FrameworkElement CreatePreview()
        {
            return new TextBlock() { Foreground = Brushes.Gray, Text = Factory.Caption };
        }
        #endregion

        #region constructor
        /// <summary>
        /// Sets defaults through the property setters, so change notifications fire during
        /// construction. The resulting defaults are level 2, bottom margin 30, width 100, maximum
        /// width -1, centred, visible and not timed.
        /// </summary>
        public NGPluginParagraph()
        {
            PluginName = "";
            PluginCategory = "";
            PreviewData = "";
            Keywords = "";
            VisibleFrom = DateTime.MinValue;
            VisibleTo = DateTime.MinValue;
            ErrorPlugin = null;
            Level = 2;
            MarginBottom = 30;
            Hide = false;
            HideMobile = false;
            HideDesktop = false;
            HideCaption = false;
            IsAnchor = false;
            AnchorText = "";
            ParagraphAlign = ParagraphAligns.Center;
            ParagraphWidth = 100;
            ParagraphMaxWidth = -1;
            settingsBorder = new NGSettingsBorder();
            PanoramicBackground = NGPanoramicBackground.None;
            ParagraphCaptionColor = Colors.Transparent;
            ParagraphCaptionAlign = CaptionAligns.Default;
        }

        /// <summary>
        /// Safe to call before a factory is attached; it returns an empty string in that case.
        /// </summary>
        public string PluginCaption
        {
            get
            {
                if (Factory == null)
                    return "";
                else
                    return Factory.Caption;
            }
        }

        #endregion

        #region copy and clone



        /// <summary>
        /// After the base copy, this shares the Factory reference with the target. This lets a
        /// freshly created or loaded paragraph keep working with the same plugin.
        /// </summary>
        public override void CloneTo(NGObjectMapped targetObject)
        {
            base.CloneTo(targetObject);

            NGPluginParagraph targetPluginParagraph = targetObject as NGPluginParagraph;
            if (targetPluginParagraph != null)
            {
                targetPluginParagraph.Factory = this.Factory;
            }
        }

        /// <summary>
        /// Always creates a plain NGPluginParagraph, so a subclass that needs its own runtime type
        /// must override this method.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraph clonedObject = new NGPluginParagraph();
            CloneTo(clonedObject);
            return clonedObject;
        }

        /// <summary>
        /// Copies a fixed subset rather than every mapped property: caption, keywords, visibility
        /// window, parent and object UIDs, permissions, grants and border settings. Because the
        /// UIDs are copied too, the target takes on this paragraph's identity.
        /// </summary>
        public void CloneParagraphTo(NGPluginParagraph other)
        {
            other.Caption = this.Caption;
            other.Keywords = this.Keywords;
            other.VisibleFrom = this.VisibleFrom;
            other.VisibleTo = this.VisibleTo;
            other.ParentUID = this.ParentUID;
            other.ObjectUID = this.ObjectUID;
            ClonePermissionsTo(other.Permissions);
            CloneGrantsTo(other.Grants);
            this.settingsBorder.CloneTo(other.settingsBorder);
        }

        #endregion

        #region drag and drop
        /// <summary>
        /// Base behaviour offers no drag data; plugin subclasses override this and
        /// ApplyDraggedData.
        /// </summary>
        public virtual IDataObject GetRelatedData()
        {
            return null;
        }
        public virtual void ApplyDraggedData(IDataObject draggedObject)
        {

        }
        #endregion

        #region state managment
        /// <summary>
        /// Moved through Loading, then Normal or Error, by the controller's QueueLoadPlugin and its
        /// handlers. The controller reloads only from NotInitialized, unless a reload is forced.
        /// </summary>
        private NGObject.LoadStates loadStatePlugin;
        public NGObject.LoadStates LoadStatePlugin
        {
            get { return loadStatePlugin; }
            set { loadStatePlugin = value; OnPropertyChanged("LoadStatePlugin"); }
        }

        /// <summary>
        /// Set by the controller when a plugin load fails, and handed to later callers who find the
        /// paragraph in the Error state; the constructor clears it.
        /// </summary>
        public Exception ErrorPlugin { get; set; }
        #endregion




    }
}
