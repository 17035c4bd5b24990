/*
 * Declares the routed commands the image-map editor binds to: adding a pin with or without a
 * dialog, adding an area, delete, edit, and four reordering commands. Each is one static instance
 * shared by every editor, named after its field and owned by this class. XAML command bindings and
 * code-behind handlers can therefore refer to the same object.
 */
using System.Windows.Input;

namespace NGPluginParagraphImageMapNS
{
	public static class ImageMapCommands
	{
		public static readonly RoutedUICommand AddPinGui =
			new RoutedUICommand("AddPinGui", "AddPinGui", typeof(ImageMapCommands));

		public static readonly RoutedUICommand AddPin =
			new RoutedUICommand("AddPin", "AddPin", typeof(ImageMapCommands));

		public static readonly RoutedUICommand AddArea =
			new RoutedUICommand("AddArea", "AddArea", typeof(ImageMapCommands));

		public static readonly RoutedUICommand Delete =
			new RoutedUICommand("Delete", "Delete", typeof(ImageMapCommands));

		public static readonly RoutedUICommand Edit =
			new RoutedUICommand("Edit", "Edit", typeof(ImageMapCommands));

		public static readonly RoutedUICommand SendToTop =
			new RoutedUICommand("SendToTop", "SendToTop", typeof(ImageMapCommands));

		public static readonly RoutedUICommand SendToFront =
			new RoutedUICommand("SendToFront", "SendToFront", typeof(ImageMapCommands));

		public static readonly RoutedUICommand SendToBack =
			new RoutedUICommand("SendToBack", "SendToBack", typeof(ImageMapCommands));

		public static readonly RoutedUICommand SendToBottom =
			new RoutedUICommand("SendToBottom", "SendToBottom", typeof(ImageMapCommands));
	}
}
