/*
 * Runs an object search in a modal dialog and returns the result the user clicks. The list's
 * criteria, results, selection, type filters, sort mode and limit are kept in static fields. The
 * constructor copies them into the list, and Window_Closed copies them back, so reopening the
 * dialog shows the last search again during the same run. Clicking a result stores it and sets
 * DialogResult to true; Esc or a plain close makes Show return null.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI;

/// <summary>
/// Interaction logic for WindowSearch.xaml
/// </summary>
public partial class WindowSearch : Window {
	public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSearch), new PropertyMetadata(null));

	public NGSession Session {
		get { return (NGSession)GetValue(SessionProperty); }
		set { SetValue(SessionProperty, value); }
	}

	public WindowSearch(NGSession session) {
		Session = session;
		InitializeComponent();
		// Must come after InitializeComponent, which creates listBoxSearch.
		listBoxSearch.Criteria = criteria;
		listBoxSearch.Items = items;
		listBoxSearch.SelectedItem = selectedItem;
		listBoxSearch.SearchDownloads = searchDownloads;
		listBoxSearch.SearchPages = searchPages;
		listBoxSearch.SearchParagraphs = searchParagraphs;
		listBoxSearch.SearchPictures = searchPictures;
		listBoxSearch.SearchProducts = searchProducts;
		listBoxSearch.SearchTopics = searchTopics;
		listBoxSearch.SortMode = sortMode;
		listBoxSearch.LimitCount = limitCount;
	}

	private NGSearchObjectsItem objectToEdit;
	/// <summary>
	/// Defaults for the first opening: empty criteria and results, no selection, all six object
	/// types searched, relevance order and a limit of 100.
	/// </summary>
	private static System.Collections.Generic.List<NGSearchObjectsItem> items = new System.Collections.Generic.List<NGSearchObjectsItem>();
	private static string criteria = "";
	private static NGSearchObjectsItem selectedItem = null;
	private static bool searchPages = true;
	private static bool searchTopics = true;
	private static bool searchDownloads = true;
	private static bool searchPictures = true;
	private static bool searchParagraphs = true;
	private static bool searchProducts = true;
	private static ListBoxSearchObjects.SortModes sortMode = ListBoxSearchObjects.SortModes.Relevance;
	private static int limitCount = 100;

	public static NGSearchObjectsItem Show(NGSession session) {
		WindowSearch window = new WindowSearch(session);
		window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
		// A false result, from Esc or a plain close, gives null; in this class only
		// ListBoxSearch_ResultClicked sets DialogResult to true.
		if (window.ShowDialog().Value == false) { return null; }

		return window.objectToEdit;
	}

	public static NGSearchObjectsItem Show(NGSession session, Window owner) {
		WindowSearch window = new WindowSearch(session);
		window.Owner = owner;
		window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
		if (window.ShowDialog().Value == false) { return null; }

		return window.objectToEdit;
	}

	public static NGSearchObjectsItem Show(NGSession session, Control owner) {
		return WindowSearch.Show(session, NGUI.GetParentWindow(owner));
	}

	private void ListBoxSearch_ResultClicked(object sender, NGSearchObjectsItemEventArgs e) {
		objectToEdit = e.Item;
		DialogResult = true;
	}

	/// <summary>
	/// Runs on every close, so the search state is saved whether or not a result was chosen.
	/// </summary>
	private void Window_Closed(object sender, System.EventArgs e) {
		criteria = listBoxSearch.Criteria;
		items = listBoxSearch.Items;
		selectedItem = listBoxSearch.SelectedItem;
		searchDownloads = listBoxSearch.SearchDownloads;
		searchPages = listBoxSearch.SearchPages;
		searchParagraphs = listBoxSearch.SearchParagraphs;
		searchPictures = listBoxSearch.SearchPictures;
		searchProducts = listBoxSearch.SearchProducts;
		searchTopics = listBoxSearch.SearchTopics;
		sortMode = listBoxSearch.SortMode;
		limitCount = listBoxSearch.LimitCount;
	}

	/// <summary>If you press Esc, exit</summary>
	private void Window_KeyDown(object sender, KeyEventArgs e) {
		if (e.Key == Key.Escape) {
			DialogResult = false;
			e.Handled = true;
		}
	}

	private void Window_Closing(object sender, CancelEventArgs e) {
		// Refuses to close while the list reports Busy, so neither Esc nor a plain close has any
		// effect until the search finishes.
		if (listBoxSearch.Busy) {
			e.Cancel = true;
		}
	}
}
