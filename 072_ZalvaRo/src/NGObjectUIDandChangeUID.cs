/*
 * Holds an object UID and a change UID, both empty until read from an XML element.
 */
using System.Xml;

namespace ZalvaRo
{
  public class NGObjectUIDandChangeUID
  {
    private const string NodeObjectUID = "objectuid";
    private const string NodeChangeUID = "changeuid";
    public string ObjectUID { get; set; }
    public string ChangeUID { get; set; }

    public NGObjectUIDandChangeUID()
    {
      ObjectUID = "";
      ChangeUID = "";

    }

    /// <summary>
    /// Takes the inner text of child elements named objectuid and changeuid, matched
    /// case-sensitively. A later duplicate overwrites an earlier one, and absent children keep the
    /// empty defaults.
    /// </summary>
    internal void ParseXml(XmlElement rootNode)
    {
      foreach (XmlElement child in rootNode.ChildNodes)
      {
        if (child.Name == NodeChangeUID)
        {
          ChangeUID = child.InnerText;
        }

        if (child.Name == NodeObjectUID)
        {
          ObjectUID = child.InnerText;
          continue;
        }

      }

    }

  }
}
