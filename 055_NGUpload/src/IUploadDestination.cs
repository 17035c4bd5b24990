/*
 * Declares the operations an upload target offers: connecting and closing, moving between folders,
 * listing and creating folders, reading, writing and deleting files by URL, and a dialog hook for
 * choosing a base URL.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace NGUpload
{
    public interface IUploadDestination
    {
        string? Hostname    { get; set;  }

        void                Open();
        /// <summary>
        /// The folder dialog calls Open(false), reads the current directory, and only then calls
        /// GotoBaseURL itself.
        /// </summary>
        void                Open(bool gotoBaseURL);
        void                WriteFile(string url, Stream fileStream);
        Stream              ReadFile(string url);
        void                GotoFolder(string url, bool makeWritable);
        void                GotoFolder(string url);
        void                Close();
        void                GotoBaseURL();
        string              GetCurrentDirectory();
        List<string>        GetFolders();
        void                CreateFolder(string folderName);
        string?              SelectBaseURL(Window parentWindow);
        void                DeleteFile(string url);
    }
}
