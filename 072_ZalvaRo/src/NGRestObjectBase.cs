/*
 * Shared base for the object-related REST requests. It fixes the action names and the XML element,
 * attribute and value names these requests use, and converts between those strings and the enums
 * for file states, properties, changes, grants, sort modes and compare operators. Its SaveRequest
 * adds domains and langs containers from the public Domains and Langs lists, and NGRestLoadObject
 * calls it before adding its own elements. The change parsers turn an objectchange element into an
 * NGObjectChange with property and grant change lists, reusing the same converters. No converter
 * throws on unknown input; each falls back to a fixed default.
 */
using System.Collections.Generic;
using System.Xml;

namespace ZalvaRo
{
    public abstract class NGRestObjectBase : NGRest
    {
        /// <summary>
        /// Action names returned by subclasses from GetAction; NGRestLoadObject uses loadobject.
        /// </summary>
        protected const string ActionBackupGetObject = "backupgetobject";
        protected const string ActionLoadObject = "loadobject";
        protected const string ActionLoadObjectChange = "loadobjectchange";
        protected const string ActionLoadObjectChanges = "loadobjectchanges";
        protected const string ActionSaveObject = "saveobject";
        protected const string ActionBackupStoreObject = "backupstoreobject";
        protected const string ActionSaveObjectChange = "saveobjectchange";
        protected const string ActionQueryObjects = "queryobjects";
        protected const string ActionDeleteObject = "deleteobject";
        protected const string ActionBackupDeleteObject = "backupdeleteobject";
        protected const string ActionLoadChildObjects = "loadchildobjects";
        protected const string ActionTrashObject = "trashobject";
        protected const string ActionUnTrashObject = "untrashobject";
        protected const string ActionLoadAncestors = "loadancestors";
        protected const string ActionMoveObject = "moveobject";
        protected const string ActionSearchObjects = "searchobjects";

        /// <summary>
        /// Element and attribute names; some serve as both, e.g. objectuid is a request element in
        /// NGRestLoadObject and an attribute of object elements in replies.
        /// </summary>
        protected const string NodeObjectUID = "objectuid";
        protected const string NodeParentUID = "parentuid";
        protected const string NodeRevisionUID = "revisionuid";
        protected const string NodeObject = "object";
        protected const string NodeOwner = "owner";
        protected const string NodeOwnerGroup = "ownergroup";
        protected const string NodeClass = "class";
        protected const string NodeChangeDate = "changedate";
        protected const string NodeCreationDate = "creationdate";
        protected const string NodeProperties = "properties";
        protected const string NodeProperty = "property";
        protected const string NodeName = "name";
        protected const string NodeType = "type";
        protected const string NodeDomain = "domain";
        protected const string NodeDomains = "domains";
        protected const string NodeLang = "lang";
        protected const string NodeLangs = "langs";
        protected const string NodeIndex = "index";

        protected const string NodeObjectChanges = "objectchanges";
        protected const string NodeObjectChange = "objectchange";
        protected const string NodeChangeUID = "changeuid";
        protected const string NodePreviousChangeUID = "previouschangeuid";
        protected const string NodeChangeType = "changetype";
        protected const string NodeLoadPropertyChanges = "loadpropertychanges";
        protected const string NodeLoadGrantChanges = "loadgrantchanges";
        protected const string NodePropertyChanges = "propertychanges";
        protected const string NodePropertyChange = "propertychange";
        protected const string NodeGrantChanges = "grantchanges";
        protected const string NodeGrantChange = "grantchange";
        protected const string NodeSortByDate = "sortbydate";

        protected const string NodePropertyCriterias = "propertycriterias";
        protected const string NodePropertyCriteria = "propertycriteria";
        protected const string NodeOutput = "output";
        protected const string NodeCompare = "compare";
        protected const string NodeSort = "sort";

        protected const string NodeObjects = "objects";

        protected const string NodeGrants = "grants";
        protected const string NodeGrant = "grant";
        protected const string NodeAction = "action";
        protected const string NodeChangeOwner = "changeowner";

        protected const string NodePermissions = "permissions";
        protected const string NodePermission = "permission";

