namespace ZalvaRo
{

  /// <summary>
  /// This is a simple grant definition as given by the server
  /// </summary>
  public class NGGrant
  {
    /// <summary>App permission value of an id that has no grant of its own</summary>
    public const int GrantInherited = 0;

    /// <summary>Defines which action this grant belongs to</summary>
    public NGObject.GrantAction Action { get; set; }
    /// <summary>Defines the access this grant grants</summary>
    public NGObject.GrantAccess Access { get; set; }
    /// <summary>Defines the owner of the grant: if it is empty, it is the object owner</summary>
    public string Owner { get; set; }

    /// <summary>
    /// Default-Constructor
    /// </summary>
    public NGGrant()
    {
      
      // End constructor NGGrant
    }

    /// <summary>
    /// Constructor with parameters
    /// </summary>
    /// <param name="action">The action the grant belongs to</param>
    /// <param name="owner">The owner/group the grant belongs to</param>
    /// <param name="access">The access the grant defines</param>
    public NGGrant(NGObject.GrantAction action, string owner, NGObject.GrantAccess access)
    {
      // Owner may be empty; an empty owner stands for the object owner.
      Action = action;
      Owner = owner;
      Access = access;
      // End constructor NGGrant
    }

  }
}
