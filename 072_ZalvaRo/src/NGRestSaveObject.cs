/*
 * Sends one object to the server for saving and applies the returned change record back onto it;
 * it can also write an object's properties to a standalone XML file. SaveObject stores the object
 * and its flags in fields and calls RestCall. SaveRequest serializes the object through
 * SaveObjectNode, and LoadResponse reads the object change, optionally copying the new UID and
 * dates onto the saved object. The static helpers nest from object, to properties or grants, to
 * single elements. SaveObjectNode is public and static, so it can be called without an instance.
 */
using System.Xml;
using System;
using System.Collections.Generic;

namespace ZalvaRo
{
  public class NGRestSaveObject : NGRestObjectBase
  {


    private NGObject ObjectToSave;
    private bool SaveProperties = true;
    private bool SaveGrants = false;

    private NGObjectChange LoadedObjectChange;

    private bool updateObjectUID;
    private bool resolveCollisions;
    private bool ChangeOwner = false;

    protected override string GetAction()
    {
      return ActionSaveObject;
    }

    protected override bool SaveRequest()
    {
      base.SaveRequest();

      // The collisions element is only written when the flag is true; false is expressed by
      // leaving the element out.
      if (resolveCollisions)
      {
        NGRest.AddElement(RequestDocument.DocumentElement, NodeResolveCollisions, resolveCollisions);
      }
      XmlElement objectNode = NGRest.AddElement(RequestDocument.DocumentElement, NodeObject);
      SaveObjectNode(ObjectToSave, objectNode, SaveProperties, SaveGrants, ChangeOwner);
      return true;
    }

    protected override void LoadResponse()
    {
      foreach (XmlElement child in ResponseDocument.DocumentElement.ChildNodes)
      {
        if (child.Name == NodeObjectChange)
        {
          LoadedObjectChange = LoadObjectChangeNode(child);
          // For an insert, the server-assigned UID and creation date are copied onto the object,
          // and for any change type the change date is updated. Without the flag the object is
          // left unchanged, and only the returned change record carries these values.
          if (updateObjectUID == true)
          {
            if (LoadedObjectChange.ChangeType == NGObjectChange.ChangeTypes.Insert)
            {
              ObjectToSave.ObjectUID = LoadedObjectChange.ObjectUID;
              ObjectToSave.CreationDate = LoadedObjectChange.ChangeDate;
            }
            ObjectToSave.ChangeDate = LoadedObjectChange.ChangeDate;
          }

        }
      }
    }

    public static void SaveObjectNode(NGObject NGObject, XmlElement xmlElement, bool saveProperties, bool saveGrants, bool changeOwner)
    {
      NGRest.AddAttribute(xmlElement, NodeClass, NGObject.ObjectClass);
      // Empty UIDs are left out, so an object that has not been saved yet is sent with only its
      // class and the requested properties or grants.
      if (NGObject.ObjectUID != string.Empty)
      {
        NGRest.AddAttribute(xmlElement, NodeObjectUID, NGObject.ObjectUID);
      }
      if (NGObject.ParentUID != string.Empty)
      {
        NGRest.AddAttribute(xmlElement, NodeParentUID, NGObject.ParentUID);
      }
      if (NGObject.RevisionUID != string.Empty)
      {
        NGRest.AddAttribute(xmlElement, NodeRevisionUID, NGObject.RevisionUID);
      }

      // Owner and owner group are sent only when ownership is to change.
      if (changeOwner == true)
      {
        NGRest.AddAttribute(xmlElement, NodeChangeOwner, true);
        NGRest.AddAttribute(xmlElement, "owner", NGObject.Owner);
        NGRest.AddAttribute(xmlElement, "ownergroup", NGObject.OwnerGroup);
      }

      if (saveProperties)
      {
        XmlElement propertiesNode = NGRest.AddElement(xmlElement, NodeProperties);
        SavePropertiesNode(NGObject.Properties, propertiesNode);
      }
      if (saveGrants)
      {
        XmlElement grantsNode = NGRest.AddElement(xmlElement, NodeGrants);
        SaveGrantsNode(NGObject.Grants, grantsNode);
      }
    }

