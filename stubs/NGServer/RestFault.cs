// Stand-in for the web server that ZalvaRoConnector's NGRest posts to, serving only the actions the
// backup and login use. A RestFault becomes <response state="exception"><exception type="...">, which
// the client's NGRestException.Create turns into its typed exception.
using System;
using System.Collections.Generic;

namespace NGServer
{
    public class RestFault : Exception
    {
        public const int CodeIllegalCredentials = 10;
        public const int CodeNotLoggedIn = 11;
        public const int CodeNotFound = 12;
        public const int CodeMissingPost = 13;
        public const int CodeModuleNotConfigured = 14;
        public const int CodeUnknownAction = 15;
        public const int CodeServer = 16;

        public string Type { get; private set; }
        public int Code { get; private set; }
        public Dictionary<string, string> Details = new Dictionary<string, string>();

        public RestFault(string type, int code, string message) : base(message)
        {
            Type = type;
            Code = code;
        }

        public static RestFault NotFound(string objectUID, string revisionUID)
        {
            RestFault fault = new RestFault("NGNotFoundException", CodeNotFound, "Not found: " + objectUID);
            fault.Details["objectuid"] = objectUID;
            if (!string.IsNullOrEmpty(revisionUID)) fault.Details["revisionuid"] = revisionUID;
            return fault;
        }
    }
}
