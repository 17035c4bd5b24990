/*
 * A user control with one Caption dependency property, empty by default, which can be set or bound
 * like any dependency property.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public partial class WaitMatte : UserControl
	{
		#region Constructor

		public WaitMatte()
		{
			InitializeComponent();
		}

		#endregion
		#region Fields

		/// <summary>
		/// The default is the literal "", so Caption is never null unless null is set explicitly.
		/// </summary>
		public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(WaitMatte), new UIPropertyMetadata(""));

		#endregion
		#region Properties

		[System.ComponentModel.Category("Common Properties")]
		public string Caption
		{
			get { return (string)GetValue(CaptionProperty); }
			set { SetValue(CaptionProperty, value); }
		}

		#endregion
	}
}