    /// <summary>
    /// Grants map each action to a map from owner name to access, and each inner pair yields one
    /// grant element. For example, two actions with three owners in total produce three elements,
    /// each with the access as text and the action and owner as attributes.
    /// </summary>
    private static void SaveGrantsNode(Dictionary<NGObject.GrantAction, Dictionary<string, NGObject.GrantAccess>> grants, XmlElement grantsNode)
    {
      foreach (KeyValuePair<NGObject.GrantAction, Dictionary<string, NGObject.GrantAccess>> grantsForAction in grants)
      {
        SaveGrantNodesForAction(grantsForAction.Key, grantsForAction.Value, grantsNode);
      }
    }

    private static void SaveGrantNodesForAction(NGObject.GrantAction action, Dictionary<string, NGObject.GrantAccess> grantsForAction, XmlElement grantsNode)
    {
      foreach (KeyValuePair<string, NGObject.GrantAccess> grantForAction in grantsForAction)
      {
        SaveGrantNode(action, grantForAction.Key, grantForAction.Value, grantsNode);
      }
    }

    private static void SaveGrantNode(NGObject.GrantAction action, string owner, NGObject.GrantAccess grantAccess, XmlElement grantsNode)
    {
      XmlElement grantNode = NGRest.AddElement(grantsNode, NodeGrant, NGRestObjectBase.GrantAcccessToString(grantAccess));
      NGRest.AddAttribute(grantNode, "action", NGRestObjectBase.GrantActionToString(action));
      NGRest.AddAttribute(grantNode, "owner", owner);
    }

    private static void SavePropertiesNode(List<NGProperty> ngProperties, XmlElement xmlElement)
    {
      foreach (NGProperty ngProperty in ngProperties)
      {
        SavePropertyNode(ngProperty, NGRest.AddElement(xmlElement, NGRestObjectBase.PropertyTypeToString(ngProperty.Type)));
      }
    }

    private static void SavePropertyNode(NGProperty ngProperty, XmlElement xmlElement)
    {
      NGRest.AddAttribute(xmlElement, NodeName, ngProperty.Name);
      NGRest.AddAttribute(xmlElement, NodeLang, ngProperty.Lang);
      NGRest.AddAttribute(xmlElement, NodeDomain, ngProperty.Domain);
      if (ngProperty.Index != string.Empty)
      {
        NGRest.AddAttribute(xmlElement, NodeIndex, ngProperty.Index);
      }
      // Unique and read-only are written only when true, so a false value is sent as a missing
      // attribute.
      if (ngProperty.Unique)
      {
        NGRest.AddAttribute(xmlElement, NodeUnique, NG.BoolToString(ngProperty.Unique));
      }
      if (ngProperty.ReadOnly)
      {
        NGRest.AddAttribute(xmlElement, NodeReadOnly, NG.BoolToString(true));
      }
      // File properties send the file name instead of Value. The element is also marked for update
      // when an import path is set.
      if (ngProperty.Type == NGProperty.PropertyTypes.TypeFile)
      {
        if (ngProperty.FileData.ImportPath != string.Empty)
        {
          NGRest.AddAttribute(xmlElement, "update", NG.BoolToString(true));
        }
        NGRest.AddValue(xmlElement, ngProperty.FileData.Filename);
      }
      else
      {
        NGRest.AddValue(xmlElement, ngProperty.Value);
      }
    }

    public NGObjectChange SaveObject(NGObject objectToSave, bool saveProperties, bool saveGrants, bool changeOwner,bool resolveCollisions,bool updateObjectUIDOnNewObject)
    {
      ObjectToSave = objectToSave;
      SaveProperties = saveProperties;
      SaveGrants = saveGrants;
      ChangeOwner = changeOwner;
      updateObjectUID = updateObjectUIDOnNewObject;
      this.resolveCollisions = resolveCollisions;
      RestCall();
      // If the response holds no object change element, this returns the value from an earlier
      // call on this instance, or null on the first call.
      return LoadedObjectChange;
    }

    /// <summary>
    /// Uses no instance state and makes no REST call. The file holds the class, the given version
    /// and the properties, but no UIDs, owner or grants.
    /// </summary>
    public void SaveToFile(string filename, NGObject objectToSave,string version)
    {
      XmlDocument SaveDoc = new XmlDocument();
      SaveDoc.AppendChild(SaveDoc.CreateElement(NodeObject));
      NGRest.AddAttribute(SaveDoc.DocumentElement, NodeClass, objectToSave.ObjectClass);
      NGRest.AddAttribute(SaveDoc.DocumentElement, NodeVersion, version);
      SavePropertiesNode(objectToSave.Properties, NGRest.AddElement(SaveDoc.DocumentElement, NodeProperties));
      SaveDoc.Save(filename);
    }


  }
}
