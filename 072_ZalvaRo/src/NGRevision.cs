/*
 * Pairs an object UID with a revision UID. When built from only the object UID, the revision is
 * the empty string.
 */
namespace ZalvaRo
{
  public struct NGRevision
  {
    public string ObjectUID;
    public string RevisionUID;

    // Der Konstruktor
    // - - - - - - - - - - - -
    public NGRevision(string objectUID)
    {
      ObjectUID = objectUID;
      RevisionUID = "";
    }

    // Der Konstruktor
    // - - - - - - - - - - - -
    public NGRevision(string objectUID, string revisionUID)
    {
      ObjectUID = objectUID;
      RevisionUID = revisionUID;
    }

  }
}
