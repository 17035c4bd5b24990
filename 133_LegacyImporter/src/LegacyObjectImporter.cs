/*
 * Base class for the per-kind importers, giving them the shared project importer and its match
 * list, which maps legacy UIDs to new UIDs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace LegacyImporter
{
    public abstract class LegacyObjectImporter
    {
        #region Properties

        public LegacyProjectImporter ProjectImporter { get; private set; }

        #endregion Properties


        #region Constructors

        public LegacyObjectImporter(LegacyProjectImporter projectImporter)
        {
            this.ProjectImporter = projectImporter;
        }

        #endregion Constructors


        #region Methods

        /// <summary>
        /// Builds a space-separated list of the children's new UIDs in the given order; for
        /// example, two matched children give "uidA uidB". An unmatched child contributes an empty
        /// string.
        /// </summary>
        protected string SortManual(IEnumerable<LegacyObject> children)
        {
            StringBuilder uids = new StringBuilder();
            foreach (LegacyTopic child in children)
            {
                if (uids.Length > 0)
                {
                    uids.Append(" ");
                }

                uids.Append(ProjectImporter.Matches.LegacyUidToUid(child.Uid));
            }

            return uids.ToString();
        }


        #endregion Methods
    }
}
