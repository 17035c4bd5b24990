/*
 * Holds the column count and root folder UID of a folders-and-pages footer element, on top of the
 * base footer element. Setters notify only on a real change. ParseXml and ToXml read and write
 * both values under the same child names, after the base class handles its own part.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
    public class NGCustomFooterElementFoldersAndPages : NGCustomFooterElement
    {

        #region Constants

        private const string IdColumns = "columns";
        private const string IdRootFolder = "rootfolder";

        #endregion

        #region Fields

        /// <summary>
        /// Two columns and an empty root folder by default; the empty string marks the standard
        /// root in the editor.
        /// </summary>
        private int columns = 2;
        private string rootfolder = "";

        #endregion

        #region Properties

        public int Columns
        {
            get { return columns; }
            set
            {
                if (columns != value)
                {
                    columns = value;
                    OnPropertyChanged("Columns");
                }
            }
        }
        public string RootFolder
        {
            get { return rootfolder; }
            set
            {
                if (rootfolder != value)
                {
                    rootfolder = value;
                    OnPropertyChanged("RootFolder");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes fields directly, bypassing the setters and their notifications; the fallbacks 2
        /// and "" match the field defaults.
        /// </summary>
        public override void ParseXml(XElement root)
        {
            base.ParseXml(root);
            columns = root.Element(IdColumns).SafeValue(2);
            rootfolder = root.Element(IdRootFolder).SafeValue("");
        }
        public override XElement ToXml()
        {
            XElement result = base.ToXml();
            // Appended after the base elements under the names ParseXml reads.
            result.Add(new XElement(IdColumns, columns));
            result.Add(new XElement(IdRootFolder, rootfolder));
            return result;
        }

        #endregion

    }
}
