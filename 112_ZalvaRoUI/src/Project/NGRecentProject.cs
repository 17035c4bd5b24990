/*
 * Holds one entry of the recent-projects list: its caption and URL, with the login, password and
 * save flag visible only inside the assembly. The constructor sets every string to empty instead
 * of null, and ToString returns the URL, so a list shows the address.
 */
namespace ZalvaRo.UI.Project
{
    /// <summary>
    /// Last recent project
    /// </summary>
    public class NGRecentProject
    {

        public string Caption { get; set; }
        public string Url { get; set; }
        internal string Login { get; set; }
        internal string Password { get; set; }
        internal bool DontSave { get; set; }


        #region Handle properties

        /// <summary>
        /// To String
        /// </summary>
        public override string ToString()
        {
            return Url;
        }



        #endregion

        #region Construction

        /// <summary>
        /// Initialise the instance
        /// </summary>
        public NGRecentProject()
        {
            Caption = "";
            Url = "";
            Login = "";
            Password = "";
            DontSave = false;
        }
        #endregion
    }

}
