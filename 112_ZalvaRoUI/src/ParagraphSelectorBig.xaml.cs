/*
 * Lets the user browse folders, pages and paragraph streams to pick a paragraph, and reports the
 * picked paragraph's UID and plugin name. Setting ParagraphUID looks up that paragraph's
 * ancestors, marks its folder in the tree, selects and scrolls to its page, and opens its parent
 * stream. It selects the paragraph once the stream's paragraphs have loaded. The page list's
 * selection handler is attached only after this sequence ends, fails or is skipped, so the page
 * selection made during the load does not reach it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ZalvaRo.UI
{
	public partial class ParagraphSelectorBig : UserControl
	{
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ZalvaRo.UI.ParagraphSelectorBig), new UIPropertyMetadata(null));
		public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(ZalvaRo.UI.ParagraphSelectorBig), new PropertyMetadata(true));
		/// <summary>
		/// Holds the last UID given to the setter, while the getter reads the selector's current
		/// paragraph instead, so the two can differ.
		/// </summary>
		private string paragraphUID;

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

		public bool IsEditable { get { return (bool)GetValue(IsEditableProperty); } set { SetValue(IsEditableProperty, value); } }

		/// <summary>
		/// Returns an empty string, not null, when no paragraph is selected.
		/// </summary>
		public String ParagraphUID
		{
			get
			{
				if (paragraphSelector.SelectedParagraph != null)
				{
					return paragraphSelector.SelectedParagraph.ObjectUID;
				}
				return "";
			}
			set
			{
				paragraphUID = value;
				Load();
			}
		}

		public String ParagraphType
		{
			get
			{
				if (paragraphSelector.SelectedParagraph != null)
				{
					return paragraphSelector.SelectedParagraph.PluginName;
				}
				return "";
			}
		}

		public NGParagraphStream SelectedParagraphStream
		{
			get
			{
				return paragraphStreamSelector.SelectedParagraphStream;
			}
		}

		public ParagraphSelectorBig()
		{
			InitializeComponent();
			treeViewFolder.RootUID = "w0000000000000000000000000000004";
		}

		/// <summary>
		/// Does nothing until both Session and a non-null UID are present. Session has no change
		/// callback, so it must be set before ParagraphUID. An empty UID skips the lookup and just
		/// shows the streams of whatever page the list already has selected.
		/// </summary>
		private void Load()
		{
			if (Session != null && paragraphUID != null)
			{
				if (paragraphUID != string.Empty)
				{
					Session.ParagraphController.QueueLoadAncestorsAndItem(paragraphUID, r =>
					{
						// Ancestors are read from the end of the list: fourth-from-last as folder,
						// third-from-last as page and second-from-last as parent stream, so the
						// list must hold at least four entries.
						ZalvaRo.NGFolder folder = Session.FolderController.GetFolder(r.Ancestors[r.Ancestors.Count - 4].ObjectUID);
						ZalvaRo.NGPluginPage page = Session.PageController.GetItem(r.Ancestors[r.Ancestors.Count - 3].ObjectUID);
						ZalvaRo.NGParagraphStream parentParagraphStream = Session.ParagraphStreamController.GetItem(r.Ancestors[r.Ancestors.Count - 2].ObjectUID);
						treeViewFolder.MarkItem(folder);
						listViewPages.innerListBox.SelectedItem = page;
						listViewPages.innerListBox.ScrollIntoView(page);
						paragraphStreamSelector.Page = page;
						// The stream is opened and the paragraph selected only in the success
						// callback, after the stream's paragraphs have been loaded.
						Session.ParagraphStreamController.QueueLoadAllParagraphs(parentParagraphStream, ps =>
						{
							paragraphStreamSelector.EditParagraphStreambyUID(parentParagraphStream.ObjectUID);
							paragraphSelector.SelectedParagraph = r.Item;
							// Scrolling is deferred to ApplicationIdle priority, so it runs after
							// the dispatcher's pending higher-priority work, such as layout, has
							// run.
							Dispatcher.BeginInvoke((Action)(() =>
							{
								paragraphSelector.BringIntoView(paragraphSelector.SelectedParagraph);
							}),DispatcherPriority.ApplicationIdle);
							AttachSelectionChangedHandler();
						}, x =>
						{
							// A failed paragraph load still attaches the handler, so later page
							// picks keep working.
							AttachSelectionChangedHandler();
						}, false);
					}, x =>
					{
						// If the ancestor lookup fails, the stream selector falls back to the page
						// currently selected in the list.
						paragraphStreamSelector.Page = (ZalvaRo.NGPluginPage)listViewPages.innerListBox.SelectedItem;
						AttachSelectionChangedHandler();
					});
				}
				else
				{
					paragraphStreamSelector.Page = (ZalvaRo.NGPluginPage)listViewPages.innerListBox.SelectedItem;
					AttachSelectionChangedHandler();
				}
			}
		}

		private void AttachSelectionChangedHandler()
		{
			listViewPages.innerListBox.SelectionChanged += innerListBox_SelectionChanged;
		}

		private void innerListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The as cast yields null when nothing is selected, and that null is passed on to the
			// stream selector.
			paragraphStreamSelector.Page = listViewPages.innerListBox.SelectedItem as NGPluginPage;
		}
	}
}
