/*
 * A Button whose static constructor points its default style key at Reset, so a theme style for
 * Reset is used instead of Button's.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphGuestbookNS
{
	public class Reset : Button
	{
		#region construction

		static Reset ()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata (typeof (Reset),
			      new FrameworkPropertyMetadata (typeof (Reset)));
		}
		
		
		public Reset ()
		{
		}
		
		#endregion
	}
}
