namespace ZalvaRo
{

  /// <summary>
  /// <para>This class extends the basic grant-information with a change-type</para>
  /// </summary>
  public class NGGrantChange : NGGrant
  {
    /// <summary>
    /// Holds the type of change for this grant
    /// </summary>
    public NGObjectChange.ChangeTypes ChangeType { get; set; }


    /// <summary>
    /// Default-Constructor
    /// </summary>
    public NGGrantChange()
    {
      //End constructor NGGrantChange
    }

    /// <summary>
    /// Constructor with parameters
    /// </summary>
    /// <param name="changeType">The type of change for this grant</param>
    /// <param name="action">The action this grant belongs to</param>
    /// <param name="owner">The owner/group this grant belongs to</param>
    /// <param name="access">The access this grant grants</param>
    public NGGrantChange(NGObjectChange.ChangeTypes changeType, NGObject.GrantAction action, string owner, NGObject.GrantAccess access)
    {
      // The base constructor is not chained, so every grant field is set here as well as the
      // change type.
      ChangeType = changeType;
      Action = action;
      Owner = owner;
      Access = access;
      // End constructor NGGrantChange
    }



  }
}
