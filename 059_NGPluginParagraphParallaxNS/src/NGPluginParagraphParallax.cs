/*
 * Parallax paragraph model: mapped properties in the "paragraphparallax" domain hold a picture
 * UID, an offset, an inverse flag, a link with a localized title and a frame colour stored as web
 * colour text. It clones itself and supplies a preview element. It exposes its picture as drag
 * data and accepts a dragged picture to replace its picture UID.
 */
using System;
using System.Windows.Media;
using System.Windows;
using ZalvaRo;

namespace NGPluginParagraphParallaxNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphParallax : NGPluginParagraph
    {
        public const string DomainParagraphParallax = "paragraphparallax";

        /// <summary>
        /// Defaults for a new paragraph: no picture or link, offset 50, not inverted, light gray
        /// frame.
        /// </summary>
        public NGPluginParagraphParallax() : base()
        {
            PluginName = "NGPluginParagraphParallax";
            PictureUID = "";
            Offset = 50;
            Inverse = false;
            FrameColor = Colors.LightGray;
            Link = "";
            LinkTitle = "";
        }

        [NGObjectMappedProperty("pictureuid", NGProperty.PropertyTypes.TypeUID, Domain = NGPluginParagraphParallax.DomainParagraphParallax)]
        public string PictureUID
        {
            get;
            set;
        }

        [NGObjectMappedProperty("offset", NGProperty.PropertyTypes.TypeInt, Domain = NGPluginParagraphParallax.DomainParagraphParallax)]
        public int Offset
        {
            get;
            set;
        }

        [NGObjectMappedProperty("inverse", NGProperty.PropertyTypes.TypeBool, Domain = NGPluginParagraphParallax.DomainParagraphParallax)]
        public bool Inverse
        {
            get;
            set;
        }

        [NGObjectMappedProperty("link", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphParallax.DomainParagraphParallax)]
        public string Link
        {
            get;
            set;
        }

        [NGObjectMappedProperty("linktitle", NGProperty.PropertyTypes.TypeText, Domain = NGPluginParagraphParallax.DomainParagraphParallax, Localized = true)]
        public string LinkTitle
        {
            get;
            set;
        }

        /// <summary>
        /// Not mapped itself; it is persisted through FrameColorVerbose.
        /// </summary>
        public Color FrameColor
        {
            get;
            set;
        }

        [NGObjectMappedProperty("framecolor", NGProperty.PropertyTypes.TypeString, Domain = NGPluginParagraphParallax.DomainParagraphParallax)]
        public string FrameColorVerbose
        {
            // The colour is stored as web colour text, and converting back passes
            // Colors.Transparent as the fallback value.
            get { return NGColor.ConvertRGBToWebColor(FrameColor, ""); }
            set { FrameColor = NGColor.ConvertWebColorToRGB(value, Colors.Transparent); }
        }

        #region NGPluginPluginParagraph overrides
        public override ZalvaRo.NGObjectMapped Clone() 
        {
            NGPluginParagraphParallax newPlugin = new NGPluginParagraphParallax();
            // A fresh instance with constructor defaults is created and handed to CloneTo to
            // receive this paragraph's state.
            this.CloneTo(newPlugin);
            return newPlugin; 
        }

        public override System.Windows.FrameworkElement CreatePreview() 
        {
            return new Preview();
        }

        public override System.Windows.IDataObject GetRelatedData() 
        {
            // The same picture UID is offered in two formats: as a one-item, manually sourced
            // bouquet under "NGPictureBouquet" and as a plain string under "NGPicture". The
            // "NGPicture" format is the one HandleDragOver and ApplyDraggedData also check.
            System.Windows.DataObject relatedData = new System.Windows.DataObject();
            ZalvaRo.NGBouquet bouquet = new ZalvaRo.NGBouquet();
            bouquet.Items.Add(new ZalvaRo.NGBouquetItem(PictureUID, "", "NGPicture"));
            bouquet.ItemSource = NGBouquet.ItemSources.Manual;
            relatedData.SetData("NGPictureBouquet", bouquet);
            relatedData.SetData("NGPicture", PictureUID);
            return relatedData;

        }

        /// <summary>
        /// Both sources are checked in order, so when a drag carries a single moved picture and
        /// also an "NGPicture" string, the string wins. If neither matches, PictureUID is left
        /// unchanged.
        /// </summary>
        public override void ApplyDraggedData(System.Windows.IDataObject draggedObject) 
        {
            // handling for dragged NGPictures
            ZalvaRo.UI.DragDataMovableMulti mv = draggedObject.GetData(typeof(ZalvaRo.UI.DragDataMovableMulti)) as ZalvaRo.UI.DragDataMovableMulti;
            if ((mv != null) && (mv.MovedObjects.Count == 1) && (mv.MovedObjects[0].ObjectClass == NGObjectMapped.GetObjectClass(typeof(ZalvaRo.NGPicture))))
            {
                PictureUID = mv.MovedObjects[0].ObjectUID;
            }
            string newPictureUID = draggedObject.GetData("NGPicture") as string;
            if (newPictureUID != null)
                PictureUID = newPictureUID;
        }
        #endregion
    }
}
