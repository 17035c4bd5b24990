/*
 * Ends the server session by sending the logout action through RestCall; SaveRequest adds no
 * elements and LoadResponse reads nothing from the reply.
 */
namespace ZalvaRo
{
    public class NGRestLogout :NGRest
    {
        protected const string ActionLogout = "logout";

        protected override bool SaveRequest()
        {
            return false;
        }

        protected override void LoadResponse()
        {
        }

        protected override string GetAction()
        {
            return ActionLogout;
        }
        public void Logout()
        {
            RestCall();
        }
    }
}
