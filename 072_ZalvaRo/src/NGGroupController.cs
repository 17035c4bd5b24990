/*
 * Controller for NGGroup principals that passes the session and a fixed string to its base class.
 */
namespace ZalvaRo
{
  /// <summary>
  /// Controller for groups
  /// </summary>
  public class NGGroupController : NGSecurityPrincipalController<NGGroup>
  {
    public NGGroupController(NGSession session)
      : base(session, "w0000000000000000000000000000003")
    {
    }
  }
}
