/*
 * Describes a project template: display text, a category, an id and file names relative to a
 * Location folder, which the path properties join on demand. CompareTo gives the sort order:
 * templates without an Id first, then by Category, then by Caption.
 */
using System.IO;

namespace ZalvaRo.UI.Project
{
    public class NGProjectTemplate : System.IComparable<NGProjectTemplate>
    {
        public string Caption { get; set; }
        public string Summary { get; set; }
        public string Category { get; set; }
		public string Preview { get; set; }
		public string PreviewBig { get; set; }
        
        public string Id { get; set; }
        public string Location { get; set; }
        public string TemplateFile { get; set; }

        /// <summary>
        /// Returns "" rather than the bare Location when no file name is set; the other two path
        /// properties behave the same.
        /// </summary>
        public string PreviewPath
        {
            get
            {
                if (string.IsNullOrEmpty(Preview))
                {
                    return "";
                }
                return Path.Combine(Location, Preview);
            }
        }

        public string TemplateFilePath
        {
            get 
            {
                if (string.IsNullOrEmpty(TemplateFile))
                {
                    return "";
                }
                return Path.Combine(Location, TemplateFile);
            }
        }

        public string PreviewBigPath
        {
            get
            {
                if (string.IsNullOrEmpty(PreviewBig))
                {
                    return "";
                }
				return Path.Combine(Location, PreviewBig);
            }
        }

        /// <summary>
        /// Every string starts as "", so the path properties and CompareTo can test and combine
        /// values without null checks.
        /// </summary>
        public NGProjectTemplate()
        {
            Caption = "";
            Summary = "";
			Preview = "";
			PreviewBig = "";
            Category = "";
            Id = "";
            Location = "";
            TemplateFile = "";
        }

        /// <summary>
        /// The Id rule is checked first. Example: a template with Id "" and Category "Z" sorts
        /// before one with Id "x" and Category "A". Two templates that both have or both lack an Id
        /// fall through to a culture-sensitive Category comparison, then Caption.
        /// </summary>
        public int CompareTo(NGProjectTemplate other)
        {
            if (Id == "" && other.Id != "")
            {
                return -1;
            }
            if (Id != "" && other.Id == "")
            {
                return 1;
            }
            int categoryCompare = Category.CompareTo(other.Category);
            if (categoryCompare != 0)
            {
                return categoryCompare;
            }
            return Caption.CompareTo(other.Caption);
        }
    }
}