        protected const string NodeLoadProperties = "loadproperties";
        protected const string NodeLoadGrants = "loadgrants";
        protected const string NodeLoadPermissions = "loadpermissions";
        protected const string NodeUnique = "unique";
        protected const string NodeAllowTrashedObjects = "allowtrashedobjects";
        protected const string NodeFileUid = "fileuid";
        protected const string NodeStage = "stage";
        protected const string NodeFilename = "filename";
        protected const string NodeSize = "size";
        protected const string NodePath = "path";
        protected const string NodeUpdate = "update";
        protected const string NodeResolveCollisions = "resolvecollisions";
        protected const string NodeVersion = "version";
        protected const string NodeNull = "null";
        protected const string NodeReadOnly = "readonly";

        protected const string NodeObjectChangesCount = "objectchangescount";
        protected const string NodeInstallRootObjects = "installrootobjects";

        /// <summary>
        /// Type names, used both as property element names in replies and by the property-type
        /// converters.
        /// </summary>
        protected const string ValueString = "string";
        protected const string ValueInt = "int";
        protected const string ValueFloat = "float";
        protected const string ValueBool = "bool";
        protected const string ValueDateTime = "datetime";
        protected const string ValueText = "text";
        protected const string ValueFullText = "fulltext";
        protected const string ValueUID = "uid";
        protected const string ValueFile = "file";

        protected const string ValueTrue = "true";
        protected const string ValueParent = "parent";
        protected const string ValueGlobal = "global";

        /// <summary>
        /// Change-type, sort and compare texts, matched exactly and case-sensitively by the
        /// converters below.
        /// </summary>
        protected const string ValueInsert = "insert";
        protected const string ValueUpdate = "update";
        protected const string ValueDelete = "delete";
        protected const string ValueUnchanged = "unchanged";
        protected const string ValueAsc = "asc";
        protected const string ValueDesc = "desc";
        protected const string ValueNone = "none";
        protected const string ValueIs = "is";
        protected const string ValueIsNot = "isnot";
        protected const string ValueLike = "like";
        protected const string ValueNotLike = "notlike";
        protected const string ValueGreater = "greater";
        protected const string ValueSmaller = "smaller";
        protected const string ValueGreaterOrEqual = "greaterorequal";
        protected const string ValueSmallerOrEqual = "smallerorequal";
        
        /// <summary>
        /// Grant action and access texts used in both directions by the grant converters.
        /// </summary>
        protected const string ValueView = "view";
        protected const string ValueModify = "modify";
        protected const string ValueAdd = "add";
        protected const string ValueAdmin = "admin";
        protected const string ValueDeny = "deny";
        protected const string ValueOwner = "owner";
        protected const string ValueOwnerGroup = "ownergroup";
        protected const string ValueAny = "any";

        /// <summary>
        /// File state texts read by StringToFileState.
        /// </summary>
        protected const string ValueComplete = "complete";
        protected const string ValuePartial = "partial";
        protected const string ValueMissing = "missing";

        /// <summary>
        /// Optional filters sent with each request; when null, no child entries are written, but
        /// the containers are still added.
        /// </summary>
        public List<string> Langs;
        public List<string> Domains;

        /// <summary>
        /// Complete and partial map directly; missing, any other text and "" all give Missing.
        /// </summary>
        internal static NGFileData.States StringToFileState(string value)
        {
            if (value == ValueComplete)
                return NGFileData.States.Complete;

            if (value == ValuePartial)
                return NGFileData.States.Partial;

            if (value == ValueMissing)
                return NGFileData.States.Missing;

            return NGFileData.States.Missing;
        }

        /// <summary>
        /// Maps a type name, which is also a property's element name, to its enum; anything else
        /// gives TypeUndefined, which the property parsers use to skip that element.
        /// </summary>
        internal static NGProperty.PropertyTypes StringToPropertyType(string value)
        {
            if (value == ValueString)
                return NGProperty.PropertyTypes.TypeString;

            if (value == ValueInt)
                return NGProperty.PropertyTypes.TypeInt;

            if (value == ValueFloat)
                return NGProperty.PropertyTypes.TypeFloat;

            if (value == ValueBool)
                return NGProperty.PropertyTypes.TypeBool;

            if (value == ValueDateTime)
                return NGProperty.PropertyTypes.TypeDateTime;

            if (value == ValueText)
                return NGProperty.PropertyTypes.TypeText;

            if (value == ValueFullText)
                return NGProperty.PropertyTypes.TypeFullText;

            if (value == ValueUID)
                return NGProperty.PropertyTypes.TypeUID;

            if (value == ValueFile)
                return NGProperty.PropertyTypes.TypeFile;

            return NGProperty.PropertyTypes.TypeUndefined;
        }

