/*
 * Modal dialog for the posts of one guestbook paragraph, identified by a session and a paragraph
 * UID. Both values are held as dependency properties and are set before InitializeComponent, so
 * they already hold values when the XAML is loaded. Static Show overloads create the window,
 * center it on the screen or on an owner, and report whether it closed with DialogResult true. OK
 * runs Accept and closes the dialog only when Accept succeeds.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphGuestbookNS
{
	/// <summary>
	/// Interaction logic for WindowEditPosts.xaml
	/// </summary>
	public partial class WindowEditPosts : Window
	{
		#region Dependency Properties
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditPosts), new UIPropertyMetadata(null));

		[System.ComponentModel.Category("Common Properties")]
		public  NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}
		
		public static readonly DependencyProperty ParagraphUIDProperty = DependencyProperty.Register("ParagraphUID", typeof(string), typeof(WindowEditPosts), new UIPropertyMetadata(null));

		public string ParagraphUID
		{
			get { return (string)GetValue(ParagraphUIDProperty); }
			set { SetValue(ParagraphUIDProperty, value); }
		}
		#endregion

		#region Constructor
		public WindowEditPosts(NGSession session,string paragraphUid)
		{
			Session = session;
			ParagraphUID = paragraphUid;
			InitializeComponent();
		}
		#endregion
		#region Static Methods
		public static bool Show(NGSession session, string paragraphUid)
		{
			WindowEditPosts _window = new WindowEditPosts(session,paragraphUid);
			_window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// ShowDialog returns a nullable bool, and any result other than true, including null,
			// maps to false.
			return _window.ShowDialog() == true ? true : false;
		}

		public static bool Show(NGSession session, string paragraphUid, Window owner)
		{
			WindowEditPosts _window = new WindowEditPosts(session,paragraphUid);
			_window.Owner = owner;
			_window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return _window.ShowDialog() == true ? true : false;
		}

		/// <summary>
		/// Uses the control's parent window as the owner.
		/// </summary>
		public static bool Show(NGSession session, string paragraphUid, System.Windows.Controls.Control owner)
		{
			return WindowEditPosts.Show(session, paragraphUid, owner.GetParentWindow());
		}
		#endregion
		#region Methods
		/// <summary>
		/// Returns false when Validate rejects the input. That keeps the dialog open, because
		/// buttonOK_Click sets DialogResult only when Accept returns true.
		/// </summary>
		private bool Accept()
		{
			if (Validate())
			{
				ReadFromControls();
				return true;
			}
			return false;
		}
		#endregion
		#region Private Methods
		private void WriteToControls()
		{

		}
		private void ReadFromControls()
		{
		}

		private bool Validate()
		{
			return true;
		}
		#endregion
		#region Event Handlers

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			// Closes dialog with result = false
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept())
			{
				this.DialogResult = true;
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}
		#endregion
		/// <summary>
		/// Opens the guestbook help for this window, using the same help file helper as the
		/// single-post editor.
		/// </summary>
		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(NGPluginParagraphFactoryGuestbook.HelpFileHelper, this);
		}

	}
}
