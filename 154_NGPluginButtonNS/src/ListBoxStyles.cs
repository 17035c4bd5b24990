/*
 * List box of button styles that builds its own style collection, shows that collection's
 * ButtonStyles list, and looks up a default template keyed to this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginButtonNS
{
	public class ListBoxStyles : ListBox
	{
		public NGButtonStyleCollection Styles { get; private set; }

		static ListBoxStyles()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ListBoxStyles), new FrameworkPropertyMetadata(typeof(ListBoxStyles)));
		}

		public ListBoxStyles()
		{
			Styles = new NGButtonStyleCollection();
			ItemsSource = Styles.ButtonStyles;
		}

	}
}
