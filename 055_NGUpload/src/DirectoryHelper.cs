/*
 * Splits slash-separated paths into segments and rebuilds them, and the two-path constructor
 * builds a relative path from one folder to another. The Path setter is the only place Parts is
 * filled; Depth and the Path getter are derived from Parts.
 */
using System;
using System.Linq;
using System.Text;

namespace NGUpload
{
	public class DirectoryHelper
	{
		public string[] Parts
		{
			get;
			private set;
		}

		public DirectoryHelper(string path)
		{
			Path = path;
		}

		/// <summary>
		/// Skips the leading segments both paths share (compared case-insensitively), adds one
		/// "../" for each remaining start segment, then appends the remaining target segments; e.g.
		/// start "a/b/c" and target "A/x" share 1 segment, giving "../../x".
		/// </summary>
		public DirectoryHelper(string startPath, string targetPath)
		{
			DirectoryHelper startPath1 = new DirectoryHelper(startPath);
			DirectoryHelper targetPath1 = new DirectoryHelper(targetPath);

			int p = 0;
			for (; p < startPath1.Depth; p++)
			{
				if (p < targetPath1.Depth)
				{
					if (!targetPath1.Parts[p].Equals(startPath1.Parts[p], StringComparison.InvariantCultureIgnoreCase))
					{
						break;
					}
				}
				else
				{
					break;
				}
			}

			StringBuilder sb = new StringBuilder();

			// add stepback to bring us at same directory level
			for (int k = p; k < startPath1.Depth; k++)
			{
				sb.Append("../");
			}

			for (int k = p; k < targetPath1.Depth; k++)
			{
				sb.Append(targetPath1.Parts[k] + "/");
			}

			// Drops the trailing slash; two equal paths leave the builder empty and give "".
			if (sb.Length > 0)
			{
				sb.Length--;
			}

			Path = sb.ToString();
		}

		public int Depth
		{
			get
			{
				return Parts.Length;
			}
		}

		public string Path
		{
			get
			{
				return string.Join("/", Parts);
			}
			set
			{
				// Trim removes every leading and trailing slash, so an empty or all-slash value
				// yields zero parts rather than one empty part.
				string path = value.Trim(new char[] { '/' });

				if (path == "")
				{
					Parts = new string[0];
					return;
				}

				Parts = path.Split(new char[] { '/' });
			}
		}

		public static string ExtractFilename(string path)
		{
			int i = path.LastIndexOf("/");

			if (i == -1)
			{
				return path;
			}

			return path.Substring(i + 1);
		}

		/// <summary>
		/// Returns "" when the path contains no slash.
		/// </summary>
		public static string ExtractFolder(string path)
		{
			int i = path.LastIndexOf("/");

			if (i == -1)
			{
				return "";
			}

			return path.Substring(0, i);
		}
	}
}
