/*
 * Folder-based connector that reports itself only as a destination, yet hands out both file source
 * and destination objects bound to itself.
 */
using NGBackup;

namespace NGBackup.ConnectorFile
{
    public class NGBackupConnectorFile : IBackupConnector
    {
        public string Path { get; set; }

        public bool IsSource { get { return false; } }

        public bool IsDestination { get { return true; } }

        public IBackupSource GetSource()
        {
            return new NGBackupSourceFile(this);
        }

        public IBackupDestination GetDestination()
        {
            return new NGBackupDestinationFile(this);
        }
    }
}
