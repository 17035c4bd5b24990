/*
 * Settings record for the blog-head plugin, holding only the author list as a localized XML
 * string.
 */
using ZalvaRo;

namespace NGPluginParagraphBlogHeadNS
{
    [NGObjectMapped("NGBlogHeadSettings")]
    public class NGBlogHeadSettings : NGSetting
    {
        public const string DomainBlogHeadSettings = "paragraphbloghead";

        /// <summary>
        /// the xml-encoded list of authors
        /// </summary>
        [NGObjectMappedPropertyAttribute("authors", NGProperty.PropertyTypes.TypeText, Domain = DomainBlogHeadSettings, Localized = true)]
        public string Authors { get; set; }

        public NGBlogHeadSettings()
            : base()
        {
            this.Id = "bloghead";
            // An empty string is what Authors.FromString takes as "no saved authors", leaving only
            // the default author.
            this.Authors = "";
        }
    }
}
