using System.Windows.Controls;
using System.Windows;
using System.Xml.Linq;

namespace NGPluginParagraphImageMapNS
{
    /// <summary>
    /// Rectangular image-map area. It is saved with type="area" so that loading can tell which item
    /// kind to create.
    /// </summary>
    internal class StageItemArea : StageItem
    {

        //--- Constructors -------------------------------------------------------

        public StageItemArea(Stage parentStage)
            : base(parentStage, ScaleModes.Scalable)
        {
        }

        //--- Methods -------------------------------------------------------

        internal override void SaveToXml(XElement itemNode)
        {
            base.SaveToXml(itemNode);
            itemNode.Add(new XAttribute("type", "area"));
        }

        /// <summary>
        /// Clamps the area inside the stage by moving it without resizing it. An area larger than
        /// the stage would still end up with a negative left or top.
        /// </summary>
        public override void ValidatePosition()
        {

            // do not allow left position smaller 0
            if (StageLeft < 0)
            {
                StageLeft = 0;
            }
            // do not allow top position smaller 0
            if (StageTop < 0)
            {
                StageTop = 0;
            }
            // do not allow right position greater than parent stage width
            if ((StageLeft + StageWidth) > ParentStage.StageWidth)
            {
                StageLeft = ParentStage.StageWidth - StageWidth;
            }
            // do not allow bottom position greater than parent stage height
            if ((StageTop + StageHeight) > ParentStage.StageHeight)
            {
                StageTop = ParentStage.StageHeight - StageHeight;
            }

        }

    }
}
