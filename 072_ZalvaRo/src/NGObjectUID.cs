/*
 * Object UID plus an optional revision. ToString appends "-" and the RevisionUID unless it is
 * empty.
 */
namespace ZalvaRo
{
  public struct NGObjectUID
  {
    public string ObjectUID;
    public string RevisionUID;
    public string ChangeUID;

    public override string ToString()
    {
      if (RevisionUID == "")
        return ObjectUID;
      else
        return ObjectUID + "-" + RevisionUID;
    }
  }
}
