/*
 * Converts an HTML-type legacy paragraph into either a PHP paragraph or an HTML paragraph. The
 * paragraph is saved through the matching controller and returned as the only entry in the
 * results. Any other paragraph type returns null.
 */
using ZalvaRo;

using NGPluginParagraphHTMLNS;
using NGPluginParagraphPHPNS;

namespace LegacyImporter
{
    public class LegacyParagraphConverterHTML : LegacyParagraphConverter
    {
        /// <summary>
        /// Both controllers are built in the constructor from the importer's session, and each call
        /// uses only one of them.
        /// </summary>
        NGObjectController<NGPluginParagraphHTML> controllerHTML;
        NGObjectController<NGPluginParagraphPHP> controllerPHP;

        public LegacyParagraphConverterHTML(LegacyProjectImporter projectImporter)
            : base(projectImporter)
        {
            controllerHTML = new NGObjectController<NGPluginParagraphHTML>(projectImporter.Session);
            controllerPHP = new NGObjectController<NGPluginParagraphPHP>(projectImporter.Session);
        }

        public override LegacyParagraphConverterResults Convert(LegacyParagraph legacyParagraph, string parentUid, string pageUID)
        {
            if (legacyParagraph.ParagraphType == LegacyParagraph.ParagraphTypes.Html)
            {
                LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
                // Entities are removed once here, so the same decoded text is both tested and
                // stored in either branch.
                string htmlContent = CCMLTag.RemoveEntities(legacyParagraph.Text);

                // PHP is chosen only when ServerScript is set and the trimmed text begins with
                // "<?". For example, "  <?php echo 1; ?>" with ServerScript false still becomes an
                // HTML paragraph.
                if (legacyParagraph.ServerScript && htmlContent.Trim().StartsWith("<?"))
                {
                    NGPluginParagraphPHP paragraph = new NGPluginParagraphPHP();
                    SetDefaultProperties(legacyParagraph, paragraph, parentUid);

                    paragraph.Code = htmlContent;
                    controllerPHP.Save(paragraph, true, false, false, false, true);
                    results.Add(paragraph);
                }
                else
                {
                    NGPluginParagraphHTML paragraph = new NGPluginParagraphHTML();
                    SetDefaultProperties(legacyParagraph, paragraph, parentUid);

                    paragraph.HTML = htmlContent;
                    controllerHTML.Save(paragraph, true, false, false, false, true);
                    results.Add(paragraph);
                }

                return results;
            }
            else
            {
                return null;
            }
        }
    }
}
