/*
 * Queries the server for objects that match a list of property criteria, optionally narrowed by
 * class and parent and sorted by date, and returns them as instances of T. QueryObjects stores its
 * arguments in fields and calls RestCall. SaveRequest writes those fields into the request
 * document, and LoadResponse builds the result list that QueryObjects then returns.
 */
using System.Xml;
using System;
using System.Collections.Generic;

namespace ZalvaRo
{
  public class NGRestQueryObjects<T> : NGRestObjectBase where T : NGObject, new()
  {
    private string ObjectClass;
    private string ParentUID;
    private NGPropertyCriteria.SortModes SortByDate = NGPropertyCriteria.SortModes.None;
    private List<NGPropertyCriteria> PropertyCriterias;
    private List<T> NGObjects;

    protected override string GetAction()
    {
      return ActionQueryObjects;
    }

    protected override bool SaveRequest()
    {
      base.SaveRequest();

      // An empty class or parent UID omits that element, so the query is not filtered on it.
      if (ObjectClass != "")
      {
        NGRest.AddElement(RequestDocument.DocumentElement, NodeClass, ObjectClass);
      }
      if (ParentUID != "")
      {
        NGRest.AddElement(RequestDocument.DocumentElement, NodeParentUID, ParentUID);
      }
      if (SortByDate != NGPropertyCriteria.SortModes.None)
      {
        NGRest.AddElement(RequestDocument.DocumentElement, NodeSortByDate, NGRestObjectBase.SortToString(SortByDate));
      }
      // The criteria element is always written. An empty list leaves it without children, while a
      // null list throws when the foreach in SaveCriteriasNode runs.
      XmlElement propertyCriteriasNode = NGRest.AddElement(RequestDocument.DocumentElement, NodePropertyCriterias);
      SaveCriteriasNode(PropertyCriterias, propertyCriteriasNode);
      return true;
    }

    protected override void LoadResponse()
    {
      // NGObjects is not reset before the call. A response without an objects element therefore
      // returns the list from an earlier query on this instance, or null on the first query.
      foreach (XmlElement child in ResponseDocument.DocumentElement.ChildNodes)
      {
        if (child.Name == NodeObjects)
        {
          NGObjects = LoadObjectsNode(child);
        }
      }
    }

    public List<T> QueryObjects(List<NGPropertyCriteria> propertyCriterias, string objectClass, NGPropertyCriteria.SortModes sortByDate, string parentUID)
    {
      ObjectClass = objectClass;
      PropertyCriterias = propertyCriterias;
      SortByDate = sortByDate;
      ParentUID = parentUID;
      RestCall();
      return NGObjects;
    }

    private static void SaveCriteriasNode(List<NGPropertyCriteria> propertyCriterias, XmlElement xmlElement)
    {
      foreach (NGPropertyCriteria propertyCriteria in propertyCriterias)
      {
        // Each criterion becomes a child element named after its property type. Name, language,
        // domain, output, comparison and sort become attributes, and the criterion value becomes
        // its content.
        XmlElement propertyCriteriaNode = NGRest.AddElement(xmlElement, NGRestObjectBase.PropertyTypeToString(propertyCriteria.Type));
        SaveCriteriaNode(propertyCriteria, propertyCriteriaNode);
      }
    }

    private static void SaveCriteriaNode(NGPropertyCriteria propertyCriteria, XmlElement xmlElement)
    {
      NGRest.AddAttribute(xmlElement, NodeName, propertyCriteria.Name);
      NGRest.AddAttribute(xmlElement, NodeLang, propertyCriteria.Lang);
      NGRest.AddAttribute(xmlElement, NodeDomain, propertyCriteria.Domain);
      NGRest.AddAttribute(xmlElement, NodeOutput, propertyCriteria.Output);
      NGRest.AddAttribute(xmlElement, NodeCompare, NGRestObjectBase.CompareToString(propertyCriteria.Compare));
      NGRest.AddAttribute(xmlElement, NodeSort, NGRestObjectBase.SortToString(propertyCriteria.Sort));
      NGRest.AddValue(xmlElement, propertyCriteria.Value);
    }

    private static List<T> LoadObjectsNode(XmlElement objectsNode)
    {
      List<T> ngObjects = new List<T>();
      // Only children named as object elements are loaded, in document order; other element
      // children are skipped.
      foreach (XmlElement objectNode in objectsNode.ChildNodes)
      {
        if (objectNode.Name == NodeObject)
        {
          ngObjects.Add(NGRestLoadObject<T>.LoadObjectNode(objectNode));
        }
      }
      return ngObjects;
    }
  }
}
