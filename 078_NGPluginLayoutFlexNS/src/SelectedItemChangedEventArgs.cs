using System.Windows;
using System.Windows.Controls;

namespace NGPluginLayoutFlexNS
{
    /// <summary>
    /// This class provides the selected container object to subscribing objects.
    /// </summary>
    public class SelectedItemChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// The selected container.
        /// </summary>
        /// <value>
        /// The selected container.
        /// </value>
        public IPropertyItemContainer SelectedContainer { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectedItemChangedEventArgs"/> class.
        /// </summary>
        /// <param name="routedEvent">The routed event.</param>
        /// <param name="selectedContainer">The selected container.</param>
        public SelectedItemChangedEventArgs(RoutedEvent routedEvent, IPropertyItemContainer selectedContainer) : base(routedEvent)
        {
            // Stored as passed, with no null check, so handlers may receive a null container. The
            // private setter leaves the value fixed after construction for every listener along
            // the route.
            this.SelectedContainer = selectedContainer;
        }
    }
}
