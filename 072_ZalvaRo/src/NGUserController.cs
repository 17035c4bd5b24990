/*
 * Binds the security principal trash tracking to NGUser objects under a fixed root UID.
 */
namespace ZalvaRo
{
    public class NGUserController : NGSecurityPrincipalController<NGUser>
    {
        public NGUserController(NGSession session)
            : base(session, "w0000000000000000000000000000003")
        {
        }
    }
}
