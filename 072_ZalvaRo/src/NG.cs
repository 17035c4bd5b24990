/*
 * Shared static helpers for the rest of the program: invariant-culture conversions between text
 * and numbers, booleans, dates and enums, joining of Windows- and Unix-style paths, UID and temp
 * file name generation, text escaping, salted SHA-256 hashing, and fetching of files and XML over
 * HTTP. UIDs from CreateLocalUIDLong or IdToUID feed PathForUIDWindows and PathForUIDUnix, whose
 * nested folders are created by CreateObjectStoreFolder and filled by DownloadFile below the
 * session's project cache folder. The random generator, the last issued short-UID second, the temp
 * counter and the temp folder are static fields that every caller shares and that keep their
 * values across calls for the life of the process.
 */
using System;
using System.Net;
using System.Text;
using System.Xml.Linq;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Windows;
using System.Globalization;

namespace ZalvaRo
{
    public static class NG
    {

        public const string CompatibleProduct = "RALTAVIK Pro 8";

        public const string AppPermissionMaxUsers = "maxusers";
        public const string AppPermissionUnlimitedUsers = "unlimitedusers";
        public const string AppPermissionMaster = "master";
        public const string AppPermissionColumns = "columns";
        public const string AppPermissionTabs = "tabs";
        public const string AppPermissionAccordion = "accordion";
        public const string AppPermissionMaxPages = "maxpages";
        public const string AppPermissionUnlimitedPages = "unlimitedpages";
        public const string AppPermissionAccess = "access";
        public const string AppPermissionProPhoto = "prophoto";
        public const string AppPermissionVirtualProducts = "virtualproducts";
        public const string AppPermissionDicounts = "discounts";
        public const string AppPermissionPDFbills = "NGPluginShopPDFBills";
        public const string AppPermissionProductConfigurator = "productconfigurator";

        public const string LangDefault = "++";
        public const string LangNeutral = "--";

        public const string DomainCore = "core";

        /// <summary>
        /// UIDs from CreateLocalUIDLong are a w followed by lowercase hex digits. UIDMin and UIDMax
        /// are w followed by all 0 or all f digits, the lowest and highest values of that form.
        /// UIDRoot has the same value as UIDMin.
        /// </summary>
        public const string UIDMin = "w0000000000000000000000000000000";
        public const string UIDMax = "wfffffffffffffffffffffffffffffff";
        public const string UIDRoot = "w0000000000000000000000000000000";
        public const string UIDInherit = "w1111111111111111111111111111111";
        public const string UIDRootUsersAndGroups = "w0000000000000000000000000000003";
        public const string UIDRootContent = "w0000000000000000000000000000004";
        public const string UIDRootPictures = "w0000000000000000000000000000005";
        public const string UIDRootLayoutPictures = "w0000000000000000000000000000022";
        public const string UIDRootAssets = "w0000000000000000000000000000006";
        public const string UIDRootSettings = "w0000000000000000000000000000007";
        public const string UIDRootTrash = "w0000000000000000000000000000012";
        public const string UIDRootHome = "w0000000000000000000000000000013";
        public const string UIDHomePage = "w0000000000000000000000000000014";
        public const string UIDRootCommon = "w0000000000000000000000000000015";
        public const string UIDSystem = "w0000000000000000000000000000001";
        public const string UIDSystemGroup = "w0000000000000000000000000000002";
        public const string UIDAdmin = "w0000000000000000000000000000008";
        public const string UIDAdminGroup = "w0000000000000000000000000000009";
        public const string UIDUser = "w0000000000000000000000000000011";
        public const string UIDUsersGroup = "w0000000000000000000000000000010";
        public const string UIDRootSpecial = "w0000000000000000000000000000016";
        public const string UIDRootInfo = "w0000000000000000000000000000017";
        public const string UIDRootProducts = "w0000000000000000000000000000024";
        public const string UIDRootTemplates = "w0000000000000000000000000000019";

        /// <summary>
        /// UIDs of the root nodes that are listed as not allowed as parents of product pages.
        /// </summary>
        public readonly static string[] ProhibitedParentsForProductPages = new string[] { UIDRootHome, UIDRootCommon, UIDRootContent, UIDRootInfo, UIDRootSpecial, UIDRootTemplates };

