/*
 * Lets the user pick a revision of a plugin page in a modal dialog and returns it for editing.
 * Session and Page are dependency properties set before InitializeComponent, so the markup's
 * bindings can see them while the window is built. Picking a revision through the list's edit
 * event stores it and sets DialogResult to true, which closes the window. Any other way of closing
 * makes Show return null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI;

/// <summary>
/// Interaction logic for WindowRevisionsPage.xaml
/// </summary>
public partial class WindowRevisionsPage : Window {
	public WindowRevisionsPage(NGSession session, NGPluginPage page) {
		Session = session;
		Page = page;
		InitializeComponent();
	}

	public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowRevisionsPage), new UIPropertyMetadata(null));

	[System.ComponentModel.Category("Common Properties")]
	public NGSession Session {
		get { return (NGSession)GetValue(SessionProperty); }
		set { SetValue(SessionProperty, value); }
	}

	public static readonly DependencyProperty PageProperty = DependencyProperty.Register("Page", typeof(NGPluginPage), typeof(WindowRevisionsPage), new UIPropertyMetadata(null));

	public NGPluginPage Page {
		get { return (NGPluginPage)GetValue(PageProperty); }
		set { SetValue(PageProperty, value); }
	}

	/// <summary>
	/// Set only by ListViewEditableRevisions_EditRevision and read by Show after the dialog returns
	/// true.
	/// </summary>
	internal NGPluginPage revisionToEdit;

	public static NGPluginPage Show(NGSession session, NGPluginPage page) {
		WindowRevisionsPage window = new WindowRevisionsPage(session, page);
		window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
		if (window.ShowDialog() != true) {
			return null;
		}

		return window.revisionToEdit;
	}

	public static NGPluginPage Show(NGSession session, NGPluginPage page, Window owner) {
		WindowRevisionsPage window = new WindowRevisionsPage(session, page);
		window.Owner = owner;
		window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
		if (window.ShowDialog() != true) {
			return null;
		}

		return window.revisionToEdit;
	}

	public static NGPluginPage Show(NGSession session, NGPluginPage page, Control owner) {
		return WindowRevisionsPage.Show(session, page, NGUI.GetParentWindow(owner));
	}

	private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
		NGUI.ShowHelpForWindow(this, false);
	}

	private void Window_Loaded(object sender, RoutedEventArgs e) {
		// Freezes the first laid-out size as the minimum, so the user can enlarge the window but
		// not shrink it below its initial layout.
		this.MinWidth = this.ActualWidth;
		this.MinHeight = this.ActualHeight;
	}

	private void ListViewEditableRevisions_EditRevision(NGPluginPage revision) {
		revisionToEdit = revision;
		DialogResult = true;
	}
}