        /// <summary>
        /// Unknown or empty text falls back to Insert, so a change with no changetype attribute
        /// reads as an insert.
        /// </summary>
        internal static NGObjectChange.ChangeTypes StringToChangeType(string value)
        {
            if (value == ValueInsert)
                return NGObjectChange.ChangeTypes.Insert;

            if (value == ValueUpdate)
                return NGObjectChange.ChangeTypes.Update;

            if (value == ValueDelete)
                return NGObjectChange.ChangeTypes.Delete;

            if (value == ValueUnchanged)
                return NGObjectChange.ChangeTypes.Unchanged;

            return NGObjectChange.ChangeTypes.Insert;

        }

        /// <summary>
        /// Inverse of StringToChangeType; any value outside the four cases also writes insert.
        /// </summary>
        internal static string ChangeTypeToString(NGObjectChange.ChangeTypes value)
        {
            if (value == NGObjectChange.ChangeTypes.Insert)
                return ValueInsert;

            if (value == NGObjectChange.ChangeTypes.Update)
                return ValueUpdate;

            if (value == NGObjectChange.ChangeTypes.Delete)
                return ValueDelete;

            if (value == NGObjectChange.ChangeTypes.Unchanged)
                return ValueUnchanged;

            return ValueInsert;
        }

        /// <summary>
        /// Inverse of StringToPropertyType, except that TypeUndefined and any other value are
        /// written as string, so they read back as TypeString.
        /// </summary>
        internal static string PropertyTypeToString(NGProperty.PropertyTypes propertyType)
        {
            if (propertyType == NGProperty.PropertyTypes.TypeString)
                return ValueString;

            if (propertyType == NGProperty.PropertyTypes.TypeInt)
                return ValueInt;

            if (propertyType == NGProperty.PropertyTypes.TypeFloat)
                return ValueFloat;

            if (propertyType == NGProperty.PropertyTypes.TypeBool)
                return ValueBool;

            if (propertyType == NGProperty.PropertyTypes.TypeDateTime)
                return ValueDateTime;

            if (propertyType == NGProperty.PropertyTypes.TypeText)
                return ValueText;

            if (propertyType == NGProperty.PropertyTypes.TypeFullText)
                return ValueFullText;

            if (propertyType == NGProperty.PropertyTypes.TypeUID)
                return ValueUID;

            if (propertyType == NGProperty.PropertyTypes.TypeFile)
                return ValueFile;

            return ValueString;
        }

        /// <summary>
        /// Only Asc and Desc have their own names; any other mode writes none.
        /// </summary>
        internal static string SortToString(NGPropertyCriteria.SortModes sort)
        {
            if (sort == NGPropertyCriteria.SortModes.Asc)
                return ValueAsc;

            if (sort == NGPropertyCriteria.SortModes.Desc)
                return ValueDesc;

            return ValueNone;
        }

        /// <summary>
        /// FullText maps to the same fulltext text as the full-text property type; values outside
        /// the listed cases write none.
        /// </summary>
        internal static string CompareToString(NGPropertyCriteria.CompareOperators compare)
        {
            if (compare == NGPropertyCriteria.CompareOperators.None)
                return ValueNone;

            if (compare == NGPropertyCriteria.CompareOperators.Is)
                return ValueIs;

            if (compare == NGPropertyCriteria.CompareOperators.IsNot)
                return ValueIsNot;

            if (compare == NGPropertyCriteria.CompareOperators.Like)
                return ValueLike;

            if (compare == NGPropertyCriteria.CompareOperators.NotLike)
                return ValueNotLike;

            if (compare == NGPropertyCriteria.CompareOperators.Greater)
                return ValueGreater;

            if (compare == NGPropertyCriteria.CompareOperators.GreaterOrEqual)
                return ValueGreaterOrEqual;

            if (compare == NGPropertyCriteria.CompareOperators.Smaller)
                return ValueSmaller;

            if (compare == NGPropertyCriteria.CompareOperators.SmallerOrEqual)
                return ValueSmallerOrEqual;

            if (compare == NGPropertyCriteria.CompareOperators.FullText)
                return ValueFullText;

            return ValueNone;
        }

