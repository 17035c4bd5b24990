/*
 * A TabControl whose default style key is its own type, so a StepsControl theme style applies.
 */
using System.Windows;
using System.Windows.Controls;

namespace LegacyImporter
{
	public class StepsControl : TabControl
	{
		static StepsControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(StepsControl), new FrameworkPropertyMetadata(typeof(StepsControl)));
		}
	}
}
