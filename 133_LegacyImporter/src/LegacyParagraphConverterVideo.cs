/*
 * Converts a Movie-type legacy paragraph into a video paragraph. It uses the first "movie" tag
 * whose uid maps to an imported download with a filename ending in "mp4". That tag's autostart and
 * nocontrolbar flags set the playback options, and the paragraph is saved and returned at once.
 */
using System;
using NGPluginParagraphVideoNS;
using ZalvaRo;

namespace LegacyImporter
{
    public class LegacyParagraphConverterVideo : LegacyParagraphConverter
    {
        NGObjectController<NGPluginParagraphVideo> controller;

        public LegacyParagraphConverterVideo(LegacyProjectImporter projectImporter)
            : base(projectImporter)
        {
            controller = new NGObjectController<NGPluginParagraphVideo>(projectImporter.Session);
        }

        public override LegacyParagraphConverterResults Convert(LegacyParagraph legacyParagraph, string parentUid, string pageUID)
        {
            // If no tag qualifies, nothing is saved and null is returned, the same as for a
            // non-movie paragraph.
            if (legacyParagraph.ParagraphType == LegacyParagraph.ParagraphTypes.Movie)
            {
                LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();

                NGPluginParagraphVideo paragraph = new NGPluginParagraphVideo();
                SetDefaultProperties(legacyParagraph, paragraph, parentUid);

                CCMLScript script = new CCMLScript(legacyParagraph.Text);

                foreach (CCMLTag tag in script.GetAllTags())
                {
                    if (tag.BaseTag == "movie")
                    {
                        LegacyObjectMatch match = ProjectImporter.Matches.FindByLegacyUid(tag.GetAttributeValue("uid", ""));
                        if (match != null)
                        {
                            NGDownload download = match.ImportedObject as NGDownload;
                            // The extension check ignores case, so "clip.MP4" passes.
                            if (download != null && download.File.Filename.EndsWith("mp4", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // Options only ever move away from their defaults, turning
                                // AutoPlay on or Controls off. Absent attributes leave the
                                // defaults in place.
                                if (tag.GetAttributeValueBool("autostart", false))
                                {
                                    paragraph.AutoPlay = true;
                                }
                                if (tag.GetAttributeValueBool("nocontrolbar", false))
                                {
                                    paragraph.Controls = false;
                                }

                                paragraph.MP4 = download.ObjectUID;
                                controller.Save(paragraph, true, false, false, false, true);

                                results.Add(paragraph);
                                // Returning inside the loop means any later movie tags are ignored
                                // once one succeeds.
                                return results;
                            }
                        }
                    }
                }
            }
            return null;
        }
    }
}
