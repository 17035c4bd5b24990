/*
 * Implements an upload destination over SFTP, using one Rebex Sftp client that lives as long as
 * the object. Open connects and logs in, and can then walk into BaseUrl. File operations split a
 * url into a folder and a filename, move the session's working directory to that folder through
 * GotoFolder, and then act on the file by name. The url last navigated to is kept and passed to
 * DirectoryHelper with each new target, so each GotoFolder call depends on the calls made since
 * Open reset that value.
 */
using System.Collections.Generic;
using System;
using System.IO;
using NGUpload;
using Rebex.Net;

using System.Windows;

namespace NGUpload.ConnectorSFTP
{
	
	public class UploadDestinationSFTP : IUploadDestination
	{
		public enum ConnectionModes {Standard,SSLImplicit,SSLExplicit};

		

		private Rebex.Net.Sftp sftp;
		private string currentDirectoy;

		public string Hostname {get;set;}

		public string Login {get;set;}

		public string Password{get;set;}

        public string BaseUrl { get; set; }

		public int Port {get;set;}

		public UploadDestinationSFTP()
		{
			Port = 21;
			sftp = new Rebex.Net.Sftp();
		}


		public void Open(bool gotoBaseURL)
		{
			// Dropping any existing session first lets Open be called again to reconnect.
			Close();
			try{
				// Hosts whose name contains this string get an explicit host key algorithm list
				// before connecting.
				if (Hostname.Contains("strato"))
				{
					sftp.Settings.SshParameters.SetHostKeyAlgorithms(new string[] {"ssh-rsa", "ssh-dss", "x509v3-sign-rsa", "x509v3-sign-dss","ecdsa-sha2-nistp256"});
				}

				sftp.Connect(Hostname,Port);
				sftp.Login(Login,Password);
			}catch(SftpException e)
			{
				// Connect and login failures are wrapped, so callers see the upload library's own
				// open exception.
				throw new NGUploadOpenException(e);
			}
			if (gotoBaseURL)
			{
				GotoBaseURL();
				// The remembered directory is reset to empty to match the session, which now sits
				// at BaseUrl.
				currentDirectoy = "";
			}

		}

		public void Open()
		{
			Open(true);
		}

		public string GetCurrentDirectory()
		{
			return sftp.GetCurrentDirectory();
		}

		public List<string> GetFolders()
		{
			var result = new List<string>();
			foreach (var item in sftp.GetList())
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
			sftp.ChangeDirectory(folderName);
		}

		public void CreateFolder(string folderName)
		{
			sftp.CreateDirectory(folderName);
		}

		public void GotoBaseURL()
		{
			try{
				foreach (var folder in new DirectoryHelper(BaseUrl).Parts)
				{
					sftp.ChangeDirectory(folder);
				}
			}catch(SftpException e)
			{
				throw new NGGotoBaseURLException(e);
			}

		}

        public void WriteFile(string url, Stream fileStream)
		{
			string filename = DirectoryHelper.ExtractFilename(url);
			string folder = DirectoryHelper.ExtractFolder(url);
			GotoFolder(folder,false);
			sftp.PutFile(fileStream,filename);
			
            // The caller's stream is closed here after the upload, so it must not be reused.
            fileStream.Close();
		}

		public void DeleteFile(string url)
		{
			string filename = DirectoryHelper.ExtractFilename(url);
			string folder = DirectoryHelper.ExtractFolder(url);
			GotoFolder(folder,false);
			sftp.DeleteFile(filename);
		}

		

		public void GotoFolder(string url,bool makeWritable)
		{
			DirectoryHelper dirHelper = new DirectoryHelper(currentDirectoy, url);
			for (int i = 0; i < dirHelper.Depth; i++)
			{
				// Each path part is entered or created in turn. The last part gets widened
				// permissions only when makeWritable is set and that folder had to be created.
				GotoOrCreateFolder(dirHelper.Parts[i], makeWritable && i == dirHelper.Depth - 1);
			}
			currentDirectoy = url;
		}

		private void GotoOrCreateFolder(string folder, bool makeWritable)
		{
			try
			{
				sftp.ChangeDirectory(folder);
			}
			catch (SftpException)
			{
				// Any failure to change into the folder is taken to mean it is absent, so the
				// folder is created and then entered.
				sftp.CreateDirectory(folder);
				if (makeWritable)
				{
					SftpItem info = sftp.GetInfo(folder);
					SftpAttributes attr = new SftpAttributes();
					// Adds read, write and execute for owner, group and others to the folder's
					// existing permission bits.
					attr.Permissions = (info.Permissions | SftpPermissions.OthersWrite | SftpPermissions.GroupWrite | SftpPermissions.OwnerWrite | SftpPermissions.OthersExecute | SftpPermissions.GroupExecute | SftpPermissions.OwnerExecute | SftpPermissions.OthersRead | SftpPermissions.GroupRead | SftpPermissions.OwnerRead);
					sftp.SetAttributes(folder, attr);
				}
				sftp.ChangeDirectory(folder);
			}
		}
	

		public void Close()
		{
			sftp.Disconnect();
		}

		public System.IO.Stream ReadFile(string url)
		{
		
            string filename = DirectoryHelper.ExtractFilename(url);
            string folder = DirectoryHelper.ExtractFolder(url);
            GotoFolder(folder, false);
            if (sftp.FileExists(filename))
            {
                using (MemoryStream memStream = new MemoryStream())
                {
                    sftp.GetFile(filename, memStream);
                    memStream.Flush();
                    // The bytes are copied into a new stream set to position zero, so the returned
                    // stream outlives the disposed buffer.
                    return new MemoryStream(memStream.ToArray()) { Position = 0 };
                }
            }

			
			
			// Null means the file was not found in the target folder.
			return null;
		}



        public string SelectBaseURL(Window parentWindow)
        {
            // Hands this destination and the parent window to the dialog and returns whatever
            // string it yields.
            return WindowSelectBaseURL.Show(this, parentWindow);
        }

    }
}