        /// <summary>
        /// Values outside the five actions give an empty string rather than throwing.
        /// </summary>
        internal static string GrantActionToString(NGObject.GrantAction grantAction)
        {
            if (grantAction == NGObject.GrantAction.Add)
                return ValueAdd;

            if (grantAction == NGObject.GrantAction.Modify)
                return ValueModify;

            if (grantAction == NGObject.GrantAction.Delete)
                return ValueDelete;

            if (grantAction == NGObject.GrantAction.Admin)
                return ValueAdmin;

            if (grantAction == NGObject.GrantAction.View)
                return ValueView;

            return "";
        }

        /// <summary>
        /// Unknown or empty text maps to View, so a grant or permission with an unrecognised action
        /// lands on the View entry.
        /// </summary>
        internal static NGObject.GrantAction StringToGrantAction(string value)
        {
            if (value == ValueAdd)
                return NGObject.GrantAction.Add;

            if (value == ValueModify)
                return NGObject.GrantAction.Modify;

            if (value == ValueDelete)
                return NGObject.GrantAction.Delete;

            if (value == ValueAdmin)
                return NGObject.GrantAction.Admin;

            if (value == ValueView)
                return NGObject.GrantAction.View;

            return NGObject.GrantAction.View;
        }

        /// <summary>
        /// Undefined and any other value give an empty string.
        /// </summary>
        internal static string GrantAcccessToString(NGObject.GrantAccess grantAccess)
        {
            if (grantAccess == NGObject.GrantAccess.Deny)
                return ValueDeny;

            if (grantAccess == NGObject.GrantAccess.Owner)
                return ValueOwner;

            if (grantAccess == NGObject.GrantAccess.OwnerGroup)
                return ValueOwnerGroup;

            if (grantAccess == NGObject.GrantAccess.Any)
                return ValueAny;

            return "";
        }

        /// <summary>
        /// Unknown text gives Undefined, unlike the action parser, which falls back to a real
        /// action.
        /// </summary>
        internal static NGObject.GrantAccess StringToGrantAcccess(string value)
        {
            if (value == ValueDeny)
                return NGObject.GrantAccess.Deny;

            if (value == ValueOwner)
                return NGObject.GrantAccess.Owner;

            if (value == ValueOwnerGroup)
                return NGObject.GrantAccess.OwnerGroup;

            if (value == ValueAny)
                return NGObject.GrantAccess.Any;

            return NGObject.GrantAccess.Undefined;
        }

        /// <summary>
        /// A null list adds nothing, leaving the container it was given empty.
        /// </summary>
        protected void SaveLangsNode(List<string> langs, XmlElement langsNode)
        {
            if (langs != null)
            {
                foreach (string lang in langs)
                    AddElement(langsNode, NodeLang, lang);
            }
        }

        protected void SaveDomainsNode(List<string> domains, XmlElement domainsNode)
        {
            if (domains != null)
            {
                foreach (string domain in domains)
                    AddElement(domainsNode, NodeDomain, domain);
            }
        }

        /// <summary>
        /// Both containers are created even when the lists are null, and domains are written before
        /// langs.
        /// </summary>
        protected override bool SaveRequest()
        {
            SaveDomainsNode(Domains, AddElement(RequestDocument.DocumentElement, NodeDomains));
            SaveLangsNode(Langs, AddElement(RequestDocument.DocumentElement, NodeLangs));
            return true;
        }

        /// <summary>
        /// Only children named objectchange are parsed; others are skipped.
        /// </summary>
        protected List<NGObjectChange> LoadObjectChangesNode(XmlElement objectChangesNode)
        {
            List<NGObjectChange> objectChanges = new List<NGObjectChange>();

            foreach (XmlElement childNode in objectChangesNode.ChildNodes)
            {
                if (childNode.Name == NodeObjectChange)
                    objectChanges.Add(LoadObjectChangeNode(childNode));
            }

            return objectChanges;
        }

