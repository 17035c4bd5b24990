/*
 * Runs an object search on the server and returns the matches as NGSearchObjectsItem entries.
 * SearchObjects creates a fresh item list, keeps the settings and calls RestCall. SaveRequest
 * writes the criteria, the per-type search settings and the result limit after the base request
 * content, and LoadResponse walks the items/item elements and builds one entry from each. An entry
 * takes its UID, class and found-in value from attributes, and its caption, summary, name, plugin
 * name and id from child elements.
 */
using System.Collections.Generic;
using System.Xml;

namespace ZalvaRo
{
    public class NGRestSearchObjects : NGRestObjectBase
    {
        private const string NodeCaption = "caption";
        private const string NodeSummary = "summary";
        private const string NodePluginname = "pluginname";
        private const string ModeCaption = "caption";
        private const string ModeSummary = "summary";
        private const string ModeName = "name";

        private const string NodeSearchTopics = "searchtopics";
        private const string NodeSearchPages = "searchpages";
        private const string NodeSearchParagraphs = "searchparagraphs";
        private const string NodeSearchPictures = "nodesearchpictures";
        private const string NodeSearchDownloads = "searchdownloads";
        private const string NodeSearchProducts = "searchproducts";
        private const string NodeLimitCount = "limitcount";

        private const string NodeCriteria = "criteria";
        private const string NodeItems = "items";
        private const string NodeItem = "item";
        private const string NodeFoundIn = "foundin";
        private const string NodeId = "id";

        private NGSearchObjectsSettings searchSettings;
        private List<NGSearchObjectsItem> items;

        protected override bool SaveRequest()
        {
            base.SaveRequest();

            // Every setting is written on each call, in this fixed order.
            NGRest.AddElement(RequestDocument.DocumentElement, NodeCriteria, searchSettings.Criteria);
            NGRest.AddElement(RequestDocument.DocumentElement, NodeSearchTopics, searchSettings.SearchTopics);
            NGRest.AddElement(RequestDocument.DocumentElement, NodeSearchPages, searchSettings.SearchPages);
            NGRest.AddElement(RequestDocument.DocumentElement, NodeSearchParagraphs, searchSettings.SearchParagraphs);
            NGRest.AddElement(RequestDocument.DocumentElement, NodeSearchPictures, searchSettings.SearchPictures);
            NGRest.AddElement(RequestDocument.DocumentElement, NodeSearchDownloads, searchSettings.SearchDownloads);
            NGRest.AddElement(RequestDocument.DocumentElement, NodeSearchProducts, searchSettings.SearchProducts);
            NGRest.AddElement(RequestDocument.DocumentElement, NodeLimitCount, searchSettings.LimitCount);

            return true;
        }

        protected override string GetAction()
        {
            return ActionSearchObjects;
        }

        protected override void LoadResponse()
        {
            // Only items children of the root are read; item elements anywhere else are ignored.
            foreach (XmlElement node in ResponseDocument.DocumentElement.ChildNodes)
            {
                if (node.Name == NodeItems) LoadItemsNode(node);
            }
        }

        private void LoadItemsNode(XmlElement itemsNode)
        {
            foreach (XmlElement node in itemsNode.ChildNodes)
            {
                if (node.Name == NodeItem) LoadItemNode(node);
            }
        }

        private void LoadItemNode(XmlElement itemNode)
        {
            NGSearchObjectsItem item = new NGSearchObjectsItem();
            item.ObjectUID = itemNode.GetAttribute(NodeObjectUID);
            // NGUnknown is passed as the value to use when the class attribute does not map to the
            // enum.
            item.ObjectClass = NG.StringToEnum<NGSearchObjectsItem.ObjectClasses>(itemNode.GetAttribute(NodeClass),NGSearchObjectsItem.ObjectClasses.NGUnknown );
            item.ParseFoundIn(itemNode.GetAttribute(NodeFoundIn));

            // Children are matched by element name; unknown ones are ignored, and a repeated one
            // overwrites the earlier value, so the last caption wins.
            foreach (XmlElement node in itemNode.ChildNodes)
            {
                if (node.Name == NodeCaption) item.Caption = node.InnerText;
                if (node.Name == NodeSummary) item.Summary = node.InnerText;
                if (node.Name == ModeName) item.Name = node.InnerText;
                if (node.Name == NodePluginname) item.Pluginname = node.InnerText;
                if (node.Name == NodeId) item.Id = node.InnerText;
            }

            // Entries are appended in response order to the list SearchObjects created.
            items.Add(item);
        }

        public List<NGSearchObjectsItem> SearchObjects(NGSearchObjectsSettings searchSettings)
        {
            // The list must exist before RestCall because LoadItemNode appends to it; creating it
            // here also keeps results of an earlier search out of this one.
            items = new List<NGSearchObjectsItem>();
            this.searchSettings = searchSettings;
            RestCall();

            return items;
        }
    }
}
