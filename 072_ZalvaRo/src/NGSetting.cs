/*
 * A named setting object whose Id is its Name. Setting Id also derives ObjectUID through
 * NG.IdToUID.
 */
namespace ZalvaRo
{
  public class NGSetting : NGObjectNamed
  {

    public NGSetting()
    {
      ParentUID = "w0000000000000000000000000000007";
    }

    public string Id
    {
      get { return this.Name; }
      set
      {
        Name = value;
        ObjectUID = NG.IdToUID("w001", value);
      }
    }

  }




}
