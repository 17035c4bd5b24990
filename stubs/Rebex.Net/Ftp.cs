// Stand-in for the paid Rebex.Net library (FTP part), written from this project's callers
// (063_NGUploadConnectorFTP/UploadDestinationFTP.cs): only the members they use, handing the
// real work on to FluentFTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using FluentFTP;

namespace Rebex.Net
{
    public enum SslMode
    {
        None,
        Implicit,
        Explicit,
    }

    /// <summary>
    /// Carries only a message and the inner exception, while Rebex's FtpException also gives the
    /// kind of failure through its Status property.
    /// </summary>
    public class FtpException : Exception
    {
        public FtpException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Keeps only the name and the directory flag, while Rebex's FtpItem also gives the size and
    /// the modification time.
    /// </summary>
    public class FtpItem
    {
        internal FtpItem(FtpListItem item)
        {
            Name = item.Name;
            IsDirectory = item.Type == FtpObjectType.Directory;
        }

        public string Name { get; private set; }

        public bool IsDirectory { get; private set; }
    }

    public class Ftp
    {
        private FtpClient client;
        private bool passive = true;

        public bool Passive
        {
            get { return passive; }
            set
            {
                passive = value;
                if (client != null)
                {
                    client.Config.DataConnectionType = DataConnectionType;
                }
            }
        }

        private FtpDataConnectionType DataConnectionType
        {
            get { return passive ? FtpDataConnectionType.AutoPassive : FtpDataConnectionType.AutoActive; }
        }

        /// <summary>
        /// FluentFTP connects and logs in in one step, so this only prepares the session;
        /// the control connection is opened by <see cref="Login"/>.
        /// </summary>
        public void Connect(string serverName, int serverPort, SslMode security)
        {
            Disconnect();
            client = new FtpClient(serverName, serverPort);
            client.Config.EncryptionMode = security == SslMode.Implicit ? FtpEncryptionMode.Implicit
                : security == SslMode.Explicit ? FtpEncryptionMode.Explicit : FtpEncryptionMode.None;
            client.Config.DataConnectionType = DataConnectionType;
            // The callers step up a level with ChangeDirectory("..").
            client.Config.SanitizeTraversal = false;
        }

        public void Login(string userName, string password)
        {
            Run(() =>
            {
                Client.Credentials = new NetworkCredential(userName, password);
                Client.Connect();
            });
        }

        public void Disconnect()
        {
            if (client == null)
            {
                return;
            }
            try
            {
                Run(() =>
                {
                    if (client.IsConnected)
                    {
                        client.Disconnect();
                    }
                });
            }
            finally
            {
                client.Dispose();
                client = null;
            }
        }

        public string GetCurrentDirectory()
        {
            return Run(() => Client.GetWorkingDirectory());
        }

        public List<FtpItem> GetList()
        {
            // Gives a plain List, while Rebex's GetList returns its own item collection.
            return Run(() =>
            {
                List<FtpItem> result = new List<FtpItem>();
                foreach (FtpListItem item in Client.GetListing())
                {
                    result.Add(new FtpItem(item));
                }
                return result;
            });
        }

        public void ChangeDirectory(string remotePath)
        {
            Run(() => Client.SetWorkingDirectory(remotePath));
        }

        public void CreateDirectory(string remotePath)
        {
            Command("MKD " + remotePath);
        }

        public void Site(string command)
        {
            Command("SITE " + command);
        }

        public bool FileExists(string remotePath)
        {
            return Run(() => Client.FileExists(remotePath));
        }

        public void PutFile(Stream sourceStream, string remotePath)
        {
            // Returns nothing, while Rebex's PutFile returns the number of bytes sent.
            Run(() =>
            {
                if (Client.UploadStream(sourceStream, remotePath, FtpRemoteExists.Overwrite) == FtpStatus.Failed)
                {
                    throw new FtpException("Upload of '" + remotePath + "' failed.", null);
                }
            });
        }

        public void GetFile(string remotePath, Stream outputStream)
        {
            // Returns nothing, while Rebex's GetFile returns the number of bytes received.
            Run(() =>
            {
                if (!Client.DownloadStream(outputStream, remotePath))
                {
                    throw new FtpException("Download of '" + remotePath + "' failed.", null);
                }
            });
        }

        public void DeleteFile(string remotePath)
        {
            Run(() => Client.DeleteFile(remotePath));
        }

        private FtpClient Client
        {
            get
            {
                if (client == null)
                {
                    throw new InvalidOperationException("Not connected to the server.");
                }
                return client;
            }
        }

        private void Command(string command)
        {
            FtpReply reply = Run(() => Client.Execute(command));
            if (!reply.Success)
            {
                throw new FtpException(reply.Code + " " + reply.Message, null);
            }
        }

        private static void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }

        // Failures of the server, the network or TLS reach the callers as FtpException.
        private static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (Exception e) when (e is FluentFTP.Exceptions.FtpException || e is IOException
                || e is SocketException || e is AuthenticationException || e is TimeoutException)
            {
                throw new FtpException(e.Message, e);
            }
        }
    }
}
