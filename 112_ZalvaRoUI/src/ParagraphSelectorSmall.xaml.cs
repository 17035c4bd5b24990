/*
 * A compact picker that shows one paragraph chosen by UID: its caption, plugin caption and factory
 * image, or else a message for not initialized, loading, not found or error. Changing Session or
 * SelectedUID reloads through the paragraph controller, and the LoadState setter switches which of
 * five elements is visible. The UID changes through a selection dialog, the Delete command, or a
 * dropped paragraph link. The Go command raises the bubbling GotoParagraph event for an ancestor
 * to handle. DisallowShadowCopy is passed to the dialog and makes drops refuse shadow-copy
 * paragraphs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
	public partial class ParagraphSelectorSmall : UserControl
	{
		/// <summary>
		/// Bubbles, so any ancestor element can handle it; the args carry only this control as
		/// source.
		/// </summary>
		public static readonly RoutedEvent GotoParagraphEvent = EventManager.RegisterRoutedEvent("GotoParagraph", routingStrategy: RoutingStrategy.Bubble, handlerType: typeof(RoutedEventHandler), ownerType: typeof(ZalvaRo.UI.ParagraphSelectorSmall));
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ZalvaRo.UI.ParagraphSelectorSmall), new UIPropertyMetadata(null, (s, e) => ((ZalvaRo.UI.ParagraphSelectorSmall)s).Load()));
		/// <summary>
		/// The default is the empty string, which this control treats as no selection. WPF calls
		/// the change callback only when the value actually changes, so assigning the same UID
		/// again does not reload.
		/// </summary>
		public static readonly DependencyProperty SelectedUIDProperty = DependencyProperty.Register("SelectedUID", typeof(string), typeof(ZalvaRo.UI.ParagraphSelectorSmall), new UIPropertyMetadata("", (s, e) => ((ZalvaRo.UI.ParagraphSelectorSmall)s).Load()));
		public static readonly DependencyProperty DisallowShadowCopyProperty = DependencyProperty.Register("DisallowShadowCopy", typeof(bool), typeof(ZalvaRo.UI.ParagraphSelectorSmall), new PropertyMetadata(false));
		/// <summary>
		/// The callback updates the Go button; the constructor also calls SetShowGo, because the
		/// callback does not run for the default value false.
		/// </summary>
		public static readonly DependencyProperty ShowGoProperty = DependencyProperty.Register("ShowGo", typeof(bool), typeof(ZalvaRo.UI.ParagraphSelectorSmall), new UIPropertyMetadata(false, (s, e) => ((ZalvaRo.UI.ParagraphSelectorSmall)s).SetShowGo()));
		public static readonly DependencyProperty ParagraphCaptionProperty = DependencyProperty.Register("ParagraphCaption", typeof(string), typeof(ZalvaRo.UI.ParagraphSelectorSmall), new UIPropertyMetadata(""));
		public static readonly DependencyProperty ParagraphTypeProperty = DependencyProperty.Register("ParagraphType", typeof(string), typeof(ZalvaRo.UI.ParagraphSelectorSmall), new PropertyMetadata(""));

		/// <summary>
		/// Backing field for LoadState; write it only through the property, whose setter also
		/// updates which elements are visible.
		/// </summary>
		private NGObject.LoadStates loadState;

		public event RoutedEventHandler GotoParagraph { add { AddHandler(GotoParagraphEvent, value); } remove { RemoveHandler(GotoParagraphEvent, value); } }

		public ParagraphSelectorSmall()
		{
			this.InitializeComponent();
			// Sets the not-initialized layout before any Session or UID has arrived.
			LoadState = NGObject.LoadStates.NotInitialized;
			SetShowGo();
		}

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

		[System.ComponentModel.Category("Common Properties")]
		public string SelectedUID { get { return (string)GetValue(SelectedUIDProperty); } set { SetValue(SelectedUIDProperty, value); } }

		public bool DisallowShadowCopy { get { return (bool)GetValue(DisallowShadowCopyProperty); } set { SetValue(DisallowShadowCopyProperty, value); } }

		[System.ComponentModel.Category("Common Properties")]
		public bool ShowGo { get { return (bool)GetValue(ShowGoProperty); } set { SetValue(ShowGoProperty, value); } }

		private void SetShowGo()
		{
			buttonGo.Visibility = ZalvaRo.UI.NGUI.BoolToVisibilty(ShowGo);
		}


		public string ParagraphCaption { get { return (string)GetValue(ParagraphCaptionProperty); } set { SetValue(ParagraphCaptionProperty, value); } }

		public string ParagraphType { get { return (string)GetValue(ParagraphTypeProperty); } set { SetValue(ParagraphTypeProperty, value); } }

		private NGObject.LoadStates LoadState
		{
			get
			{
				return loadState;
			}
			set
			{
				loadState = value;
				// Each listed state makes exactly one of the five elements visible; a value not
				// listed here leaves the previous visibilities as they were.
				switch (loadState)
				{
					case NGObject.LoadStates.NotInitialized:
						gridPage.Visibility = Visibility.Hidden;
						textBlockNotInitialized.Visibility = Visibility.Visible;
						waitLabel.Visibility = Visibility.Hidden;
						labelNotFound.Visibility = Visibility.Hidden;
						labelError.Visibility = Visibility.Hidden;
						break;
					case NGObject.LoadStates.Normal:
						gridPage.Visibility = Visibility.Visible;
						textBlockNotInitialized.Visibility = Visibility.Hidden;
						waitLabel.Visibility = Visibility.Hidden;
						labelNotFound.Visibility = Visibility.Hidden;
						labelError.Visibility = Visibility.Hidden;
						break;
					case NGObject.LoadStates.Loading:
						gridPage.Visibility = Visibility.Hidden;
						textBlockNotInitialized.Visibility = Visibility.Hidden;
						waitLabel.Visibility = Visibility.Visible;
						labelNotFound.Visibility = Visibility.Hidden;
						labelError.Visibility = Visibility.Hidden;
						break;
					case NGObject.LoadStates.NotFound:
						gridPage.Visibility = Visibility.Hidden;
						textBlockNotInitialized.Visibility = Visibility.Hidden;
						waitLabel.Visibility = Visibility.Hidden;
						labelNotFound.Visibility = Visibility.Visible;
						labelError.Visibility = Visibility.Hidden;
						break;
					case NGObject.LoadStates.Error:
						gridPage.Visibility = Visibility.Hidden;
						textBlockNotInitialized.Visibility = Visibility.Hidden;
						waitLabel.Visibility = Visibility.Hidden;
						labelNotFound.Visibility = Visibility.Hidden;
						labelError.Visibility = Visibility.Visible;
						break;
				}
				// Asks WPF to re-evaluate CanExecute, so command sources pick up the current
				// Delete and Go availability after a state change.
				CommandManager.InvalidateRequerySuggested();
			}
		}

		private void HandleGotoPage()
		{
			RaiseEvent(new RoutedEventArgs(ParagraphSelectorSmall.GotoParagraphEvent, this));
		}

		/// <summary>
		/// NGRestNotFoundException and NGRestInTrashException both show the not-found label; any
		/// other exception shows the generic error label.
		/// </summary>
		private void HandleError(Exception loadException)
		{
			if (loadException is NGRestNotFoundException || loadException is NGRestInTrashException)
			{
				LoadState = NGObject.LoadStates.NotFound;
			}
			else
			{
				LoadState = NGObject.LoadStates.Error;
			}
		}

		private void Load()
		{
			// A missing Session or an empty UID shows the not-initialized state instead of
			// loading.
			if (Session != null && SelectedUID != "")
			{
				// Caption and type are cleared before the request, so the previous paragraph's
				// values are not shown while the new one loads.
				ParagraphCaption = "";
				ParagraphType = "";
				LoadState = NGObject.LoadStates.Loading;
				// A load whose UID is no longer the selection when it completes is ignored, so it
				// cannot overwrite a newer one.
				string uid = SelectedUID;
				Session.ParagraphController.QueueLoadAncestorsAndItem(uid, delegate (ZalvaRo.NGItemListController<ZalvaRo.NGPluginParagraph>.LoadAncestorsAndItemResult r)
				{
					if (uid != SelectedUID) return;
					ParagraphCaption = r.Item.DisplayName;
					ParagraphType = r.Item.PluginCaption;
					imageType.Source = r.Item.Factory.Image;
					// An item whose display name is empty falls back to the "unnamed" string from
					// this control's resources.
					if (ParagraphCaption == "")
					{
						ParagraphCaption = (String)Resources["unnamed"];
					}
					LoadState = NGObject.LoadStates.Normal;
				}, (x) => { if (uid == SelectedUID) HandleError(x); });
			}
			else
			{
				LoadState = NGObject.LoadStates.NotInitialized;
			}
		}

		/// <summary>
		/// Opens the selection dialog with the current UID. A null result leaves the selection
		/// unchanged; any other UID replaces it and triggers Load. Returns true exactly when a UID
		/// came back.
		/// </summary>
		public bool SelectParagraph()
		{
			String selectedItemUID = ZalvaRo.UI.WindowSelectParagraph.Show(SelectedUID, DisallowShadowCopy, Session,this);
			if (selectedItemUID != null)
			{
				SelectedUID = selectedItemUID;
			}
			return selectedItemUID != null;
		}

		/// <summary>
		/// Setting the empty string makes Load switch to the not-initialized state.
		/// </summary>
		private void DeleteParagraph()
		{
			SelectedUID = "";
		}

		private void CommandBindingSelect_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			SelectParagraph();
		}

		private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			DeleteParagraph();
		}

		/// <summary>
		/// Enabled only while a UID is set; a failed or pending load does not disable it.
		/// </summary>
		private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (SelectedUID == "")
			{
				return;
			}
			e.CanExecute = true;
		}

		/// <summary>
		/// Like Delete, Go checks only that a UID is set, so it is enabled even while loading or
		/// after a not-found error.
		/// </summary>
		private void CommandBindingGo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (SelectedUID == "")
			{
				return;
			}
			e.CanExecute = true;
		}

		private void CommandBindingGo_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			HandleGotoPage();
		}

		/// <summary>
		/// Marks the event handled and starts from no effect, so only a DragDataLink carrying a
		/// paragraph shows the link effect. With DisallowShadowCopy set, a paragraph whose
		/// PluginName is NGPluginParagraphShadowCopy is refused.
		/// </summary>
		private void Border_DragOver(object sender, DragEventArgs e)
		{
			e.Handled = true;
			e.Effects = DragDropEffects.None;
			DragDataLink data = e.Data.GetData(typeof(DragDataLink)) as DragDataLink;
			if (data != null)
			{
				NGPluginParagraph paragraph = data.LinkedObject as NGPluginParagraph;
				if (paragraph != null)
				{
					if (!DisallowShadowCopy || paragraph.PluginName != "NGPluginParagraphShadowCopy")
						e.Effects = DragDropEffects.Link;
				}
			}
		}

		/// <summary>
		/// Applies the same checks as DragOver before accepting. An accepted paragraph's UID
		/// becomes the selection, which triggers Load.
		/// </summary>
		private void Border_Drop(object sender, DragEventArgs e)
		{
			DragDataLink data = e.Data.GetData(typeof(DragDataLink)) as DragDataLink;
			if (data != null)
			{
				NGPluginParagraph paragraph = data.LinkedObject as NGPluginParagraph;
				if (paragraph != null)
				{
					if (!DisallowShadowCopy || paragraph.PluginName != "NGPluginParagraphShadowCopy")
						SelectedUID = paragraph.ObjectUID;
				}
			}
		}
	}
}
