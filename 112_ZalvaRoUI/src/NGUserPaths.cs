/*
 * Keeps one process-wide, in-memory map from path ids to folder paths, created on first access to
 * Instance.
 */
using System;
using System.Collections.Generic;

namespace ZalvaRo.UI
{
    public class NGUserPaths
    {
        #region Singelton
        private static NGUserPaths instance;

        private NGUserPaths()
        {
            this.userPaths = new Dictionary<string, string>();
        }

        public static NGUserPaths Instance
        {
            get
            {
                if (instance == null)
                    instance = new NGUserPaths();

                return instance;
            }
        }
        #endregion Singelton

        private Dictionary<string, string> userPaths;

        public string this[string id]
        {
            // An unknown id returns the user's Personal (Documents) folder, so this["export"]
            // gives that folder until it is set. Keys compare case-sensitively, and a null id
            // throws.
            get { return this.GetUserPath(id, Environment.GetFolderPath(Environment.SpecialFolder.Personal)); }
            set { this.userPaths[id] = value; }
        }

        public String GetUserPath(string id, string defaultValue)
        {
            if (this.userPaths.ContainsKey(id))
                return this.userPaths[id];

            return defaultValue;
        }
    }
}
