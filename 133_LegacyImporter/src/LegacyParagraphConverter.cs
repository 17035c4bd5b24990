/*
 * Base class for converters that each turn one legacy paragraph into new paragraph objects.
 * Subclasses implement Convert and call SetDefaultProperties first, which copies the caption, the
 * parent and the visibility.
 */
using ZalvaRo;

namespace LegacyImporter
{
    public abstract class LegacyParagraphConverter
    {
        public LegacyProjectImporter ProjectImporter { get; private set; }

        public abstract LegacyParagraphConverterResults Convert(LegacyParagraph paragraph, string parentUid, string pageUID);

        public LegacyParagraphConverter(LegacyProjectImporter projectImporter)
        {
            ProjectImporter = projectImporter;
        }

        /// <summary>
        /// Visible is inverted here because the target paragraph stores a Hide flag instead.
        /// </summary>
        protected void SetDefaultProperties(LegacyParagraph legacyParagraph, NGPluginParagraph paragraph, string parentUid)
        {
            paragraph.Caption = legacyParagraph.Caption;
            paragraph.ParentUID = parentUid;
            paragraph.Hide = !legacyParagraph.Visible;
        }
    }
}
