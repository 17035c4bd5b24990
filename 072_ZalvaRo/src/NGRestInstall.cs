/*
 * Runs a server installation. The instance Install hashes the system password with NG.Hash and
 * stores it, together with the level and the two force flags, in fields that SaveRequest writes
 * into the request. LoadResponse records whether the server reported that an install happened. The
 * static overload wraps this for callers with only a URL. It creates a static session, assigns it
 * to a new instance before the call, and returns the InstallPerformed flag.
 */
using System.Xml;

namespace ZalvaRo
{
	public class NGRestInstall : NGRest
	{
		protected const string ActionInstall = "install";
		protected const string NodeSystemPassword = "systempassword";
		protected const string NodeLevel = "level";
		protected const string NodeForceInstall = "forceinstall";
		protected const string NodeForceShopInstall = "forceshopinstall";
		protected const string NodeInstallPerformed = "installperformed";
		protected const string ValueNone = "none";
		protected const string ValueRootOnly = "rootonly";
		protected const string ValueBasicPages = "basicpages";

		public enum InstallLevels { None, RootOnly, BasicPages };

		private string SystemPassword = "";
		/// <summary>
		/// BasicPages is only the field default; both Install overloads overwrite it before any
		/// request.
		/// </summary>
		private InstallLevels InstallLevel = InstallLevels.BasicPages;
		private bool ForceInstall;
		private bool ForceShopInstall;
		private bool InstallPerformed;

		protected override bool SaveRequest()
		{
			AddElement(RequestDocument.DocumentElement, NodeSystemPassword, SystemPassword);
			// Each enum value maps to its lowercase wire string; a value outside the three members
			// writes no level element.
			switch (InstallLevel)
			{
				case InstallLevels.None:
					AddElement(RequestDocument.DocumentElement, NodeLevel, ValueNone);
					break;
				case InstallLevels.RootOnly:
					AddElement(RequestDocument.DocumentElement, NodeLevel, ValueRootOnly);
					break;
				case InstallLevels.BasicPages:
					AddElement(RequestDocument.DocumentElement, NodeLevel, ValueBasicPages);
					break;
			}
			AddElement(RequestDocument.DocumentElement, NodeForceInstall, ForceInstall);
			AddElement(RequestDocument.DocumentElement, NodeForceShopInstall, ForceShopInstall);
			return true;
		}

		protected override void LoadResponse()
		{
			foreach (XmlElement ChildNode in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (ChildNode.Name == NodeInstallPerformed)
				{
					// If the response lacks installperformed, the flag stays false, so the static
					// overload reports no install.
					InstallPerformed = NG.StringToBool(ChildNode.InnerText);
				}
			}
		}

		protected override string GetAction()
		{
			return ActionInstall;
		}


		public void Install(string systemPassword, InstallLevels installLevel, bool forceInstall, bool forceShopInstall)
		{
			SystemPassword = NG.Hash(systemPassword);
			InstallLevel = installLevel;
			ForceInstall = forceInstall;
			ForceShopInstall = forceShopInstall;
			RestCall();
		}

		/// <summary>
		/// Performs a remote installation
		/// </summary>
		public static bool Install(string systemPassword, InstallLevels installLevel, bool forceInstall, bool forceShopInstall, string serverUrl)
		{
			// The session must be assigned before Install, since the request runs inside that
			// call.
			NGSession session = NGSessionController.CreateStaticSession(serverUrl);
			NGRestInstall rest = new NGRestInstall();
			rest.Session = session;
			rest.Install(systemPassword, installLevel, forceInstall, forceShopInstall);
			return rest.InstallPerformed;
		}
	}
}