        public const string UserAgent = "RALTAVIK Pro Web";
        /// <summary>
        /// Hash appends Salt to the input before hashing and HashPublic appends SaltPublic, so a
        /// digest depends on which of the two salts was used.
        /// </summary>
        private const string Salt = "SALT_PLACEHOLDER";
        private const string SaltPublic = "PUBLIC_SALT_PLACEHOLDER";

        public const string DomainSEO = "seo";

        /// <summary>
        /// IdToUID appends 28 hex digits, so this four-character prefix gives a 32-character UID,
        /// the same length as one from CreateLocalUIDLong.
        /// </summary>
        public const string UIDPrefixSettings = "w001";

        /// <summary>
        /// DownloadFile writes to the final path plus this suffix and renames the file to its final
        /// name only after the transfer finishes.
        /// </summary>
        public const string ExtensionPart = ".part";

        public const int RestExceptionAccessDenied = 20000;
        public const int RestExceptionValueExists = 20001;

        public const string LoginSystem = "system";

        /// <summary>
        /// Shared generator for the random tail of CreateLocalUIDLong. CreateRandomUID creates its
        /// own generator instead.
        /// </summary>
        private static Random rnd = new Random();
        /// <summary>
        /// The last second value handed out by CreateLocalUIDShort. It is kept so that each short
        /// UID in the process is larger than the one before it.
        /// </summary>
        private static int lastTotalSeconds = 0;
        /// <summary>
        /// Counter behind GetTempFileName. It starts at 0, so the first name is 000000000001.tmp.
        /// </summary>
        private static int lastTempFile = 0;
        /// <summary>
        /// Empty until GetTempPath first creates the folder. After that it holds the folder's path
        /// for the rest of the process.
        /// </summary>
        private static string tempPath = "";

        /// <summary>
        /// On the first call, creates a folder named sqp- plus a new GUID inside the system temp
        /// folder. Every later call returns that same folder, so all temp files of one run end up
        /// together.
        /// </summary>
        public static string GetTempPath()
        {
            if (tempPath == "")
            {
                // A new GUID makes the folder unique to this process run, so two running instances
                // do not share temp files.
                tempPath = Path.Combine(System.IO.Path.GetTempPath(), "sqp-" + Guid.NewGuid().ToString());
                System.IO.Directory.CreateDirectory(tempPath);
            }
            return tempPath;
        }

        /// <summary>
        /// Returns the next name in the shared temp folder, made from the counter as 12 uppercase
        /// hex digits: the tenth call gives 00000000000A.tmp. The file itself is not created.
        /// </summary>
        public static string GetTempFileName()
        {
            lastTempFile++;
            return Path.Combine(GetTempPath(), lastTempFile.ToString("X12") + ".tmp");
        }


        public static string IntToString(this int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns 0 when value is null, is not an integer in invariant format, or lies outside the
        /// int range.
        /// </summary>
        public static int StringToInt(this string value)
        {
            int parsedValue;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsedValue))
                return parsedValue;
            else return 0;
        }

