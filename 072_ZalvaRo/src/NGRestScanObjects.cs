/*
 * Sends a parent UID together with a folder class and an item class, and collects the folder UIDs
 * and item URLs the server returns. ScanObjects sets all three inputs, calls RestCall and returns
 * the result object that LoadResponse fills from the folders and items elements of the response.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ZalvaRo
{
    public class NGRestScanObjects : NGRestObjectBase
    {
        private const string ActionScanObjects = "scanobjects";

        private const string NodeUID = "uid";
        private const string NodeUrl = "url";
        private const string NodeFolders = "folders";
        private const string NodeItems = "items";

        private const string NodeClassFolder = "classfolder";
        private const string NodeClassItem = "classfolderitem";

        /// <summary>
        /// Public, so they can be set directly, but ScanObjects overwrites all three before each
        /// call.
        /// </summary>
        public string ClassFolder = "";
        public string ClassItem = "";
        public string ParentUID = "";

        NGRestScanObjectsResult result;

        protected override bool SaveRequest()
        {
            AddElement(RequestDocument.DocumentElement, NodeClassFolder, ClassFolder);
            AddElement(RequestDocument.DocumentElement, NodeClassItem, ClassItem);

            AddElement(RequestDocument.DocumentElement, NodeParentUID, ParentUID);

            return true;
        }

        protected override void LoadResponse()
        {
            // A new result per response; with no folders or items element both lists stay empty,
            // not null.
            result = new NGRestScanObjectsResult();

            // Only uid children of folders and url children of items are collected; any other
            // element is skipped.
            foreach (XmlElement resultNode in ResponseDocument.DocumentElement.ChildNodes)
            {
                if (resultNode.Name == NodeFolders)
                {
                    foreach (XmlElement node in resultNode.ChildNodes)
                    {
                        if (node.Name == NodeUID) result.FolderUIDs.Add(node.InnerText);
                    }
                }

                if (resultNode.Name == NodeItems)
                {
                    foreach (XmlElement node in resultNode.ChildNodes)
                    {
                        if (node.Name == NodeUrl) result.PageURLs.Add(node.InnerText);
                    }
                }
            }
        }

        protected override string GetAction()
        {
            return ActionScanObjects;
        }

        public NGRestScanObjectsResult ScanObjects(string parentUID, string classFolder, string classItem)
        {
            ParentUID = parentUID;
            ClassFolder = classFolder;
            ClassItem = classItem;
            RestCall();

            return result;
        }
    }

    /// <summary>
    /// Both lists start empty, so callers can read them without null checks.
    /// </summary>
    public class NGRestScanObjectsResult
    {
        public List<String> FolderUIDs = new List<String>();
        public List<String> PageURLs = new List<String>();
    }

}
