/*
 * Pairs a display caption with a flag marking the connection as secure.
 */
namespace ProjectCentralNS {
    public class ConnectionType {
        public string Caption { get; set; }
        public bool IsSecure { get; set; }
    }
}
