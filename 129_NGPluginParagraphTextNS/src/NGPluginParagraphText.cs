using ZalvaRo;
using System;
using System.Windows;
using System.Windows.Data;

namespace NGPluginParagraphTextNS
{
    /// <summary>
    /// Plugin for HTML text.
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphText : NGPluginParagraph
    {
        /// <summary>
        /// Sidebar display modes, options.
        /// </summary>
        public enum SidebarModes
        {
            /// <summary>
            /// No sidebar.
            /// </summary>
            None,

            /// <summary>
            /// Sidebar with picture.
            /// </summary>
            Picture,

            /// <summary>
            /// Sidebar with text.
            /// </summary>
            Text
        }

        /// <summary>
        /// Sidebar placements, options.
        /// </summary>
        public enum SidebarPlacements
        {
            /// <summary>
            /// Right sidebar.
            /// </summary>
            Right,

            /// <summary>
            /// Left sidebar
            /// </summary>
            Left
        }

        /// <summary>
        /// Sidebar widths, options.
        /// </summary>
        public enum SidebarWidths
        {
            /// <summary>
            /// Small width.
            /// </summary>
            Small,

            /// <summary>
            /// Medium width.
            /// </summary>
            Medium,

            /// <summary>
            /// Large width.
            /// </summary>
            Large,

            /// <summary>
            /// Very large (left aligned only) width. 
            /// </summary>
            VeryLarge
        }

        NGSettingsBorder settingsSidebarBorder;

        /// <summary>
        /// Initializes the plugin instance.
        /// </summary>
        public NGPluginParagraphText() : base()
        {
            // Must match the Name reported by the factory.
            PluginName = "NGPluginParagraphText";

            // Strings start empty rather than null so that the mapped properties always have a
            // value to store.
            Text = "";

            SidebarMode = SidebarModes.None;
            SidebarPictureUID = "";
            // The link object must exist before SidebarPictureSelectedLinkVerbose is set, because
            // its setter parses into this instance.
            SidebarPictureSelectedLink = new NGLink();
            SidebarPictureClickBehaviour = NGPicture.PictureClickBehaviours.Enlarge;
            SidebarPictureUseLocalCaption = false;
            SidebarPictureLocalCaption = "";
            SidebarPictureLocalSummary = "";
            SidebarText = "";
            SidebarPlacement = SidebarPlacements.Right;
            SidebarWidth = SidebarWidths.Medium;
            SidebarFlow = false;
            SidebarPictureNoText = false;
            SidebarPictureCrop = NGPicture.CropSetting.CropRatios.RatioUnknown;

            // The border settings are created before any mapped setter runs, since all the sidebar
            // border properties forward to this object.
            settingsSidebarBorder = new NGSettingsBorder();
            // A new paragraph starts with the sidebar border switched off.
            settingsSidebarBorder.BorderStyle = NGSettingsBorder.BorderStyles.None;
        }

        /// <summary>
        /// Serialization domain.
        /// </summary>
        public const string DomainParagraphText = "paragraphtext";

        /// <summary>
        /// Shows the text provided by the plugin.
        /// </summary>
        [NGObjectMappedProperty("text", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphText, Localized = true)]
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// The selected sidebar mode, at runtime.
        /// </summary>
        public SidebarModes SidebarMode
        {
            get;
            set;
        }

        /// <summary>
        /// Sidebar mode string.
        /// </summary>
        [NGObjectMappedProperty("sidebarmode", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphText, Localized = false)]
        public string SidebarModeVerbode
        {
            get
            {
                // The enum is persisted as text under the key "sidebarmode"; renaming an enum
                // member changes the stored value and older data then falls back to the default.
                return (ZalvaRo.NG.EnumToString(SidebarMode));
            }
            set
            {
                // Unknown or unreadable values fall back to None, which hides the sidebar rather
                // than failing to load.
                SidebarMode = ZalvaRo.NG.StringToEnum<SidebarModes>(value, SidebarModes.None);
            }
        }

        /// <summary>
        /// Selected picture cropping ratio.
        /// </summary>
        public NGPicture.CropSetting.CropRatios SidebarPictureCrop
        {
            get;
            set;
        }

        /// <summary>
        /// Selected picture cropping ratio.
        /// </summary>
        [NGObjectMappedProperty("sidebarpicturecrop", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphText, Localized = false)]
        public string SidebarPictureCropVerbose
        {
            get
            {
                return (NG.EnumToString(SidebarPictureCrop));
            }
            set
            {
                // Unreadable values fall back to RatioUnknown, the same value the constructor sets.
                SidebarPictureCrop = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value, NGPicture.CropSetting.CropRatios.RatioUnknown);
            }
        }

        /// <summary>
        /// Selected placement.
        /// </summary>
        public SidebarPlacements SidebarPlacement
        {
            get;
            set;
        }

