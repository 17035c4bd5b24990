/*
 * Sets the static EntryType to Download when the class is first used.
 */
namespace LegacyImporter
{
    public class LegacyDownload : LegacyObject
    {
        static LegacyDownload()
        {
            EntryType = EntryTypes.Download;
        }
    }
}
