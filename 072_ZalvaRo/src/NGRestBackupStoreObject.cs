/*
 * Sends one NGObject to the server to be stored and reads nothing back. StoreObject keeps the
 * object in a field and calls RestCall; SaveRequest adds an object element to the request and
 * fills it through the static SaveObjectNode. That element gets the object's identity, dates and
 * ownership as attributes, then a properties child and a grants child, each built by the private
 * helpers below. SaveObjectNode is public, so it can write an object into any given element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ZalvaRo
{
    public class NGRestBackupStoreObject : NGRestObjectBase
    {
        private NGObject ObjectToSave;

        protected override string GetAction()
        {
            return ActionBackupStoreObject;
        }
        protected override bool SaveRequest()
        {
            base.SaveRequest();

            SaveObjectNode(ObjectToSave, NGRest.AddElement(RequestDocument.DocumentElement, NodeObject));

            return true;
        }

        protected override void LoadResponse()
        {
        }

        public static void SaveObjectNode(NGObject NGObject, XmlElement xmlElement)
        {
            AddAttribute(xmlElement, NodeClass, NGObject.ObjectClass);
            AddAttribute(xmlElement, NodeObjectUID, NGObject.ObjectUID);
            AddAttribute(xmlElement, NodeParentUID, NGObject.ParentUID);
            AddAttribute(xmlElement, NodeRevisionUID, NGObject.RevisionUID);
            AddAttribute(xmlElement, NodeChangeUID, NGObject.ChangeUID);
            AddAttribute(xmlElement, NodeChangeDate, NGObject.ChangeDate);
            AddAttribute(xmlElement, NodeCreationDate, NGObject.CreationDate);
            AddAttribute(xmlElement, "owner", NGObject.Owner);
            AddAttribute(xmlElement, "ownergroup", NGObject.OwnerGroup);

            SavePropertiesNode(
                NGObject.Properties,
                AddElement(xmlElement, NodeProperties));

            SaveGrantsNode(
                NGObject.Grants,
                AddElement(xmlElement, NodeGrants));
        }

        /// <summary>
        /// Grants are keyed by action and then by owner; each pair becomes one grant element
        /// directly under grantsNode, flattening the two levels. For example, read granted to two
        /// owners and write to one gives three sibling grant elements.
        /// </summary>
        private static void SaveGrantsNode(Dictionary<NGObject.GrantAction, Dictionary<string, NGObject.GrantAccess>> grants, XmlElement grantsNode)
        {
            foreach (KeyValuePair<NGObject.GrantAction, Dictionary<string, NGObject.GrantAccess>> pair in grants)
            {
                SaveGrantNodesForAction(pair.Key, pair.Value, grantsNode);
            }

        }

        private static void SaveGrantNodesForAction(NGObject.GrantAction action, Dictionary<string, NGObject.GrantAccess> grantsForAction, System.Xml.XmlElement grantsNode)
        {
            foreach (KeyValuePair<string, NGObject.GrantAccess> pair in grantsForAction)
            {
                SaveGrantNode(action, pair.Key, pair.Value, grantsNode);
            }
        }

        private static void SaveGrantNode(NGObject.GrantAction action, string owner, NGObject.GrantAccess grantAccess, XmlElement grantsNode)
        {
            // The access value is the element's text, and the action and owner are attributes.
            XmlElement grantNode = AddElement(grantsNode, NodeGrant, GrantAcccessToString(grantAccess));
            AddAttribute(grantNode, "action", GrantActionToString(action));
            AddAttribute(grantNode, "owner", owner);
        }

        /// <summary>
        /// Each property becomes a child element named after its type string, in list order; an
        /// empty list leaves the properties element empty.
        /// </summary>
        private static void SavePropertiesNode(List<NGProperty> ngProperties, XmlElement xmlElement)
        {
            foreach (NGProperty ngProperty in ngProperties)
            {
                SavePropertyNode(ngProperty, AddElement(xmlElement, PropertyTypeToString(ngProperty.Type)));
            }
        }

        private static void SavePropertyNode(NGProperty ngProperty, XmlElement xmlElement)
        {
            AddAttribute(xmlElement, NodeName, ngProperty.Name);
            AddAttribute(xmlElement, NodeLang, ngProperty.Lang);
            AddAttribute(xmlElement, NodeDomain, ngProperty.Domain);
            // Index is written only when not empty and unique only when true, so those attributes
            // are left out otherwise; name, lang and domain are written on every property.
            if (ngProperty.Index != String.Empty) AddAttribute(xmlElement, NodeIndex, ngProperty.Index);
            if (ngProperty.Unique) AddAttribute(xmlElement, NodeUnique, NG.BoolToString(ngProperty.Unique));
            // A file property uses the file name from its FileData as its value instead of Value.
            if (ngProperty.Type == NGProperty.PropertyTypes.TypeFile)
            {
                AddValue(xmlElement, ngProperty.FileData.Filename);
            }
            else
            {
                AddValue(xmlElement, ngProperty.Value);
            }
        }

        public void StoreObject(NGObject objectToSave)
        {
            ObjectToSave = objectToSave;

            RestCall();
        }
    }
}
