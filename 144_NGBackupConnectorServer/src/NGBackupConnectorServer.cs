/*
 * Holds the server URL and system password and hands a reference to itself to each new source or
 * destination. Those objects read both values when they connect or install, so the values should
 * be set before Open.
 */
namespace NGBackup.ConnectorServer
{
    public class NGBackupConnectorServer : IBackupConnector
    {
        public string ServerURL { get; set; }
        public string SystemPassword { get; set; }

        public bool IsSource
        {
            get
            {
                return true;
            }
        }

        public bool IsDestination
        {
            get
            {
                return false;
            }
        }

        public IBackupSource GetSource()
        {
            return new NGBackupSourceServer(this);
        }

        public IBackupDestination GetDestination()
        {
            return new NGBackupDestinationServer(this);
        }
    }
}
