/*
 * Routed event data that carries the object the event concerns, set once at construction, with an
 * optional explicit source.
 */
using System.Windows;

namespace ZalvaRo.UI
{
    public class NGObjectEventArgs : RoutedEventArgs
    {
        public NGObject EventObject { get; private set; }

        public NGObjectEventArgs(RoutedEvent routedEvent, NGObject eventObject)
            : base(routedEvent)
        {
            EventObject = eventObject;
        }

        public NGObjectEventArgs(RoutedEvent routedEvent, NGObject eventObject, object source)
            : base(routedEvent, source)
        {
            EventObject = eventObject;
        }
    }
}
