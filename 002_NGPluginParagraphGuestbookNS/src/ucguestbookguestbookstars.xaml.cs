/*
 * A lookless star control whose appearance comes entirely from a template. Its static constructor
 * points the default style key at Star. It carries two boolean states, IsSelected and IsHover,
 * both false by default, which a template or binding can read or set.
 */
using System.Windows;
using System.Windows.Controls;


namespace NGPluginParagraphGuestbookNS
{
	public class Star : Control
	{
		#region static
		
		static Star ()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata (typeof (Star),
				    new FrameworkPropertyMetadata (typeof (Star)));
		}
		
		
		/// <summary>
		/// No change callback is registered, so setting either property runs no code here and only
		/// stores the state.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register ("IsSelected", typeof (bool), typeof (Star),
			      new UIPropertyMetadata (false));
		
		
		public static readonly DependencyProperty IsHoverProperty =
			DependencyProperty.Register ("IsHover", typeof (bool), typeof (Star),
			      new UIPropertyMetadata (false));
		
		#endregion

		
		#region properties

		public bool IsSelected
		{
			get => (bool)GetValue (IsSelectedProperty);
            set => SetValue (IsSelectedProperty, value);
        }


		public bool IsHover
		{
			get => (bool)GetValue (IsHoverProperty);
            set => SetValue (IsHoverProperty, value);
        }
		
		#endregion

		
		#region contrustion

		public Star ()
		{
		}

		#endregion
	}
}
