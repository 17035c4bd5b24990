/*
 * Imports a legacy topic tree into NG topics. ImportTopics treats an existing topic loaded from
 * parentUid as the root, records the match, imports the children recursively, and then updates and
 * saves the root. Each subtopic is saved first, then matched and its pages imported, then its own
 * children are imported, and finally it is saved again with its manual sort order. Failures are
 * reported per topic, and the loop goes on with the next sibling. Cancellation is checked before
 * each sibling.
 */
using System;
using LegacyImporter;
using ZalvaRo;

namespace LegacyImporter
{
    public class LegacyTopicImporter : LegacyObjectImporter
    {
        private NGObjectController<NGTopic> controller;

        public LegacyTopicImporter(LegacyProjectImporter projectImporter) : base(projectImporter)
        {
            this.controller = new NGObjectController<NGTopic>(projectImporter.Session);
        }

        public void ImportTopics(string parentUid, LegacyTopic legacyTopic)
        {
            // The root is not created here; an existing topic is loaded from parentUid and then
            // overwritten with the legacy root's caption and summary.
            NGTopic topic = this.controller.Load(parentUid, "", true, true, true);

            // The match is recorded before the subtopics are imported, and the root's sort order
            // is set only after they are done.
            this.ProjectImporter.Matches.Add(legacyTopic, topic);
            this.ImportSubTopics(parentUid, legacyTopic.Topics);

            topic.SortManualTopics = this.SortManual(legacyTopic.Topics);
            topic.Caption = legacyTopic.Caption;
            topic.Summary = CCMLTag.PlainTextToHtml(legacyTopic.Summary);
            this.controller.Save(topic, true, false, false, false, true);
        }

        private void ImportSubTopics(string parentUid, UidList<LegacyTopic> legacyTopics)
        {
            // If cancellation is requested, the method returns at once, and topics already saved
            // stay in place.
            if (this.ProjectImporter.Token.IsCancellationRequested) { return; }

            foreach (LegacyTopic subLegacyTopic in legacyTopics)
            {
                try
                {
                    if (this.ProjectImporter.Token.IsCancellationRequested) { return; }

                    NGTopic topic = this.ImportTopic(parentUid, subLegacyTopic);
                    // A null result means ImportTopic already reported a failure, so this
                    // subtopic's children are not imported.
                    if (topic != null)
                    {
                        this.ImportSubTopics(topic.ObjectUID, subLegacyTopic.Topics);
                        topic.SortManualTopics = this.SortManual(subLegacyTopic.Topics);
                        // This second save stores the manual sort order computed after the
                        // subtopic's children were imported.
                        this.controller.Save(topic, true, false, false, false, true);
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures in the recursion or the second save for this subtopic,
                    // reports them, and goes on with the next sibling.
                    this.ProjectImporter.OnObjectImportFailed(new LegacyObjectException(subLegacyTopic, ex.Message, ex));
                }
            }
        }

        private NGTopic ImportTopic(string parentUid, LegacyTopic legacyTopic)
        {
            try
            {
                NGTopic topic = new NGTopic
                {
                    ParentUID = parentUid,
                    Picture = this.ProjectImporter.Matches.LegacyUidToUid(legacyTopic.UidPicture),
                    Caption = legacyTopic.Caption,
                    Summary = CCMLTag.PlainTextToHtml(legacyTopic.Summary),
                    Name = legacyTopic.Filename,
                    Hide = !legacyTopic.Visible
                };

                // Meta tags are set only for non-empty values.
                if (legacyTopic.MetaDescription != "")
                {
                    topic.MetaTags["description"] = legacyTopic.MetaDescription;
                }

                if (legacyTopic.MetaKeywords != "")
                {
                    topic.MetaTags["keywords"] = legacyTopic.MetaKeywords;
                }

                // The topic is saved before its pages are imported, and its ObjectUID is then
                // passed to the page importer as their parent.
                this.controller.Save(topic, true, false, false, false, true);

                this.ProjectImporter.Matches.Add(legacyTopic, topic);
                this.ProjectImporter.PageImporter.ImportPages(legacyTopic, topic.ObjectUID, false);

                return topic;
            }
            catch (Exception ex)
            {
                this.ProjectImporter.OnObjectImportFailed(new LegacyObjectException(legacyTopic, ex.Message, ex));
                return null;
            }
        }
        
        public NGTopic CreateTopic(string caption, string filename, string icon, NGTopic parentTopic)
        {
            NGTopic topic = new NGTopic
            {
                ParentUID = parentTopic == null ? "w0000000000000000000000000000013" : parentTopic.ObjectUID,
                Caption = caption,
                Name = filename,
                Icon = icon
            };
            
            this.controller.Save(topic, true, false, false, false, true);
            return topic;
        }
    }
}
