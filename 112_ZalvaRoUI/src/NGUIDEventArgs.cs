/*
 * Routed event data carrying an object UID, which, unlike the other event data types, has a public
 * setter.
 */
using System.Windows;

namespace ZalvaRo.UI
{
    public class NGUIDEventArgs : RoutedEventArgs
    {
        public string ObjectUID { get; set; }

        public NGUIDEventArgs(RoutedEvent routedEvent, string objectUID)
            : base(routedEvent)
        {
            ObjectUID = objectUID;
        }
    }
}
