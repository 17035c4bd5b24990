/*
 * Stores uploads as plain files under a local folder held in BaseUrl. Relative upload paths are
 * joined onto that folder by GetFullFilename. WriteFile creates any missing parent folders and
 * copies the stream in, and ReadFile returns an in-memory copy, or null when the file is absent.
 * Open only checks that the folder exists, and throws with a localized message if it does not.
 * SelectBaseURL lets the user pick the folder through a WinForms dialog owned by the WPF window,
 * using Wpf32Window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using Application = System.Windows.Application;

namespace NGUpload.ConnectorFile
{
    public class UploadDestinationFile : IUploadDestination
    {
        public UploadDestinationFile()
        {
            // With an empty BaseUrl, Directory.Exists("") is false, so Open throws until a folder
            // is set.
            BaseUrl = "";
        }

        public string BaseUrl { get; set; }

        private string GetFullFilename(string fileName)
        {
            // Upload paths use forward slashes; they become the system's separator (backslashes
            // on Windows) so Path.Combine sees folders. A rooted fileName makes Path.Combine drop BaseUrl.
            return Path.Combine(BaseUrl, fileName.Replace('/', Path.DirectorySeparatorChar));
        }

        public void Open()
        {
            if (!Directory.Exists(BaseUrl))
            {
                // The localized text serves as a format string, with BaseUrl as its only argument.
                throw new Exception(String.Format((string)LanguageResources.Instance["BadBaseFolder"], BaseUrl));
            }
        }

        public void Open(bool gotoBaseURL)
        {
        }

        public void WriteFile(string url, Stream fileStream)
        {
            string fullFilename = GetFullFilename(url);
            // For "C:\out\a\b.png" this gives "C:\out\a". CreateDirectory builds every missing
            // level, so nested upload paths work.
            string parentDir = Path.GetDirectoryName(fullFilename);
            if (!Directory.Exists(parentDir))
            {
                Directory.CreateDirectory(parentDir);
            }

            // File.Create overwrites any existing file at this path.
            using (FileStream fsDest = File.Create(fullFilename))
            {
                // Rewinds the source so the whole stream is copied even if a caller already read
                // it; package part streams can't seek and are copied from where they stand (the start).
                if (fileStream.CanSeek)
                    fileStream.Seek(0, SeekOrigin.Begin);
                fileStream.CopyTo(fsDest);
            }
        }

        public Stream ReadFile(string url)
        {
            string fullFilename = GetFullFilename(url);
            if (File.Exists(fullFilename))
            {
                // The file is read whole into memory, so it is not held open, and the caller gets
                // a seekable stream.
                return new MemoryStream(File.ReadAllBytes(fullFilename))
                {
                    Position = 0
                };
            }
            return null;
        }

        public void GotoFolder(string url, bool makeWritable)
        {
            // Only makes sure the folder exists. Nothing records it as current, so later paths are
            // still resolved against BaseUrl.
            string currentDir = GetFullFilename(url);
            if (!Directory.Exists(currentDir))
            {
                Directory.CreateDirectory(currentDir);
            }
        }

        public void GotoFolder(string url)
        {
            GotoFolder(url, false);
        }

        public void Close()
        {
        }

        // A folder has no session to move around in: the destination always stands at BaseUrl.
        public void GotoBaseURL()
        {
        }

        public string GetCurrentDirectory()
        {
            return BaseUrl;
        }

        public List<string> GetFolders()
        {
            List<string> result = new List<string>();
            // Lists only the immediate subfolders of BaseUrl and returns their names, not full
            // paths.
            foreach (string folder in Directory.GetDirectories(BaseUrl))
            {
                result.Add(Path.GetFileName(folder));
            }
            return result;
        }

        public void CreateFolder(string folderName)
        {
            Directory.CreateDirectory(GetFullFilename(folderName));
        }

        public string SelectBaseURL(Window parentWindow)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.SelectedPath = BaseUrl;
            folderBrowserDialog.Description = (string)LanguageResources.Instance["SelectFolder"];

            // Passing the owner makes the dialog modal to the WPF window. On cancel, BaseUrl stays
            // unchanged and null is returned.
            if (folderBrowserDialog.ShowDialog(new Wpf32Window(parentWindow)) == DialogResult.OK)
            {
                BaseUrl = folderBrowserDialog.SelectedPath;
                return BaseUrl;
            }

            return null;
        }

        public void DeleteFile(string url)
        {
            // File.Delete does not throw when the file itself is missing.
            File.Delete(GetFullFilename(url));
        }

        public String Hostname { get; set; }
    }

    /// <summary>
    /// Adapts a WPF window to the WinForms IWin32Window interface by exposing its native handle, so
    /// WinForms dialogs can use it as their owner.
    /// </summary>
    internal class Wpf32Window : System.Windows.Forms.IWin32Window
    {
        public IntPtr Handle { get; private set; }

        public Wpf32Window(System.Windows.Window wpfWindow)
        {
            Handle = new WindowInteropHelper(wpfWindow).Handle;
        }
    }
}
