/*
 * A sequence step that, while its style is Active or ActiveEnd, shows whether the page holding
 * ParagraphUID is the standard page stored under PageId. A change to Session, ParagraphUID, PageId
 * or ContainerStyle reruns UpdateDisplay. UpdateDisplay queues a settings load, then the
 * paragraph's ancestors, then compares the two page UIDs. The button stores the current page as
 * the standard and saves. A failure in any step only redraws using the UIDs already held.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaction Logic for SequenceItem.xaml
	/// </summary>
	public partial class SequenceItem : UserControl
	{
		/// <summary>
		/// Both page UIDs start empty. If the first settings load fails, UpdateStandardPage
		/// compares two empty strings and shows the standard text.
		/// </summary>
		private string standardPageUID = "";
		private string currentPageUID = "";

		public static readonly DependencyProperty ContainerStyleProperty = DependencyProperty.Register(
			"ContainerStyle",
			typeof(SequenceItemContainerStyles),
			typeof(SequenceItem),
			new UIPropertyMetadata(
				SequenceItemContainerStyles.Default,
				(s, e) => { ((SequenceItem)s).UpdateStandardPageVisibility(); }));

		[System.ComponentModel.Category("Common Properties")]
		public SequenceItemContainerStyles ContainerStyle
		{
			get { return (SequenceItemContainerStyles)GetValue(ContainerStyleProperty); }
			set { SetValue(ContainerStyleProperty, value); }
		}

		public static readonly DependencyProperty PageCaptionProperty = DependencyProperty.Register(
			"PageCaption",
			typeof(string),
			typeof(SequenceItem),
			new UIPropertyMetadata(""));

		[System.ComponentModel.Category("Common Properties")]
		public string PageCaption
		{
			get { return (string)GetValue(PageCaptionProperty); }
			set { SetValue(PageCaptionProperty, value); }
		}

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(
			"Session",
			typeof(NGSession),
			typeof(SequenceItem),
			new UIPropertyMetadata(
				null,
				(s, e) => { ((SequenceItem)s).UpdateDisplay(); }));

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public static readonly DependencyProperty ParagraphUIDProperty = DependencyProperty.Register(
			"ParagraphUID",
			typeof(string),
			typeof(SequenceItem),
			new UIPropertyMetadata(
				"",
				(s, e) => { ((SequenceItem)s).UpdateDisplay(); }));

		public string ParagraphUID
		{
			get { return (string)GetValue(ParagraphUIDProperty); }
			set { SetValue(ParagraphUIDProperty, value); }
		}

		public static readonly DependencyProperty PageIdProperty = DependencyProperty.Register(
			"PageId",
			typeof(string),
			typeof(SequenceItem),
			new UIPropertyMetadata(
				"",
				(s, e) => { ((SequenceItem)s).UpdateDisplay(); }));

		public string PageId
		{
			get { return (string)GetValue(PageIdProperty); }
			set { SetValue(PageIdProperty, value); }
		}

		private void UpdateStandardPageVisibility()
		{
			// Only the two active styles show the standard-page panel with a black caption. Every
			// other style collapses the panel and greys the caption.
			stackPanelStandardPage.Visibility = (ContainerStyle == SequenceItemContainerStyles.Active || ContainerStyle == SequenceItemContainerStyles.ActiveEnd ? Visibility.Visible : Visibility.Collapsed);
			textBlockCaption.Foreground = ((ContainerStyle == SequenceItemContainerStyles.Active || ContainerStyle == SequenceItemContainerStyles.ActiveEnd) ? Brushes.Black : Brushes.DimGray);

			// This makes an item that becomes active start loading its standard-page state.
			UpdateDisplay();
		}

		private void UpdateDisplay()
		{
			// ParagraphUID is not checked here, so an empty one is still passed to the ancestor
			// load.
			if (Session != null && PageId != "")
			{
				if (ContainerStyle == SequenceItemContainerStyles.Active || ContainerStyle == SequenceItemContainerStyles.ActiveEnd)
				{
					Session.SettingsStandardPagesController.QueueLoad(
						(settings) =>
						{
							// The settings are indexed by PageId. The stored UID is the page
							// currently set as standard.
							standardPageUID = settings[PageId].ObjectUID;

							// The ancestor load is queued only after the settings arrive, so
							// standardPageUID is set before the comparison.
							Session.ParagraphController.QueueLoadAncestorsAndItem(ParagraphUID,
								(ancestors) =>
								{
									// The last page in the ancestor chain is taken as the page
									// that holds the paragraph.
									currentPageUID = ancestors.GetLastPageUID();
									UpdateStandardPage();
								},
								HandleError);
						},
						HandleError);
				}
			}
		}

		public void HandleError(Exception error)
		{
			UpdateStandardPage();
		}

		private void UpdateStandardPage()
		{
			// The wait label is hidden whatever the outcome, including after errors.
			waitLabelStandard.Visibility = Visibility.Collapsed;
			if (currentPageUID == standardPageUID)
			{
				textBlockStandard.Visibility = Visibility.Visible;
				textBlockNoStandard.Visibility = Visibility.Collapsed;
				buttonNoStandard.Visibility = Visibility.Collapsed;
			}
			else
			{
				textBlockStandard.Visibility = Visibility.Collapsed;
				textBlockNoStandard.Visibility = Visibility.Visible;
				buttonNoStandard.Visibility = Visibility.Visible;
			}
		}

		public SequenceItem()
		{
			InitializeComponent();
		}

		private void buttonNoStandard_Click(object sender, RoutedEventArgs e)
		{
			// This writes into the controller's cached settings before saving. If the save
			// succeeds, the local UID is updated so the comparison matches and the button hides.
			Session.SettingsStandardPagesController.Settings[PageId].ObjectUID = currentPageUID;
			Session.SettingsStandardPagesController.QueueSave(
				(s) =>
				{
					standardPageUID = currentPageUID;
					UpdateStandardPage();
				},
				HandleError);
		}
	}
}
