/*
 * Represents a map pin on the stage: an item with a fixed, unscaled size whose logical position is
 * the pin's tip rather than its top-left corner. The overridden transforms shift between the tip
 * and the image corner by the tip offsets, while width and height pass through unchanged.
 * SaveToXml and LoadFromXML round-trip the offsets, the style filename, the color and the hide
 * flag. Changing the style filename also raises a change for Path, because Path is built from it.
 */
using ZalvaRo;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Xml.Linq;

namespace NGPluginParagraphImageMapNS
{
    class StageItemPin : StageItem
    {
        /// <summary>
        /// Distance from the image's left edge to the pin tip, in stage units; the left transforms
        /// subtract and add it.
        /// </summary>
        private double tipOffsetX;
        private double tipOffsetY;
        private string filename = "";
        /// <summary>
        /// Default pin color; LoadFromXML falls back to the same value when a stored color cannot
        /// be converted.
        /// </summary>
        private Color color = Color.FromRgb(85, 85, 85);
        
        public StageItemPin(Stage parentStage)
            : base(parentStage, ScaleModes.Fixed)
        {
            HidePin = false;
            filename = "";
        }

        /// <summary>
        /// Clamps the image rectangle into the stage. The right and bottom checks run after the
        /// zero checks, so they win when both apply.
        /// </summary>
        public override void ValidatePosition()
        {
            if (StageLeft < 0) StageLeft = 0;
            if (StageTop < 0) StageTop = 0;
            if (StageLeft + Width > ParentStage.StageWidth) StageLeft = ParentStage.StageWidth - Width;
            if (StageTop + Height > ParentStage.StageHeight) StageTop = ParentStage.StageHeight - Height;
        }

        public string Filename
        {
            get
            {
                return filename;
            }

            set
            {
                // Raises no change event when the value is unchanged. Otherwise it raises one for
                // Path as well, since Path is derived from the filename.
                if (filename != value)
                {
                    filename = value;
                    OnPropertyChanged("Filename");
                    OnPropertyChanged("Path");
                }
            }
        }

        public Color Color
        {
            get
            {
                return color;
            }

            set
            {
                {
                    if (color != value)
                    {
                        color = value;
                        OnPropertyChanged("Color");
                    }
                }
            }
        }

        public string Path
        {
            get
            {
                return ZalvaRo.NG.CombinePathsUnix("/classes/plugins/ngpluginparagraph/ngpluginparagraphimagemap/styles/", Filename);
            }
        }

        /// <summary>
        /// Changing the offset moves the image relative to the tip, so InvalidateSize is called,
        /// but only when the value actually differs.
        /// </summary>
        public double TipOffsetX
        {
            set
            {
                if (tipOffsetX != value)
                {
                    tipOffsetX = value;
                    InvalidateSize();
                }
            }

            get
            {
                return tipOffsetX;
            }
        }

        public double TipOffsetY
        {
            set
            {
                if (tipOffsetY != value)
                {
                    tipOffsetY = value;
                    InvalidateSize();
                }
            }

            get
            {
                return tipOffsetY;
            }
        }

        public bool HidePin { get; set; }

        /// <summary>
        /// Turns the tip position into the image's left edge. For example, with TipOffsetX 10, a
        /// base result of 100 gives a StageLeft of 90; the inverse method adds the 10 back before
        /// calling the base.
        /// </summary>
        protected override double TransformLeftToStageLeft(double left)
        {
            return base.TransformLeftToStageLeft(left) - TipOffsetX;
        }

        protected override double TransformStageLeftToLeft(double stageLeft)
        {
            return base.TransformStageLeftToLeft(stageLeft + TipOffsetX);
        }

        protected override double TransformTopToStageTop(double top)
        {
            return base.TransformTopToStageTop(top) - TipOffsetY;
        }

        protected override double TransformStageTopToTop(double stageTop)
        {
            return base.TransformStageTopToTop(stageTop + TipOffsetY);
        }

        /// <summary>
        /// The pin keeps its pixel size whatever the stage scale, matching the Fixed scale mode
        /// passed to the base constructor.
        /// </summary>
        protected override double TransformWidthToStageWidth(double width)
        {
            return width;
        }

        protected override double TransformStageWidthToWidth(double stageWidth)
        {
            return stageWidth;
        }

        protected override double TransformHeightToStageHeight(double height)
        {
            return height;
        }

        protected override double TransformStageHeightToHeight(double stageHeight)
        {
            return stageHeight;
        }

        internal override void SaveToXml(XElement itemNode)
        {
            base.SaveToXml(itemNode);
            itemNode.Add(new XAttribute("type", "pin"));
            itemNode.Add(new XElement("offsetx", TipOffsetX));
            itemNode.Add(new XElement("offsety", TipOffsetY));
            itemNode.Add(new XElement("filename", Filename));
            itemNode.Add(new XElement("color", ZalvaRo.NGColor.ConvertRGBToWebColor(Color)));
            // The hidepin element is written only when the flag is set. On load, a missing element
            // leaves HidePin at the constructor's false.
            if (HidePin)
            {
                itemNode.Add(new XElement("hidepin", NG.BoolToString(HidePin)));
            }
        }

        internal override void LoadFromXML(XElement itemNode)
        {
            base.LoadFromXML(itemNode);
            // The offsetx, offsety and filename elements are required: First throws when no
            // matching descendant exists. Offsets are read back through an integer conversion.
            TipOffsetX = NG.StringToInt(itemNode.Descendants("offsetx").First().Value);
            TipOffsetY = NG.StringToInt(itemNode.Descendants("offsety").First().Value);
            Filename = itemNode.Descendants("filename").First().Value;
            if (itemNode.Element("hidepin") != null)
            {
                HidePin = NG.StringToBool(itemNode.Element("hidepin").Value);
            }
            if (itemNode.Element("color") != null)
            {
                Color = ZalvaRo.NGColor.ConvertWebColorToRGB(itemNode.Element("color").Value, Color.FromRgb(85, 85, 85));
            }
        }
    }
}
