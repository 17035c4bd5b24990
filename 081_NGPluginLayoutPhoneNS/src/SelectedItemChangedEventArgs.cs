/*
 * Routed event data carrying the property item container that became selected to WPF handlers.
 */
using System.Windows;

namespace NGPluginLayoutPhoneNS {

	public class SelectedItemChangedEventArgs : RoutedEventArgs {

		public IPropertyItemContainer SelectedContainer {
			get;
			// Only the constructor sets it.
			private set;
		}

		public SelectedItemChangedEventArgs(RoutedEvent routedEvent, IPropertyItemContainer selectedContainer) : base(routedEvent) {
			SelectedContainer = selectedContainer;
		}
	}
}
