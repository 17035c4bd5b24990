/*
 * Contract for any type that exposes a list of button styles.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginButtonNS
{
	public interface IButtonStyleCollection
	{
		List<NGButtonStyle> ButtonStyles { get; }
	}
}
