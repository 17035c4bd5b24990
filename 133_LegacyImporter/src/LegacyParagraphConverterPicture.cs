/*
 * Converts a Picture-type legacy paragraph by parsing its text as CCML and reading every "picture"
 * tag. The legacy uid is mapped to the new picture uid, and the zoom attributes choose the click
 * behaviour. The paragraph is saved once after all tags are read, so values from later picture
 * tags overwrite those set by earlier ones.
 */
using ZalvaRo;

using NGPluginParagraphPictureNS;

namespace LegacyImporter
{
    public class LegacyParagraphConverterPicture : LegacyParagraphConverter
    {
        NGObjectController<NGPluginParagraphPicture> controller;

        public LegacyParagraphConverterPicture(LegacyProjectImporter projectImporter)
            : base(projectImporter)
        {
            controller = new NGObjectController<NGPluginParagraphPicture>(projectImporter.Session);
        }

        public override LegacyParagraphConverterResults Convert(LegacyParagraph legacyParagraph, string parentUid, string pageUID)
        {
            if (legacyParagraph.ParagraphType == LegacyParagraph.ParagraphTypes.Picture)
            {
                LegacyParagraphConverterResults results = new LegacyParagraphConverterResults();
                NGPluginParagraphPicture paragraph = new NGPluginParagraphPicture();
                SetDefaultProperties(legacyParagraph, paragraph, parentUid);

                CCMLScript script = new CCMLScript(legacyParagraph.Text);

                foreach (CCMLTag tag in script.GetAllTags())
                {
                    if (tag.BaseTag == "picture")
                    {
                        // A missing uid attribute is passed to LegacyUidToUid as an empty string.
                        paragraph.PictureUID = ProjectImporter.Matches.LegacyUidToUid(tag.GetAttributeValue("uid", ""));

                        string zoommode = tag.GetAttributeValue("zoommode", "");
                        string zoomuid = tag.GetAttributeValue("zoomuid", "");
                        string zoomurl = tag.GetAttributeValue("zoomurl", "");
                        // With zoommode "link", zoomurl is applied after zoomuid. When both are
                        // present, the external URL is the link that remains.
                        if (zoommode == "link")
                        {
                            if (zoomuid != "")
                            {
                                paragraph.ClickBehaviour = NGPicture.PictureClickBehaviours.Link;
                                paragraph.SelectedLink = new NGLink(ProjectImporter.GetLinkForUid(zoomuid));
                            }
                            if (zoomurl != "")
                            {
                                paragraph.ClickBehaviour = NGPicture.PictureClickBehaviours.Link;
                                paragraph.SelectedLink = new NGLink(zoomurl);
                            }
                        }
                        // Any other zoommode, an empty one included, leaves the paragraph's
                        // default click behaviour in place.
                        if (zoommode == "nozoom")
                        {
                            paragraph.ClickBehaviour = NGPicture.PictureClickBehaviours.DoNothing;
                        }
                    }
                }

                // The paragraph is saved even when no picture tag was found, in which case
                // PictureUID is left unset.
                controller.Save(paragraph, true, false, false, false, true);
                results.Add(paragraph);
                return results;
            }
            else
            {
                return null;
            }
        }
    }
}
