/*
 * Connects to an FTP server through one Rebex Ftp client and offers folder navigation plus file
 * upload, download and deletion over that shared connection. Open disconnects, then connects, logs
 * in, sets passive mode and can walk to the base URL, resetting the tracked directory to empty.
 * The read, write and delete methods split a url into folder and file name, move to that folder
 * with GotoFolder(url, false), then act on the file by name. These methods depend on the server's
 * working directory and the currentDirectoy field, so they assume an open connection and run one
 * after another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace NGUpload.ConnectorFTP
{
    public class UploadDestinationFTP : IUploadDestination
    {
        public enum ConnectionModes
        {
            Standard,
            SSLImplicit,
            SSLExplicit,
        }

        /// <summary>
        /// Only storage for ConnectionMode; the property maps the enum to and from Rebex modes,
        /// with any other value read or written as Standard/None.
        /// </summary>
        private Rebex.Net.SslMode sslMode;
        private Rebex.Net.Ftp ftp;
        /// <summary>
        /// Path last reached by GotoFolder(url, bool), used as the starting point for the next such
        /// call; Open sets it to empty after reaching the base URL.
        /// </summary>
        private string currentDirectoy;

        public string Hostname { get; set; }

        public string Login { get; set; }

        public string Password { get; set; }

        public string BaseUrl { get; set; }

        public int Port { get; set; }

        public ConnectionModes ConnectionMode
        {
            get
            {
                switch (this.sslMode)
                {
                    case Rebex.Net.SslMode.Implicit:
                        return ConnectionModes.SSLImplicit;
                    case Rebex.Net.SslMode.Explicit:
                        return ConnectionModes.SSLExplicit;
                    default:
                        return ConnectionModes.Standard;
                }
            }
            set
            {
                switch (value)
                {
                    case ConnectionModes.SSLImplicit:
                        this.sslMode = Rebex.Net.SslMode.Implicit;
                        break;
                    case ConnectionModes.SSLExplicit:
                        this.sslMode = Rebex.Net.SslMode.Explicit;
                        break;
                    default:
                        this.sslMode = Rebex.Net.SslMode.None;
                        break;
                }
            }
        }

        public bool Passive { get; set; }

        /// <summary>
        /// Defaults are port 21, a plain connection and passive mode; the single Ftp instance is
        /// reused by every Open and Close.
        /// </summary>
        public UploadDestinationFTP()
        {
            this.Port = 21;
            this.ConnectionMode = ConnectionModes.Standard;
            this.Passive = true;

            ftp = new Rebex.Net.Ftp();
        }

        public void Open(bool gotoBaseURL)
        {
            // Runs first so any previous session on the shared client is disconnected before
            // reconnecting.
            Close();

            try
            {
                ftp.Connect(Hostname, Port, sslMode);
                ftp.Login(Login, Password);
                ftp.Passive = Passive;
            }
            catch (Rebex.Net.FtpException exp)
            {
                // Only Rebex FTP errors from connect, login or the passive setting are wrapped;
                // other exception types pass through unchanged.
                throw new NGUploadOpenException(exp);
            }
            if (gotoBaseURL)
            {
                GotoBaseURL();
                // Reached only if GotoBaseURL did not throw, so the tracked directory is reset
                // only once the base folder is current.
                this.currentDirectoy = "";
            }
        }

        public void Open()
        {
            this.Open(true);
        }

        public string GetCurrentDirectory()
        {
            return ftp.GetCurrentDirectory();
        }

        public List<string> GetFolders()
        {
            List<string> result = new List<string>();

            foreach (Rebex.Net.FtpItem item in ftp.GetList())
            {
                if (item.IsDirectory)
                {
                    result.Add(item.Name);
                }
            }
            return result;
        }

        public void GotoFolder(string folderName)
        {
            ftp.ChangeDirectory(folderName);
        }

        public void CreateFolder(string folderName)
        {
            ftp.CreateDirectory(folderName);
        }

        /// <summary>
        /// Changes one level at a time through the parts of BaseUrl; on an FTP error the server
        /// stays at whichever level was last reached.
        /// </summary>
        public void GotoBaseURL()
        {
            DirectoryHelper d = new DirectoryHelper(BaseUrl);

            try
            {
                foreach (string path in d.Parts)
                {
                    ftp.ChangeDirectory(path);
                }
            }
            catch (Rebex.Net.FtpException exp)
            {
                throw new NGGotoBaseURLException(exp);
            }
        }

        public void WriteFile(string url, Stream fileStream)
        {
            String fileName = DirectoryHelper.ExtractFilename(url);
            String directory = DirectoryHelper.ExtractFolder(url);

            GotoFolder(directory, false);
            ftp.PutFile(fileStream, fileName);
            // The caller's stream is closed here after the upload.
            fileStream.Close();
        }

        public void DeleteFile(string url)
        {
            String fileName = DirectoryHelper.ExtractFilename(url);
            String directory = DirectoryHelper.ExtractFolder(url);

            GotoFolder(directory, false);
            ftp.DeleteFile(fileName);
        }

        /// <summary>
        /// Only the deepest level receives makeWritable: with Depth 3, levels 0 and 1 get false and
        /// level 2 gets the caller's value.
        /// </summary>
        public void GotoFolder(string url, bool makeWritable)
        {
            // Every folder level starting from the current one must
            // be changed. If the folder does not exist, create it.

            DirectoryHelper d = new DirectoryHelper(this.currentDirectoy, url);

            for (int i = 0; i < d.Depth; i++)
            {
                GotoOrCreateFolder(d.Parts[i], makeWritable && (i == d.Depth - 1));
            }

            // Recorded so the next call builds its levels from this url.
            this.currentDirectoy = url;
        }

        /// <summary>
        /// Any FTP error on changing directory is treated as a missing folder, which is then
        /// created, optionally given chmod 777, and entered.
        /// </summary>
        private void GotoOrCreateFolder(string folder, bool makeWritable)
        {
            try
            {
                ftp.ChangeDirectory(folder);
            }
            catch (Rebex.Net.FtpException)
            {
                ftp.CreateDirectory(folder);
                if (makeWritable)
                {
                    // not portable: SITE CHMOD is not supported by every server
                    ftp.Site(string.Format("chmod 777 {0}", folder));
                }
                ftp.ChangeDirectory(folder);
            }
        }

        public void Close()
        {
            ftp.Disconnect();
        }

        public Stream ReadFile(string url)
        {
            String fileName = DirectoryHelper.ExtractFilename(url);
            String directory = DirectoryHelper.ExtractFolder(url);

            GotoFolder(directory, false);

            // An absent file yields null rather than an exception.
            if (ftp.FileExists(fileName) == false)
            {
                return null;
            }

            Stream result;

            using (MemoryStream buffer = new MemoryStream())
            {
                ftp.GetFile(fileName, buffer);
                buffer.Flush();

                // The downloaded bytes are copied into a new stream positioned at 0, so the result
                // stays usable after buffer is disposed.
                result = new MemoryStream(buffer.ToArray());
                result.Position = 0;
            }

            return result;
        }

        public string SelectBaseURL(Window parentWindow)
        {
            // Hands this destination to the selection dialog and returns whatever string the
            // dialog yields.
            return WindowSelectBaseURL.Show(this, parentWindow);
        }
    }
}
