using System;
using System.IO;

namespace ZalvaRo.UI.Project
{
    /// <summary>
    /// Helpers for writing and reading the parts of a project package.
    /// </summary>
    public static class PackageUtil
    {
        /// <summary>
        /// Copies the rest of source into target.
        /// </summary>
        public static void CopyStream(Stream source, Stream target)
        {
            source.CopyTo(target);
        }

        /// <summary>
        /// Content type of a package part, taken from the file name's extension.
        /// </summary>
        public static string GetMimeType(string filename)
        {
            switch (Path.GetExtension(filename).ToLowerInvariant())
            {
                case ".png": return "image/png";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".gif": return "image/gif";
                case ".bmp": return "image/bmp";
                default: return "application/octet-stream";
            }
        }
    }
}
