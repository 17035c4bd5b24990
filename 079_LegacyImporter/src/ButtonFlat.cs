/*
 * A Button whose default style key is its own type, so a ButtonFlat theme style applies.
 */
namespace LegacyImporter
{
	using System.Windows;
	using System.Windows.Controls;

	public class ButtonFlat : Button
	{
		static ButtonFlat()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonFlat), new FrameworkPropertyMetadata(typeof(ButtonFlat)));
		}
	}
}
