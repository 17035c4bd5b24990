/*
 * Routed event arguments that carry one NGSearchObjectsItem along with the routed event being
 * raised.
 */
using System.Windows;

namespace ZalvaRo.UI
{
	public class NGSearchObjectsItemEventArgs : RoutedEventArgs
	{
		/// <summary>
		/// The setter is private, so only the constructor sets the item and it stays fixed for the
		/// life of the args.
		/// </summary>
		public NGSearchObjectsItem Item { get; private set; }

		public NGSearchObjectsItemEventArgs(RoutedEvent routedEvent, NGSearchObjectsItem item)
			: base(routedEvent)
		{
			Item = item;
		}
	}
}
