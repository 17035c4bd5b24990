/*
 * Shows the paragraphs of one paragraph stream and exposes the one the user picks as
 * SelectedParagraph. A change to either Session or ParagraphStream clears the selection. Once both
 * are set, that change also queues a load of every paragraph in the stream through the session's
 * stream controller. BringIntoView scrolls to the container shown for a given paragraph.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public partial class ParagraphSelector : UserControl
	{
		public static readonly DependencyProperty ParagraphStreamProperty = DependencyProperty.Register("ParagraphStream", typeof(NGParagraphStream), typeof(ZalvaRo.UI.ParagraphSelector), new PropertyMetadata(null, (s, e) => ((ZalvaRo.UI.ParagraphSelector)s).LoadParagraphs()));
		public NGParagraphStream ParagraphStream
		{
			get
			{
				return (NGParagraphStream)GetValue(ParagraphStreamProperty);
			}
			set
			{
				SetValue(ParagraphStreamProperty, value);
			}
		}

		/// <summary>
		/// Runs on every change of either property, so the order in which they are bound does not
		/// matter. While one of them is null, nothing is queued, but the selection is still
		/// cleared.
		/// </summary>
		private void LoadParagraphs()
		{
			SelectedParagraph = null;
			if (Session != null && ParagraphStream != null)
			{
				// No success or failure callbacks are passed, so this control takes no action of
				// its own when the load ends.
				Session.ParagraphStreamController.QueueLoadAllParagraphs(ParagraphStream, null, null, false);
			}
		}

		public static readonly DependencyProperty SelectedParagraphProperty = DependencyProperty.Register("SelectedParagraph", typeof(NGPluginParagraph), typeof(ZalvaRo.UI.ParagraphSelector), new PropertyMetadata(null));
		public NGPluginParagraph SelectedParagraph
		{
			get
			{
				return (NGPluginParagraph)GetValue(SelectedParagraphProperty);
			}
			set
			{
				SetValue(SelectedParagraphProperty, value);
			}
		}

		/// <summary>
		/// Walks the SelectableContainer visual children of this control and brings into view each
		/// one whose ContainerId equals the given paragraph; a null paragraph does nothing.
		/// </summary>
		public void BringIntoView(NGPluginParagraph paragraph)
		{
			if (paragraph != null)
			{
				foreach (SelectableContainer pwc in ZalvaRo.UI.NGUI.GetVisualChildren<SelectableContainer>(this))
				{
					if (pwc.ContainerId == paragraph)
						pwc.BringIntoView();
				}
			}
		}

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ZalvaRo.UI.ParagraphSelector), new PropertyMetadata(null, (s, e) => ((ZalvaRo.UI.ParagraphSelector)s).LoadParagraphs()));
		public NGSession Session
		{
			get
			{
				return (NGSession)GetValue(ParagraphSelector.SessionProperty);
			}
			set
			{
				SetValue(ParagraphSelector.SessionProperty, value);
			}
		}

		public ParagraphSelector()
		{
			InitializeComponent();
		}
	}
}
