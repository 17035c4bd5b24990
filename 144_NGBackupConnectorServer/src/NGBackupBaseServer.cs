/*
 * Shared plumbing for the server source and destination. A subclass stores its connector, Connect
 * logs in as system with that connector's URL and password, and the resulting session is attached
 * to every REST call made here. Connect must therefore run before any meta, UID or data call.
 */
using ZalvaRo;
using System;
using System.Collections.Generic;

namespace NGBackup.ConnectorServer
{
    public class NGBackupBaseServer
    {
        protected const string MetaSiteId = "site_id";
        protected string siteID;

        protected NGSession session;
        protected NGBackupConnectorServer backupConnector;

        protected void Connect()
        {
            this.session = NGSessionController.LoginAsSystem(this.backupConnector.ServerURL, this.backupConnector.SystemPassword);
        }

        /// <summary>
        /// Logs out only if a session exists, and any exception thrown during logout is swallowed,
        /// so Close itself does not throw from that call.
        /// </summary>
        public void Close()
        {
            try
            {
                if (this.session != null)
                {
                    NGSessionController.Logout(this.session);
                }
            }
            catch (Exception)
            {
            }
        }

        protected void WriteMeta(string metaId, string metaValue)
        {
            var call = new NGRestWriteMeta
            {
                Session = this.session
            };
            call.WriteMeta(metaId, metaValue);
        }

        protected string ReadMeta(string metaId)
        {
            var call = new NGRestReadMeta
            {
                Session = this.session
            };
            return call.ReadMeta(metaId, "");
        }

        public Dictionary<string, NGObjectUID> GetObjectUIDs()
        {
            var call = new NGRestGetUIDs
            {
                Session = this.session
            };
            return call.GetUIDs();
        }
    }
}