        public static int BoolToInt(bool value)
        {
            if (value == true)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Only 1 maps to true; 2 or -1 give false.
        /// </summary>
        public static bool IntToBool(int value)
        {
            return (value == 1);
        }

        /// <summary>
        /// The invariant culture always writes '.' as the decimal separator, so StringToFloat can
        /// read the text back whatever the machine's culture.
        /// </summary>
        public static string FloatToString(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Unlike StringToInt, this throws on null or unparsable text instead of returning a
        /// default.
        /// </summary>
        public static double StringToFloat(this string value)
        {
            return double.Parse(value, CultureInfo.InvariantCulture);
        }

        public static string BoolToString(bool value)
        {
            if (value == true)
                return "true";
            else
                return "false";
        }

        /// <summary>
        /// Case-sensitive: only the exact text true, as written by BoolToString, gives true. True
        /// or TRUE give false.
        /// </summary>
        public static bool StringToBool(string value)
        {
            return (value == "true");
        }

        /// <summary>
        /// Reads only the first 19 characters (yyyy-MM-ddTHH:mm:ss), so the zone offset written by
        /// DateTimeToString is dropped and the clock time is taken as written. Empty text gives
        /// DateTime.MinValue, mirroring DateTimeToString. Non-empty text shorter than 19 characters
        /// throws.
        /// </summary>
        public static DateTime StringToDateTime(string value)
        {
            if (value == "") return DateTime.MinValue;
            return DateTime.Parse(value.Substring(0, 19), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// DateTime.MinValue becomes empty text. Otherwise the output looks like
        /// yyyy-MM-ddTHH:mm:ss, followed by a +hh:mm offset from the value's time zone when
        /// includeTimeZone is set.
        /// </summary>
        public static string DateTimeToString(DateTime value, bool includeTimeZone = true)
        {
            if (value == DateTime.MinValue) return "";
            if (includeTimeZone)
                return value.ToString(@"yyyy-MM-ddTHH\:mm\:sszzz");
            else
                return value.ToString(@"yyyy-MM-ddTHH\:mm\:ss");
        }

        /// <summary>
        /// Trims slashes of either kind at the joint only, so exactly one backslash separates the
        /// parts: a\ and /b give a\b. Slashes at the outer ends are kept, and an empty right part
        /// leaves a trailing backslash.
        /// </summary>
        public static string CombinePathsWindows(string leftPath, string rightPath)
        {
            leftPath = leftPath.TrimEnd('\\', '/');
            rightPath = rightPath.TrimStart('\\', '/');
            return leftPath + @"\" + rightPath;
        }

        /// <summary>
        /// Joins from the right: second and third are combined first, then first is combined with
        /// that result.
        /// </summary>
        public static string CombinePathsWindows(string firstPath, string secondPath, string thirdPath)
        {
            return CombinePathsWindows(firstPath, CombinePathsWindows(secondPath, thirdPath));
        }

        public static string CombinePathsWindows(string firstPath, string secondPath, string thirdPath, string fourthPath)
        {
            return CombinePathsWindows(firstPath, CombinePathsWindows(secondPath, thirdPath, fourthPath));
        }

        /// <summary>
        /// Same as CombinePathsWindows but joins with a forward slash: a\ and /b give a/b.
        /// </summary>
        public static string CombinePathsUnix(this string leftPath, string rightPath)
        {
            leftPath = leftPath.TrimEnd('\\', '/');
            rightPath = rightPath.TrimStart('\\', '/');
            return leftPath + @"/" + rightPath;
        }

        public static string CombinePathsUnix(string firstPath, string secondPath, string thirdPath)
        {
            return CombinePathsUnix(firstPath, CombinePathsUnix(secondPath, thirdPath));
        }

        public static string CombinePathsUnix(string firstPath, string secondPath, string thirdPath, string fourthPath)
        {
            return CombinePathsUnix(firstPath, CombinePathsUnix(secondPath, thirdPath, fourthPath));
        }

        /// <summary>
        /// Lowercases the name, then keeps a to z, 0 to 9, underscores, hyphens and, if allowDot is
        /// set, dots. The letters ä, ö, ü and ß become two letters each, spaces become hyphens, and
        /// any other character becomes an underscore. For example, Größe 1.jpg with allowDot false
        /// gives groesse-1_jpg.
        /// </summary>
        public static string SafeFilename(string filename, bool allowDot)
        {
            String tempFilename = filename.ToLower();
            StringBuilder result = new StringBuilder();
            Dictionary<char, string> specialChars = new Dictionary<char, string>()
                {
                    {'ä', "ae" },
                    {'ö', "oe" },
                    {'ü', "ue" },
                    {'ß', "ss" },
                    {' ', "-" }
                };
            for (int i = 0; i < tempFilename.Length; i++)
            {
                char c = tempFilename[i];
                if (c >= 'a' && c <= 'z' || c >= '0' && c <= '9' || (allowDot && c == '.') || c == '_' || c == '-')
                    result.Append(c);
                else
                    if (specialChars.ContainsKey(c))
                        result.Append(specialChars[c]);
                    else
                        result.Append('_');
            }
            return result.ToString();
        }

        /// <summary>
        /// Reorders items in place. First come the items whose ObjectUID appears in the
        /// space-separated sortManual, in that order. Then come the rest, in the order set by
        /// NGObjectNamed.ComparerCreationDate. Unknown or repeated UIDs are skipped, because each
        /// match is taken out of temp. Example: items a, b, c with sortManual "b a" give b, a, c.
        /// </summary>
        public static void SortItems<T>(List<T> items, string sortManual) where T : NGObjectNamed
        {
            // The copy is needed because items is cleared and then refilled from it.
            List<T> temp = items.ToList<T>();
            temp.Sort(new NGObjectNamed.ComparerCreationDate());
            items.Clear();
            foreach (string sorted in sortManual.Split(' '))
            {
                foreach (T check in temp)
                    if (check.ObjectUID == sorted)
                    {
                        items.Add(check);
                        // Removing an element inside the foreach works here only because break
                        // leaves the loop straight away.
                        temp.Remove(check);
                        break;
                    }
            }
            foreach (T check in temp)
                items.Add(check);
        }

        /// <summary>
        /// Returns the seconds since the Unix epoch on the local clock as lowercase hex. The value
        /// is raised when needed so that each call in the process gets a larger number than the
        /// last: two calls in the same second give consecutive values, and a clock set backwards
        /// still moves forward.
        /// </summary>
        public static string CreateLocalUIDShort()
        {
            DateTime t = new DateTime(1970, 1, 1);
            TimeSpan span = new TimeSpan(DateTime.Now.Ticks - t.Ticks);
            // Math.Max keeps the value from dropping below the last one issued, and the loop below
            // adds one when the two are equal.
            int secondsNow = Math.Max((int)span.TotalSeconds, lastTotalSeconds);
            while (secondsNow == lastTotalSeconds)
            {
                secondsNow++;
            }
            lastTotalSeconds = secondsNow;
            return secondsNow.ToString("X").ToLowerInvariant();
        }

        /// <summary>
        /// Builds a w followed by 31 hex digits: local time as year (3 digits), month (1), day (2),
        /// hour (2), minute (2), second (2) and millisecond (5), then seven random two-digit
        /// blocks. Each time field has a fixed width, so UIDs made later sort after earlier ones in
        /// ordinal comparison.
        /// </summary>
        public static string CreateLocalUIDLong()
        {
            DateTime now = DateTime.Now;
            StringBuilder val = new StringBuilder();
            val.Append("w");
            val.Append(HexBlock(now.Year, 3));
            val.Append(HexBlock(now.Month, 1));
            val.Append(HexBlock(now.Day, 2));
            val.Append(HexBlock(now.Hour, 2));
            val.Append(HexBlock(now.Minute, 2));
            val.Append(HexBlock(now.Second, 2));
            val.Append(HexBlock(now.Millisecond, 5));
            for (int i = 0; i < 7; i++)
            {
                val.Append(HexBlock(rnd.Next(0, 255), 2));
            }
            return val.ToString();
        }

        /// <summary>
        /// Builds a string of the given length from lowercase letters and digits, using a Random
        /// created for this call instead of the shared rnd.
        /// </summary>
        public static string CreateRandomUID(int length)
        {
            Random rnd = new Random();
            StringBuilder val = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                val.Append("abcdefghijklmnopqrstuvwxyz0123456789"[rnd.Next(0, "abcdefghijklmnopqrstuvwxyz0123456789".Length - 1)]);
            }
            return val.ToString();
        }

        /// <summary>
        /// Lowercase hex, left-padded with zeros to at least lenght digits: 10 with a length of 2
        /// gives 0a. Longer values are not cut off.
        /// </summary>
        private static string HexBlock(int value, int lenght)
        {
            return value.ToString("X").PadLeft(lenght, '0').ToLowerInvariant();
        }

        /// <summary>
        /// Writes the character codes of the first 14 characters of id as two hex digits each, then
        /// pads with 00 up to 28 digits. Prefix w001 and id ab give w0016162 followed by 24 zeros.
        /// Characters beyond the fourteenth are ignored.
        /// </summary>
        public static string IdToUID(string prefix, string id)
        {
            StringBuilder val = new StringBuilder(prefix);
            for (int i = 0; i < 14; i++)
                if (i > id.Length - 1)
                    val.Append("00");
                else
                {
                    byte c = (byte)id[i];
                    val.Append(c.ToString("X2").ToLowerInvariant());
                }
            return val.ToString();
        }

        /// <summary>
        /// Takes the four two-character pieces after the leading w (positions 1 to 8) as nested
        /// folders, then adds the full uid as the last level. For example, w0123456789... gives
        /// \01\23\45\67\w0123456789.... The uid must have at least 9 characters.
        /// </summary>
        public static string PathForUIDWindows(string uid)
        {
            // CombinePathsWindows trims this lone backslash to empty and then adds one back, so
            // the path starts with a single backslash.
            string path = @"\";
            for (int i = 1; i < 9; i += 2)
            {
                path = CombinePathsWindows(path, uid.Substring(i, 2));
            }
            path = CombinePathsWindows(path, uid);
            return path;
        }

        /// <summary>
        /// Same layout as PathForUIDWindows but with forward slashes, for example /01/23/45/67/
        /// followed by the uid.
        /// </summary>
        public static string PathForUIDUnix(string uid)
        {
            string path = @"/";
            for (int i = 1; i < 9; i += 2)
            {
                path = CombinePathsUnix(path, uid.Substring(i, 2));
            }
            path = CombinePathsUnix(path, uid);
            return path;
        }

        /// <summary>
        /// Enum.GetName returns null when value is not a named member, for example a combined flags
        /// value.
        /// </summary>
        public static string EnumToString(this Enum value)
        {
            return Enum.GetName(value.GetType(), value);
        }

        /// <summary>
        /// Enum.TryParse is case-sensitive in this overload. It also accepts numeric text, even a
        /// number that is not a defined member. Null or unmatched text gives defaultValue.
        /// </summary>
        public static T StringToEnum<T>(this string value, T defaultValue) where T : struct
        {
            T result;
            if (Enum.TryParse(value, out result))
                return result;
            else
                return defaultValue;
        }

        public static string UnixPathToWindowsPath(string unixPath)
        {
            return unixPath.Replace('/', '\\');
        }

        public static string WindowsPathToUnixPath(string windowsPath)
        {
            return windowsPath.Replace('\\', '/');
        }

        /// <summary>
        /// Replaces backslashes with the running platform's separator, so the Windows-style cache
        /// paths also resolve on other systems.
        /// </summary>
        public static string WindowsPathToLocalPath(string windowsPath)
        {
            return windowsPath.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Creates each level of a backslash-separated path below baseFolder, one level at a time.
        /// Empty pieces from leading, trailing or doubled backslashes are skipped.
        /// </summary>
        public static void RecursiveCreateFolder(string baseFolder, string path)
        {
            if (!Directory.Exists(baseFolder)) throw new Exception("Base folder does not exist");

            string[] folders = path.Split('\\');
            string actualPath = baseFolder;
            foreach (string folder in folders)
            {
                if (folder != "")
                {
                    actualPath = NG.CombinePathsWindows(actualPath, folder);
                    Directory.CreateDirectory(actualPath);
                }
            }
        }

        /// <summary>
        /// Returns the text before the first separator, or the whole value if there is none: a:b:c
        /// with ':' gives a.
        /// </summary>
        public static string LeftOfSeparator(this string value, char separator)
        {
            int sep = value.IndexOf(separator);
            if (sep == -1)
                return value;
            else
                return value.Substring(0, sep);
        }

        /// <summary>
        /// Replaces &amp; first so that the entities added by the later steps are not escaped
        /// again. With another order, &lt; would end up as &amp;amp;lt;.
        /// </summary>
        public static string Escape(string data)
        {
            return data
                .Replace("&", "&amp;")
                .Replace("<", "&lt;")
                .Replace(">", "&gt;")
                .Replace("\"", "&quot;")
                .Replace("'", "&apos;");
        }

        /// <summary>
        /// Does nothing for an empty path. Otherwise it converts the path below basePath to local
        /// separators and creates it along with any missing parent folders.
        /// </summary>
        public static void CreateObjectStoreFolder(string path, string basePath)
        {
            if (path == string.Empty) return;
            var folderPath = WindowsPathToLocalPath(CombinePathsWindows(basePath, path));
            if (!Directory.Exists(folderPath))
                Directory.CreateDirectory(folderPath);
        }

        public static void CreateObjectStoreFolder(string path, NGSession session)
        {
            CreateObjectStoreFolder(path, session.ProjectCacheFolder);
        }

        /// <summary>
        /// Downloads a file into the session's project cache only when the server copy is complete,
        /// the local copy is missing and a file name is set. Otherwise it does nothing and returns
        /// false. Data first goes to the final path plus .part and is moved to the final name
        /// afterwards. Errors from the request or the file calls are not caught and reach the
        /// caller.
        /// </summary>
        public static bool DownloadFile(NGFileData fileData, NGSession session, NGQueuedTaskWithProgress.ProgressDelegate progress)
        {
            if (fileData.StateServer == NGFileData.States.Complete && fileData.StateLocalCache == NGFileData.States.Missing && fileData.Filename != "")
            {
                string localPath = WindowsPathToLocalPath(CombinePathsWindows(session.ProjectCacheFolder, fileData.PathWindows, fileData.Filename));
                string tempPath = localPath + ExtensionPart;
                // The URL uses the Unix-style object path, while the local copy uses the
                // Windows-style path converted for this platform.
                string url = CombinePathsUnix(session.StoreURL, fileData.Path, fileData.Filename);

                CreateObjectStoreFolder(fileData.PathWindows, session);
                // Any old file at the final path is removed first, because File.Move throws if its
                // target exists.
                if (File.Exists(localPath))
                    File.Delete(localPath);
                HttpPostRequest htr = new HttpPostRequest();
                htr.Method = HttpPostRequest.RequestMethod.MethodGet;
                htr.Url = url;
                if (progress != null)
                    htr.BytesRead += delegate (int br, ref bool c)
                    {
                        // The cast to double avoids integer division: 512 bytes read out of a
                        // SizeServer of 2048 reports 25. The cancel flag c is passed by reference
                        // to the progress callback.
                        progress((int)((double)br / fileData.SizeServer * 100), null, ref c);
                    };
                // A leftover part file from an earlier attempt is removed before writing.
                if (File.Exists(tempPath))
                    File.Delete(tempPath);
                htr.ExecutePost(tempPath);
                File.Move(tempPath, localPath);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns sha2: followed by the hex SHA-256 digest of value with Salt appended. HashPublic
        /// does the same with SaltPublic.
        /// </summary>
        public static string Hash(string value)
        {
            return "sha2:" + SHA256(value + Salt);
        }

        public static string HashPublic(string value)
        {
            return "sha2:" + SHA256(value + SaltPublic);
        }
        /// <summary>
        /// Turns each comma into the character reference &amp;#44;, which UnEscapeComma turns back.
        /// EscapePipe and EscapeTilde below work the same way for | and ~.
        /// </summary>
        public static string EscapeComma(this string value)
        {
            return value.Replace(",", "&#44;");
        }

        public static string UnEscapeComma(this string value)
        {
            return value.Replace("&#44;", ",");
        }

        public static string EscapePipe(string value)
        {
            return value.Replace("|", "&#124;");
        }

        public static string UnEscapePipe(string value)
        {
            return value.Replace("&#124;", "|");
        }

        public static string EscapeTilde(string value)
        {
            return value.Replace("~", "&#126;");
        }

        public static string UnEscapeTilde(string value)
        {
            return value.Replace("&#126;", "~");
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of input and returns the digest as 64 lowercase hex digits.
        /// </summary>
        public static string SHA256(string input)
        {
            using (System.Security.Cryptography.SHA256 sha256Hash = System.Security.Cryptography.SHA256.Create())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(input);
                byte[] hash = sha256Hash.ComputeHash(bytes);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("X2"));
                }
                return sb.ToString().ToLowerInvariant();
            }
        }

        /// <summary>
        /// Downloads url as UTF-8 text, sending this program's user agent, and parses the text as
        /// XML. Network and parse errors are passed on to the caller.
        /// </summary>
        public static XDocument LoadDocumentFromServer(string url)
        {
            WebClient wc = new WebClient();
            wc.Headers[HttpRequestHeader.UserAgent] = UserAgent;
            wc.Headers[HttpRequestHeader.Accept] = "*/*";
            wc.Encoding = System.Text.Encoding.UTF8;
            string sxml = wc.DownloadString(url);
            return XDocument.Parse(sxml);
        }

        /// <summary>
        /// Accepts a plugin file only if the product name in its version resource equals
        /// CompatibleProduct exactly. A missing file or any other error gives false.
        /// </summary>
        public static bool IsCompatibleAssembly(string pluginDLL)
        {
            try
            {
                FileVersionInfo fv = FileVersionInfo.GetVersionInfo(pluginDLL);
                if (fv.ProductName == CompatibleProduct) return true;
                return false;
            }
            catch (Exception)
            {
            }
            return false;
        }

    }
}
