/*
 * Sends the clearcache action with an empty request body and parses no reply, so ClearCache only
 * triggers RestCall.
 */
namespace ZalvaRo
{
	public class NGRestClearCache : NGRest
	{
		private const string ActionClearCache = "clearcache";

		protected override bool SaveRequest()
		{
			return true;
		}

		protected override void LoadResponse()
		{
			// Keine Antwort
		}

		protected override string GetAction()
		{
			return ActionClearCache;
		}

		public void ClearCache()
		{
			RestCall();
		}
	}
}
