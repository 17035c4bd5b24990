/*
 * Loads one stored object into a caller-supplied NGObject subtype, either from the server or from
 * a local XML file. LoadObject records the uid, revision and load flags and then calls RestCall.
 * SaveRequest turns those fields into request elements, and LoadResponse hands each object element
 * of the reply to LoadObjectNode. LoadObjectNode copies the attributes, then passes the
 * properties, grants and permissions children to their own static parsers. Because the parsers are
 * static, the internal LoadObjectNode overload can build a fresh T from any object element.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ZalvaRo
{
    /// <summary>
    /// T needs a parameterless constructor so the internal overload can create instances; the
    /// parsers only write NGObject members.
    /// </summary>
    public class NGRestLoadObject<T> : NGRestObjectBase
        where T : NGObject, new()
    {
        /// <summary>
        /// Target that LoadResponse fills; it is the same instance passed to LoadObject, so the
        /// caller sees the loaded values.
        /// </summary>
        private T objectToLoad;
        private bool loadProperties;
        private bool loadGrants;
        private bool loadPermissions;
        private string objectUID;
        private string revisionUID;

        protected override string GetAction()
        {
            return ActionLoadObject;
        }

        protected override bool SaveRequest()
        {
            // The base call adds the domains and langs elements first, so they come before the uid
            // and flags in the request.
            base.SaveRequest();

            AddElement(RequestDocument.DocumentElement, NodeObjectUID, this.objectUID);
            AddElement(RequestDocument.DocumentElement, NodeRevisionUID, this.revisionUID);
            AddElement(RequestDocument.DocumentElement, NodeLoadProperties, this.loadProperties);
            AddElement(RequestDocument.DocumentElement, NodeLoadGrants, this.loadGrants);
            AddElement(RequestDocument.DocumentElement, NodeLoadPermissions, this.loadPermissions);

            return true;
        }

        protected override void LoadResponse()
        {
            // If the reply holds several object elements, later ones overwrite fields already set
            // on the same target.
            foreach (XmlElement objectNode in ResponseDocument.DocumentElement.ChildNodes)
            {
                if (objectNode.Name == NodeObject)
                    LoadObjectNode(this.objectToLoad, objectNode);
            }
        }

        private static void LoadGrantsNode(Dictionary<NGObject.GrantAction, Dictionary<string, NGObject.GrantAccess>> grants, XmlElement grantsNode)
        {
            foreach (XmlElement grantNode in grantsNode)
            {
                if (grantNode.Name == NodeGrant)
                {
                    // The inner dictionary for the action must already exist in grants, or the
                    // indexer throws. Unknown action text maps to View and unknown access text to
                    // Undefined, and a repeated owner keeps the last value.
                    grants[StringToGrantAction(grantNode.GetAttribute(NodeAction))][grantNode.GetAttribute(NodeOwner)] = StringToGrantAcccess(grantNode.InnerText);
                }
            }
        }

        public static void LoadObjectNode(T objectToLoad, XmlElement objectNode)
        {
            // GetAttribute returns an empty string for a missing attribute, so absent fields
            // become "" rather than null.
            objectToLoad.ObjectUID = objectNode.GetAttribute(NodeObjectUID);
            objectToLoad.Owner = objectNode.GetAttribute(NodeOwner);
            objectToLoad.OwnerGroup = objectNode.GetAttribute(NodeOwnerGroup);
            objectToLoad.ParentUID = objectNode.GetAttribute(NodeParentUID);
            objectToLoad.ObjectClass = objectNode.GetAttribute(NodeClass);
            objectToLoad.RevisionUID = objectNode.GetAttribute(NodeRevisionUID);
            objectToLoad.ChangeDate = NG.StringToDateTime(objectNode.GetAttribute(NodeChangeDate));
            objectToLoad.CreationDate = NG.StringToDateTime(objectNode.GetAttribute(NodeCreationDate));

            // The properties list is replaced as a whole, while grants and permissions are merged
            // into the object's existing dictionaries, so entries missing from the reply are kept.
            foreach (XmlElement childNode in objectNode.ChildNodes)
            {
                if (childNode.Name == NodeProperties)
                    objectToLoad.Properties = LoadPropertiesNode(childNode);

                if (childNode.Name == NodeGrants)
                    LoadGrantsNode(objectToLoad.Grants, childNode);

                if (childNode.Name == NodePermissions)
                    LoadPermissionsNode(objectToLoad.Permissions, childNode);
            }
        }

        private static void LoadPermissionsNode(Dictionary<NGObject.GrantAction, bool> permissions, XmlElement permissionsNode)
        {
            // Unlike the grants parser, every child is read with no name check; an unknown action
            // maps to View and overwrites that entry.
            foreach (XmlElement permissionNode in permissionsNode.ChildNodes)
                permissions[StringToGrantAction(permissionNode.GetAttribute(NodeAction))] = NG.StringToBool(permissionNode.InnerText);
        }

        internal static T LoadObjectNode(XmlElement objectNode)
        {
            // The fresh instance is marked Normal before it is filled.
            T objectToLoad = new T();
            objectToLoad.LoadState = NGObject.LoadStates.Normal;
            LoadObjectNode(objectToLoad, objectNode);
            return objectToLoad;
        }

        private static List<NGProperty> LoadPropertiesNode(XmlElement propertiesNode)
        {
            List<NGProperty> properties = new List<NGProperty>();

            foreach (XmlElement e in propertiesNode.ChildNodes)
            {
                // The element name is the property type, so an element named int becomes a TypeInt
                // property, while an element named after no known type is skipped.
                if (StringToPropertyType(e.Name) != NGProperty.PropertyTypes.TypeUndefined)
                    properties.Add(LoadPropertyNode(e));
            }

            return properties;
        }

        private static NGProperty LoadPropertyNode(XmlElement propertyNode)
        {
            // Name, lang, domain and index come from attributes and the value from the inner text;
            // a missing unique attribute reaches NG.StringToBool as "".
            NGProperty property = new NGProperty(StringToPropertyType(propertyNode.Name), propertyNode.GetAttribute(NodeName), propertyNode.InnerText,
                                 propertyNode.GetAttribute(NodeLang), propertyNode.GetAttribute(NodeDomain), propertyNode.GetAttribute(NodeIndex),
                                 NG.StringToBool(propertyNode.GetAttribute(NodeUnique)), false);

            // For files the inner text is both the property value and the filename, and size, path
            // and state come from attributes.
            if (property.Type == NGProperty.PropertyTypes.TypeFile)
            {
                property.FileData = new NGFileData();
                property.FileData.Filename = propertyNode.InnerText;
                property.FileData.SizeServer = NG.StringToInt(propertyNode.GetAttribute(NodeSize));
                property.FileData.Path = propertyNode.GetAttribute(NodePath);
                property.FileData.StateServer = StringToFileState(propertyNode.GetAttribute(NodeState));
            }

            return property;
        }

        public void LoadObject(T objectToLoad, string objectUID, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions)
        {
            // SaveRequest reads these fields, so they are stored before RestCall.
            this.objectToLoad = objectToLoad;
            this.objectUID = objectUID;
            this.revisionUID = revisionUID;
            this.loadProperties = loadProperties;
            this.loadGrants = loadGrants;
            this.loadPermissions = loadPermissions;

            RestCall();
        }

        public void LoadFromFile(string filename, T objectToLoad, string version)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // XmlDocument.Load throws for a missing file or malformed XML before any check below
            // runs.
            xmlDocument.Load(filename);

            // Both the root name and its version attribute must match, or
            // NGIllegalFileFormatException is thrown; a file with version "2" loaded with version
            // "3" is rejected.
            if (xmlDocument.DocumentElement.Name != NodeObject)
                throw new NGIllegalFileFormatException();

            if (xmlDocument.DocumentElement.GetAttribute(NodeVersion) != version)
                throw new NGIllegalFileFormatException();

            // Only the class and the properties come from the file. Dates are set to now and owner
            // and group to the current session, while uid, parent and revision are left as they
            // were, and any grants or permissions in the file are ignored.
            objectToLoad.ObjectClass = xmlDocument.DocumentElement.GetAttribute(NodeClass);
            objectToLoad.ChangeDate = DateTime.Now;
            objectToLoad.CreationDate = DateTime.Now;
            objectToLoad.Owner = Session.UserUID;
            objectToLoad.OwnerGroup = Session.MainGroupUID;

            foreach (XmlElement childNode in xmlDocument.DocumentElement.ChildNodes)
            {
                if (childNode.Name == NodeProperties)
                    objectToLoad.Properties = LoadPropertiesNode(childNode);
            }
        }
    }
}