        protected NGObjectChange LoadObjectChangeNode(XmlElement objectChangeNode)
        {
            // All scalar fields come from attributes, so missing ones reach the constructor as
            // empty strings, and a missing changetype becomes Insert.
            NGObjectChange objectChange = new NGObjectChange(objectChangeNode.GetAttribute(NodeChangeUID), StringToChangeType(objectChangeNode.GetAttribute(NodeChangeType)),
                            objectChangeNode.GetAttribute(NodeChangeOwner), objectChangeNode.GetAttribute(NodeObjectUID), objectChangeNode.GetAttribute(NodeRevisionUID),
                                objectChangeNode.GetAttribute(NodeParentUID), objectChangeNode.GetAttribute(NodeClass), objectChangeNode.GetAttribute(NodeOwner), 
                                objectChangeNode.GetAttribute(NodeOwnerGroup), NG.StringToDateTime(objectChangeNode.GetAttribute(NodeChangeDate)));

            // The property and grant change lists are set only when their elements are present; a
            // repeated element replaces the earlier list.
            foreach (XmlElement childNode in objectChangeNode)
            {
                if (childNode.Name == NodePropertyChanges)
                    objectChange.PropertyChanges = LoadPropertyChangesNode(childNode);

                if (childNode.Name == NodeGrantChanges)
                    objectChange.GrantChanges = LoadGrantChangesNode(childNode);
            }

            return objectChange;
        }

        /// <summary>
        /// Every child is parsed as a grant change, with no check on its name.
        /// </summary>
        protected List<NGGrantChange> LoadGrantChangesNode(XmlElement grantChangesNode)
        {
            List<NGGrantChange> grantChanges = new List<NGGrantChange>();

            foreach (XmlElement grantChangeNode in grantChangesNode)
                grantChanges.Add(LoadGrantChangeNode(grantChangeNode));

            return grantChanges;
        }

        protected NGGrantChange LoadGrantChangeNode(XmlElement grantChangeNode)
        {
            // Action and owner come from attributes and the access level from the inner text; a
            // grantchange whose text is any gives GrantAccess.Any.
            NGGrantChange grantChange = new NGGrantChange(StringToChangeType(grantChangeNode.GetAttribute(NodeChangeType)), StringToGrantAction(grantChangeNode.GetAttribute(NodeAction)),
                                                                    grantChangeNode.GetAttribute(NodeOwner), StringToGrantAcccess(grantChangeNode.InnerText));
            return grantChange;
        }

        /// <summary>
        /// Element names double as property types, so only children named after a known type are
        /// kept.
        /// </summary>
        protected List<NGPropertyChange> LoadPropertyChangesNode(XmlElement propertyChangesNode)
        {
            List<NGPropertyChange> propertyChanges = new List<NGPropertyChange>();

            foreach (XmlElement propertyNode in propertyChangesNode)
            {
                if (StringToPropertyType(propertyNode.Name) != NGProperty.PropertyTypes.TypeUndefined)
                    propertyChanges.Add(LoadPropertyChangeNode(propertyNode));
            }

            return propertyChanges;
        }

        protected NGPropertyChange LoadPropertyChangeNode(XmlElement propertyChangeNode)
        {
            // Built like LoadPropertyNode but also reads the change type; the value is the inner
            // text.
            NGPropertyChange propertyChange = new NGPropertyChange(StringToChangeType(propertyChangeNode.GetAttribute(NodeChangeType)), StringToPropertyType(propertyChangeNode.Name), propertyChangeNode.GetAttribute(NodeName), propertyChangeNode.InnerText,
                                    propertyChangeNode.GetAttribute(NodeLang), propertyChangeNode.GetAttribute(NodeDomain), propertyChangeNode.GetAttribute(NodeIndex), NG.StringToBool(propertyChangeNode.GetAttribute(NodeUnique)));

            // As for loaded properties, the inner text is both value and filename for file
            // changes; size, path and state come from attributes, and a missing state reads as
            // Missing.
            if (propertyChange.Type == NGProperty.PropertyTypes.TypeFile)
            {
                propertyChange.FileData = new NGFileData();
                propertyChange.FileData.SizeServer = NG.StringToInt(propertyChangeNode.GetAttribute(NodeSize));
                propertyChange.FileData.Path = propertyChangeNode.GetAttribute(NodePath);
                propertyChange.FileData.StateServer = StringToFileState(propertyChangeNode.GetAttribute(NodeState));
                propertyChange.FileData.Filename = propertyChangeNode.InnerText;
            }

            return propertyChange;
        }


    }
}
