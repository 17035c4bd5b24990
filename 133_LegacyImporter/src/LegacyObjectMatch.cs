/*
 * One pairing of a legacy object with the object created for it in the new system.
 */
using ZalvaRo;


namespace LegacyImporter
{
    public class LegacyObjectMatch
    {
        public LegacyObject LegacyObject { get; private set; }

        public NGObject ImportedObject { get; private set; }

        public LegacyObjectMatch(LegacyObject legacyObject, NGObject importedObject)
        {
            this.LegacyObject = legacyObject;
            this.ImportedObject = importedObject;
        }
    }
}
