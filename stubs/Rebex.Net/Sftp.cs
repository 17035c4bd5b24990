// Stand-in for the paid Rebex.Net library (SFTP part), written from this project's callers
// (103_NGUploadConnectorSFTP/UploadDestinationSFTP.cs): only the members they use, handing the
// real work on to SSH.NET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Renci.SshNet;
using Renci.SshNet.Common;
using Renci.SshNet.Sftp;

namespace Rebex.Net
{
    [Flags]
    public enum SftpPermissions
    {
        OthersExecute = 1,
        OthersWrite = 2,
        OthersRead = 4,
        GroupExecute = 8,
        GroupWrite = 16,
        GroupRead = 32,
        OwnerExecute = 64,
        OwnerWrite = 128,
        OwnerRead = 256,
    }

    /// <summary>
    /// Carries only a message and the inner exception, while Rebex's SftpException also gives the
    /// kind of failure through its Status property.
    /// </summary>
    public class SftpException : Exception
    {
        public SftpException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Keeps only the name, the directory flag and the permissions, while Rebex's SftpItem also
    /// gives the size and the modification time.
    /// </summary>
    public class SftpItem
    {
        internal SftpItem(ISftpFile file)
        {
            Name = file.Name;
            IsDirectory = file.IsDirectory;
            Permissions = (file.OwnerCanRead ? SftpPermissions.OwnerRead : 0)
                | (file.OwnerCanWrite ? SftpPermissions.OwnerWrite : 0)
                | (file.OwnerCanExecute ? SftpPermissions.OwnerExecute : 0)
                | (file.GroupCanRead ? SftpPermissions.GroupRead : 0)
                | (file.GroupCanWrite ? SftpPermissions.GroupWrite : 0)
                | (file.GroupCanExecute ? SftpPermissions.GroupExecute : 0)
                | (file.OthersCanRead ? SftpPermissions.OthersRead : 0)
                | (file.OthersCanWrite ? SftpPermissions.OthersWrite : 0)
                | (file.OthersCanExecute ? SftpPermissions.OthersExecute : 0);
        }

        public string Name { get; private set; }

        public bool IsDirectory { get; private set; }

        public SftpPermissions Permissions { get; private set; }
    }

    /// <summary>Attributes to change with <see cref="Sftp.SetAttributes"/>; only those set are sent.</summary>
    public class SftpAttributes
    {
        private SftpPermissions? permissions;

        public SftpPermissions Permissions
        {
            get { return permissions ?? 0; }
            set { permissions = value; }
        }

        internal SftpPermissions? PermissionsToSet
        {
            get { return permissions; }
        }
    }

    /// <summary>
    /// Holds only the host key algorithm names, while Rebex's SshParameters also chooses the
    /// encryption, key exchange and MAC algorithms.
    /// </summary>
    public class SshParameters
    {
        internal string[] HostKeyAlgorithms { get; private set; }

        /// <summary>Limits the host key algorithms offered to the server to these names.</summary>
        public void SetHostKeyAlgorithms(string[] algorithms)
        {
            HostKeyAlgorithms = algorithms;
        }
    }

    public class SftpSettings
    {
        public SftpSettings()
        {
            SshParameters = new SshParameters();
        }

        public SshParameters SshParameters { get; private set; }
    }

    public class Sftp
    {
        private SftpClient client;
        private string serverName;
        private int serverPort;

        public Sftp()
        {
            Settings = new SftpSettings();
        }

        public SftpSettings Settings { get; private set; }

        /// <summary>
        /// SSH.NET needs the credentials before it connects, so this only records the server;
        /// the session is opened by <see cref="Login"/>.
        /// </summary>
        public void Connect(string serverName, int serverPort)
        {
            Disconnect();
            this.serverName = serverName;
            this.serverPort = serverPort;
        }

        public void Login(string userName, string password)
        {
            if (serverName == null)
            {
                throw new InvalidOperationException("Not connected to the server.");
            }
            ConnectionInfo info = new ConnectionInfo(serverName, serverPort, userName,
                new PasswordAuthenticationMethod(userName, password));
            string[] hostKeyAlgorithms = Settings.SshParameters.HostKeyAlgorithms;
            if (hostKeyAlgorithms != null)
            {
                foreach (string name in info.HostKeyAlgorithms.Keys.ToList())
                {
                    if (!hostKeyAlgorithms.Contains(name))
                    {
                        info.HostKeyAlgorithms.Remove(name);
                    }
                }
            }
            SftpClient newClient = new SftpClient(info);
            try
            {
                Run(() => newClient.Connect());
            }
            catch
            {
                newClient.Dispose();
                throw;
            }
            client = newClient;
        }

        public void Disconnect()
        {
            serverName = null;
            if (client == null)
            {
                return;
            }
            try
            {
                Run(() => client.Disconnect());
            }
            finally
            {
                client.Dispose();
                client = null;
            }
        }

        public string GetCurrentDirectory()
        {
            return Run(() => Client.WorkingDirectory);
        }

        /// <summary>Lists the current directory, without its "." and ".." entries.</summary>
        public List<SftpItem> GetList()
        {
            // Gives a plain List, while Rebex's GetList returns its own item collection.
            return Run(() => Client.ListDirectory(".")
                .Where(f => f.Name != "." && f.Name != "..")
                .Select(f => new SftpItem(f))
                .ToList());
        }

        public void ChangeDirectory(string remotePath)
        {
            Run(() => Client.ChangeDirectory(remotePath));
        }

        public void CreateDirectory(string remotePath)
        {
            Run(() => Client.CreateDirectory(remotePath));
        }

        public SftpItem GetInfo(string remotePath)
        {
            return Run(() => new SftpItem(Client.Get(remotePath)));
        }

        public void SetAttributes(string remotePath, SftpAttributes attributes)
        {
            if (attributes.PermissionsToSet.HasValue)
            {
                // SSH.NET takes the mode as octal digits, e.g. 755.
                int mode = (int)attributes.PermissionsToSet.Value;
                short octal = (short)(((mode >> 6) & 7) * 100 + ((mode >> 3) & 7) * 10 + (mode & 7));
                Run(() => Client.ChangePermissions(remotePath, octal));
            }
        }

        public bool FileExists(string remotePath)
        {
            return Run(() => Client.Exists(remotePath) && !Client.GetAttributes(remotePath).IsDirectory);
        }

        public void PutFile(Stream sourceStream, string remotePath)
        {
            // Returns nothing, while Rebex's PutFile returns the number of bytes sent.
            Run(() => Client.UploadFile(sourceStream, remotePath));
        }

        public void GetFile(string remotePath, Stream outputStream)
        {
            // Returns nothing, while Rebex's GetFile returns the number of bytes received.
            Run(() => Client.DownloadFile(remotePath, outputStream));
        }

        public void DeleteFile(string remotePath)
        {
            Run(() => Client.DeleteFile(remotePath));
        }

        private SftpClient Client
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

        private static void Run(Action action)
        {
            Run(() => { action(); return 0; });
        }

        // Failures of the server or the network reach the callers as SftpException.
        private static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (Exception e) when (e is SshException || e is IOException || e is SocketException
                || e is TimeoutException)
            {
                throw new SftpException(e.Message, e);
            }
        }
    }
}
