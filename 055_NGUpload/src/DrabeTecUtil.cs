using System;
using System.Collections.Generic;
using System.Text;

namespace NGUpload
{
	/// <summary>
	/// Fills the server settings into package files marked for parsing: each "%%Name%%" in the
	/// text is replaced by the value stored under Name in the replacements (see
	/// NGUploadController.ParsedFileReplacements); markers without a value stay as they are.
	/// </summary>
	public static class DrabeTecUtil
	{
		private const string Marker = "%%";

		/// <summary>
		/// PHP files take the values inside single-quoted string literals, so backslashes and
		/// single quotes are escaped.
		/// </summary>
		public static string ParseFilePHP(string content, Dictionary<string, string> replacements)
		{
			return Replace(content, replacements, true);
		}

		/// <summary>
		/// .htaccess files take the values as they are.
		/// </summary>
		public static string ParseFileHtaccess(string content, Dictionary<string, string> replacements)
		{
			return Replace(content, replacements, false);
		}

		private static string Replace(string content, Dictionary<string, string> replacements, bool escapePHP)
		{
			StringBuilder sb = new StringBuilder(content);

			foreach (KeyValuePair<string, string> replacement in replacements)
			{
				string value = replacement.Value ?? "";

				if (escapePHP)
				{
					value = value.Replace("\\", "\\\\").Replace("'", "\\'");
				}

				sb.Replace(Marker + replacement.Key + Marker, value);
			}

			return sb.ToString();
		}
	}
}
