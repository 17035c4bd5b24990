/*
 * Says whether a connector can serve as backup source or destination and returns either role.
 */
namespace NGBackup
{
	public interface IBackupConnector
	{
		bool IsSource {
			get;
		}

		bool IsDestination {
			get;
		}

		IBackupSource GetSource();

		IBackupDestination GetDestination();

	}
}
