/*
 * Routed event data carrying an object UID together with a query and a hash string, all set once
 * at construction and read-only afterwards.
 */
using System.Windows;

namespace ZalvaRo.UI
{
    public class NGUIDAndQueryEventArgs : RoutedEventArgs
    {
        public string ObjectUID { get; private set; }
        public string Query { get; private set; }
        public string Hash { get; private set; }

        public NGUIDAndQueryEventArgs(RoutedEvent routedEvent, string objectUID, string query, string hash) 
            : base(routedEvent)
        {
            ObjectUID = objectUID;
            Query = query;
            Hash = hash;
        }
    }
}