        /// <summary>
        /// Selected placement.
        /// </summary>
        [NGObjectMappedProperty("sidebarplacement", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphText, Localized = false)]
        public string SidebarPlacementVerbose
        {
            get
            {
                return (NG.EnumToString(SidebarPlacement));
            }
            set
            {
                // Unreadable values fall back to Right, matching the constructor default.
                SidebarPlacement = NG.StringToEnum<SidebarPlacements>(value, SidebarPlacements.Right);
            }
        }

        /// <summary>
        /// Selected width.
        /// </summary>
        public SidebarWidths SidebarWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Selected width.
        /// </summary>
        [NGObjectMappedProperty("sidebarwidth", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphText, Localized = false)]
        public string SidebarWidthVerbose
        {
            get
            {
                return (NG.EnumToString(SidebarWidth));
            }
            set
            {
                // Unreadable values fall back to Medium, matching the constructor default.
                SidebarWidth = NG.StringToEnum<SidebarWidths>(value, SidebarWidths.Medium);
            }
        }

        /// <summary>
        /// Sidebar flow setting.
        /// </summary>
        [NGObjectMappedProperty("sidebarflow", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphText, Localized = false)]
        public bool SidebarFlow
        {
            get;
            set;
        }

        /// <summary>
        /// Sidebar text.
        /// </summary>
        [NGObjectMappedProperty("sidebartext", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphText, Localized = true)]
        public string SidebarText
        {
            get;
            set;
        }

