/*
 * Walks the legacy topic tree depth-first, importing each sidebar into the sidebar stream of its
 * topic's index page. Topics without a sidebar get the index page of the nearest ancestor that has
 * one as their template, and topics above any sidebar are left unchanged. Pages and topic matches
 * must be imported beforehand. A failure reports the topic and skips its whole subtree, and
 * cancellation is checked at each topic.
 */
using System;
using ZalvaRo;


namespace LegacyImporter
{
    public class LegacySidebarImporter : LegacyObjectImporter
    {
        #region Fields

        NGObjectController<NGTopic> topicController;
        #endregion Fields


        #region Constructors

        public LegacySidebarImporter(LegacyProjectImporter projectImporter) : base(projectImporter)
        {
            topicController = new NGObjectController<NGTopic>(projectImporter.Session);
        }

        #endregion Constructors


        #region Methods

        public void ImportSidebars(LegacyTopic legacyTopic)
        {
            ImportSidebars("", legacyTopic);
        }


        private void ImportSidebars(string inheritPage, LegacyTopic legacyTopic)
        {
            try
            {
                if (ProjectImporter.Token.IsCancellationRequested) return;

                if (legacyTopic.HasSidebar)
                {
                    ImportedPage importedPage = ProjectImporter.Pages.FindByLegacyUid(legacyTopic.UidIndex);
                    ProjectImporter.ParagraphImporter.ImportParagraphs(legacyTopic, importedPage.ParagraphStreamSidebar);
                    // This page becomes the template inherited by all descendants until one of
                    // them has its own sidebar.
                    inheritPage = importedPage.Page.ObjectUID;
                }
                else if (inheritPage != "")
                {
                    LegacyObjectMatch match = ProjectImporter.Matches.FindByLegacyUid(legacyTopic.Uid);

                    if (match != null)
                    {
                        NGTopic topic = match.ImportedObject as NGTopic;
                        topic.TemplateUID = inheritPage;
                        topicController.Save(topic, true, false, false, false, true);
                    }
                }

                foreach (LegacyTopic subTopic in legacyTopic.Topics)
                {
                    // The inherited page is passed by value, so siblings do not see each other's
                    // changes.
                    ImportSidebars(inheritPage, subTopic);
                }
            }
            catch (Exception ex)
            {
                ProjectImporter.OnObjectImportFailed(new LegacyObjectException(legacyTopic, ex.Message, ex));
            }
        }

        #endregion Methods
    }
}
