/*
 * Describes a picture form item that stores a PictureUID string, kept in a pictureuid child
 * element beside the shared caption and mandatory elements and left out of the XML when empty.
 */
using ZalvaRo;
using System.Linq;
using System.Xml.Linq;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemPicture : NGFormItem
    {
        #region Constants

        public new const string TypeID = "Picture";

        #endregion Constants

        #region Node Names

        public const string NodePictureUID = "pictureuid";

        #endregion Node Names

        #region Member Variables

        string pictureuid = "";

        #endregion Member Variables

        #region Public Properties

        public string PictureUID
        {
            get { return pictureuid; }
            set
            {
                if (value != pictureuid) { pictureuid = value; OnPropertyChanged("PictureUID"); }
            }
        }

        #endregion Public Properties

        #region Constructor/Destructor

        public NGFormItemPicture()
        {
            itemType = NGFormItemPicture.TypeID;
        }

        #endregion Constructor/Destructor

        #region Public Methods

        /// <summary>
        /// Only the first pictureuid child is read, through the setter, so bindings see the change;
        /// without one the current value stays.
        /// </summary>
        public override void LoadFromXML(XElement node)
        {
            base.LoadFromXML(node);

            if (node.Elements(NodePictureUID).Count() > 0)
            {
                PictureUID = node.Elements(NodePictureUID).First().Value;
            }
        }

        public override void SaveToXML(XElement node)
        {
            base.SaveToXML(node);
            // An empty identifier writes no element, so a reload keeps the empty initial value.
            if (PictureUID != "")
            {
                node.Add(new XElement(NodePictureUID, PictureUID));
            }
        }
        #endregion Public Methods
    }
}
