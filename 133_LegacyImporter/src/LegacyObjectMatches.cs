/*
 * A list of legacy-to-new object pairs with linear lookups by either UID, each returning the first
 * match or null. Adding through the two-argument Add raises MatchAdded; items added with the
 * inherited Add raise no event.
 */
using System.Collections.Generic;
using ZalvaRo;


namespace LegacyImporter
{
    public class LegacyObjectMatches : List<LegacyObjectMatch>
    {
        #region Events

        public delegate void MatchAddedDelegate(LegacyObject legacyObject, NGObject importedObject);
        
        public event MatchAddedDelegate MatchAdded;

        #endregion Events


        #region Methods

        public LegacyObjectMatch FindByLegacyUid(string legacyUid)
        {
            return this.Find(m => m.LegacyObject.Uid == legacyUid);
        }


        public LegacyObjectMatch FindByUid(string uid)
        {
            return this.Find(m => m.ImportedObject.ObjectUID == uid);
        }


        public string LegacyUidToUid(string legacyUid)
        {
            // Empty input and unmatched UIDs both return an empty string, so callers can assign
            // the result straight to optional references such as a page picture.
            if (legacyUid == "") return "";

            LegacyObjectMatch match = FindByLegacyUid(legacyUid);

            if (match != null)
            {
                return match.ImportedObject.ObjectUID;
            }

            return "";
        }


        public void Add(LegacyObject legacyObject, NGObject importedObject)
        {
            base.Add(new LegacyObjectMatch(legacyObject, importedObject));
            // The event fires after the pair is stored, so handlers can already look it up.
            this.OnMatchAdded(legacyObject, importedObject);
        }


        void OnMatchAdded(LegacyObject legacyObject, NGObject importedObject)
        {
            if (MatchAdded != null)
            {
                MatchAdded.Invoke(legacyObject, importedObject);
            }
        }

        #endregion Methods
    }
}
