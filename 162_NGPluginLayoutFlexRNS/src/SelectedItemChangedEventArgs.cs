/*
 * Routed event arguments that carry a property item container to handlers of the routed event they
 * are built with.
 */
using System.Windows;

namespace NGPluginLayoutFlexRNS {
    public class SelectedItemChangedEventArgs : RoutedEventArgs {
        /// <summary>
        /// Handlers can read this but not replace it; only the constructor sets it.
        /// </summary>
        public IPropertyItemContainer SelectedContainer { get; private set; }

        public SelectedItemChangedEventArgs(RoutedEvent routedEvent, IPropertyItemContainer selectedContainer)
            : base(routedEvent) {
            SelectedContainer = selectedContainer;
        }
    }
}