        /// <summary>
        /// Picture to show in the sidebar.
        /// </summary>
        [NGObjectMappedProperty("sidebarpictureuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphText, Localized = false)]
        public string SidebarPictureUID
        {
            get;
            set;
        }

        /// <summary>
        /// Selected picture click behaviour.
        /// </summary>
        public NGPicture.PictureClickBehaviours SidebarPictureClickBehaviour
        {
            get;
            set;
        }

        /// <summary>
        /// Selected picture click behaviour.
        /// </summary>
        [NGObjectMappedProperty("sidebarpictureclick", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphText, Localized = false)]
        public string SidebarPictureClickBehaviourVerbose
        {
            get
            {
                return (NG.EnumToString(SidebarPictureClickBehaviour));
            }
            set
            {
                // Unreadable values fall back to Enlarge, matching the constructor default.
                SidebarPictureClickBehaviour = NG.StringToEnum<NGPicture.PictureClickBehaviours>(value, NGPicture.PictureClickBehaviours.Enlarge);
            }
        }

        /// <summary>
        /// Selected picture target.
        /// </summary>
        public NGLink SidebarPictureSelectedLink
        {
            get;
            set;
        }

        /// <summary>
        /// Selected picture target.
        /// </summary>
        [NGObjectMappedProperty("sidebarpicturelink", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphText, Localized = false)]
        public string SidebarPictureSelectedLinkVerbose
        {
            get
            {
                return (SidebarPictureSelectedLink.ToString());
            }
            set
            {
                // The existing link object is updated in place, so it must already exist when data
                // is loaded; the constructor creates it for that reason.
                SidebarPictureSelectedLink.Parse(value);
            }
        }

        /// <summary>
        /// Selects of a local caption should be used.
        /// </summary>
        [NGObjectMappedProperty("sidebarpictureuselocalcaption", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphText, Localized = false)]
        public bool SidebarPictureUseLocalCaption
        {
            get;
            set;
        }

        /// <summary>
        /// The picture caption to use, if local caption should be used.
        /// </summary>
        [NGObjectMappedProperty("sidebarpicturelocalcaption", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphText, Localized = true)]
        public string SidebarPictureLocalCaption
        {
            get;
            set;
        }

        /// <summary>
        /// The picture local summary/text to use.
        /// </summary>
        [NGObjectMappedProperty("sidebarpicturelocalsummary", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphText, Localized = true)]
        public string SidebarPictureLocalSummary
        {
            get;
            set;
        }

        /// <summary>
        /// Selects if the sidebar picture is shown without text.
        /// </summary>
        [NGObjectMappedProperty("sidebarpicturenotext", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphText, Localized = false)]
        public bool SidebarPictureNoText
        {
            get;
            set;
        }

        /// <summary>
        /// Sidebar border style.
        /// </summary>
        [NGObjectMappedProperty("sidebarborderstyle", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphText)]
        public string SidebarBorderStyleVerbose
        {
            get
            {
                return (ZalvaRo.NG.EnumToString(settingsSidebarBorder.BorderStyle));
            }
            set
            {
                // The fallback here is GlobalStandard, whereas a new instance starts with None, so an
                // unreadable stored style does not give the same result as a new paragraph.
                settingsSidebarBorder.BorderStyle = ZalvaRo.NG.StringToEnum<NGSettingsBorder.BorderStyles>(value, NGSettingsBorder.BorderStyles.GlobalStandard);
            }
        }

        /// <summary>
        /// Sidebar FX style.
        /// </summary>
        [NGObjectMappedProperty("sidebarfxstyle", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphText)]
        public string SidebarFXStyle
        {
            get
            {
                // This and the following border properties only forward to the shared border
                // settings object, which is persisted through these string properties and exposed
                // whole by SettingsSidebarBorder.
                return (settingsSidebarBorder.FXStyle);
            }
            set
            {
                settingsSidebarBorder.FXStyle = value;
            }
        }

        /// <summary>
        /// Border background setting.
        /// </summary>
        [NGObjectMappedProperty("sidebarbackground", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphText)]
        public string SidebarBackgroundVerbose
        {
            get
            {
                return (settingsSidebarBorder.BackgroundVerbose);
            }
            set
            {
                settingsSidebarBorder.BackgroundVerbose = value;
            }
        }

        /// <summary>
        /// Sidebar border width setting.
        /// </summary>
        [NGObjectMappedProperty("sidebarborderwidth", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphText)]
        public string SidebarBorderWidthVerbose
        {
            get
            {
                return (settingsSidebarBorder.BorderWidthVerbose);
            }
            set
            {
                settingsSidebarBorder.BorderWidthVerbose = value;
            }
        }

        /// <summary>
        /// Sidebar border color.
        /// </summary>
        [NGObjectMappedProperty("sidebarbordercolor", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphText)]
        public string SidebarBorderColorVerbose
        {
            get
            {
                return (settingsSidebarBorder.BorderColorVerbose);
            }
            set
            {
                settingsSidebarBorder.BorderColorVerbose = value;
            }
        }

        /// <summary>
        /// Sidebar border margin.
        /// </summary>
        [NGObjectMappedProperty("sidebarmargin", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphText)]
        public string SidebarMarginVerbose
        {
            get
            {
                return (settingsSidebarBorder.MarginVerbose);
            }
            set
            {
                settingsSidebarBorder.MarginVerbose = value;
            }
        }

        /// <summary>
        /// Sidebar border padding.
        /// </summary>
        [NGObjectMappedProperty("sidebarpadding", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphText)]
        public string SidebarPaddingVerbose
        {
            get
            {
                return (settingsSidebarBorder.PaddingVerbose);
            }
            set
            {
                settingsSidebarBorder.PaddingVerbose = value;
            }
        }

        /// <summary>
        /// Sidebar border shadow.
        /// </summary>
        [NGObjectMappedProperty("sidebarshadow", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphText)]
        public string SidebarShadow
        {
            get
            {
                return (settingsSidebarBorder.ShadowVerbose);
            }
            set
            {
                settingsSidebarBorder.ShadowVerbose = value;
            }
        }

        /// <summary>
        /// Sidebar border rounded corners.
        /// </summary>
        [NGObjectMappedProperty("sidebarroundedcorners", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphText)]
        public string SidebarRoundedCorners
        {
            get
            {
                return (settingsSidebarBorder.RoundedCornersVerbose);
            }
            set
            {
                settingsSidebarBorder.RoundedCornersVerbose = value;
            }
        }

        /// <summary>
        /// Border settings of the plugin.
        /// </summary>
        public NGSettingsBorder SettingsSidebarBorder
        {
            get
            {
                // The same settings object is returned each time, so changes made through it show
                // up in the mapped border properties.
                return settingsSidebarBorder;
            }
        }

        /// <summary>
        /// Generic cloning method.
        /// </summary>
        /// <returns>Returns a clone of the plugin instance.</returns>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphText ret = new NGPluginParagraphText();
            // Only a fresh default instance is created here; all mapped values are copied by the
            // base class, which works through the mapped string properties and therefore also
            // restores the enum and border settings.
            base.CloneTo(ret);
            return (ret);
        }

        /// <summary>
        /// Creates a GUI element to preview the plugin and its current configuration.
        /// </summary>
        /// <returns>Preview GUI element.</returns>
        public override FrameworkElement CreatePreview()
        {
            Preview ret = new Preview();

            // The preview is bound to this instance rather than given a snapshot, so it follows
            // later changes of PreviewData as far as change notification reaches it.
            Binding b = new Binding("PreviewData");
            b.Source = this;

            ret.SetBinding(Preview.PreviewDataProperty, b);

            return (ret);
      }

        /// <summary>
        /// Method to return related Data when dragging the plugin preview.
        /// </summary>
        /// <returns>A data object, which is usable within WPF drag'n'drop functionality.</returns>
        public override IDataObject GetRelatedData()
        {
            DataObject ret = new DataObject();

            // The format name must match the one tested in the factory's HandleDragOver.
            ret.SetData("NGHTMLText", Text);

            return (ret);
        }

        /// <summary>
        /// Handles the dragging action if data has been dragged onto the plugin.
        /// </summary>
        /// <param name="draggedObject">The dragged object.</param>
        public override void ApplyDraggedData(IDataObject draggedObject)
        {
            // No null check is made on the data object itself; a non-string payload is ignored
            // because of the as-cast.
            string htmlText = draggedObject.GetData("NGHTMLText") as string;

            // Only a present string replaces the text, so a drop without HTML text keeps the
            // current content.
            if (htmlText != null)
            {
                Text = htmlText;
            }
        }
    }
}
