/*
 * Modal dialog for editing the page assignments held in the session's standard pages settings. On
 * load it queues an asynchronous load and clones every entry into the StandardPages dictionary
 * that the window edits. On OK it copies only the changed page UIDs back into the shared settings
 * and queues a save. The window closes once that save succeeds, or at once when nothing changed.
 * LoadState tracks these phases, disabling both buttons while loading or saving and refusing to
 * close while a save is pending. Show returns gotoPageUID, which a page selector's GotoPage action
 * fills and OK clears.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public partial class WindowEditStandardPages : Window
	{
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditStandardPages), new UIPropertyMetadata(null));

		public static readonly DependencyProperty StandardPagesProperty = DependencyProperty.Register("StandardPages", typeof(Dictionary<string, NGStandardPage>), typeof(WindowEditStandardPages), new UIPropertyMetadata(null));

		/// <summary>
		/// Set by PageSelectorSmall_GotoPage and reset to empty by OK, so Show returns a UID only
		/// when the last accept came from a GotoPage action.
		/// </summary>
		string gotoPageUID = "";

		/// <summary>
		/// Never reset. Once ReadFromControls has written a change into the shared settings, a
		/// later comparison finds no difference there, so this flag keeps a retry after a failed
		/// save from closing without saving.
		/// </summary>
		bool dirty = false;

		public Dictionary<string, NGStandardPage> StandardPages
		{
			get { return (Dictionary<string, NGStandardPage>)GetValue(StandardPagesProperty); }
			set { SetValue(StandardPagesProperty, value); }
		}

		public WindowEditStandardPages(NGSession session)
		{
			Session = session;

			InitializeComponent();
		}

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		NGObject.LoadStates LoadState
		{
			get
			{
				return loadStateChrome.LoadState;
			}
			set
			{
				loadStateChrome.LoadState = value;

				// Both buttons stay disabled while loading or saving and are enabled in every
				// other state.
				buttonCancel.IsEnabled = value != NGObject.LoadStates.Loading && value != NGObject.LoadStates.Saving;
				buttonOK.IsEnabled = buttonCancel.IsEnabled;
			}
		}

		public static string Show(NGSession session)
		{
			WindowEditStandardPages window = new WindowEditStandardPages(session)
			{
				WindowStartupLocation = WindowStartupLocation.CenterScreen
			};

			window.ShowDialog();

			return window.gotoPageUID;
		}

		public static string Show(NGSession session, Window owner)
		{
			WindowEditStandardPages window = new WindowEditStandardPages(session)
			{
				Owner = owner,
				WindowStartupLocation = WindowStartupLocation.CenterOwner
			};

			window.ShowDialog();

			return window.gotoPageUID;
		}

		public static string Show(NGSession session, System.Windows.Controls.Control owner)
		{
			return Show(session, NGUI.GetParentWindow(owner));
		}

		private void Accept()
		{
			if (ReadFromControls())
			{
				LoadState = NGObject.LoadStates.Saving;

				// The save uses the controller's own Settings object, which ReadFromControls has
				// already updated in place.
				Session.SettingsStandardPagesController.QueueSave(HandleSaveSuccess, HandleError);
			}
			else
			{
				DialogResult = true; // Nothing to do
			}
		}

		private void HandleSaveSuccess(NGObjectChange reusult)
		{
			LoadState = NGObject.LoadStates.Normal;

			DialogResult = true;
		}

		private void WriteToControls()
		{
			LoadState = NGObject.LoadStates.Loading;

			Session.SettingsStandardPagesController.QueueLoad(HandleLoadSuccess, HandleError);
		}

		private void HandleLoadSuccess(NGSettingsStandardPages settings)
		{
			// We don't want to work on the original objects as they are shared with the main program. Changing them directly could produce confusing errors in the main program.
			// We make a clean instance copy and save only the changes which are easier to compute later.

			var standardPages = new Dictionary<string, NGStandardPage>();

			foreach (var item in settings.Pages)
			{
				standardPages.Add(item.Key, item.Value.Clone());
			}

			StandardPages = standardPages;

			// The ascending Caption sort is added to the default view of the Values collection, so
			// bindings to StandardPages.Values share that ordering.
			System.Windows.Data.CollectionViewSource.GetDefaultView(StandardPages.Values).SortDescriptions.Add(new SortDescription("Caption", ListSortDirection.Ascending));

			LoadState = NGObject.LoadStates.Normal;
		}

		private void HandleError(Exception ex)
		{
			NGUI.HandleException(ex);

			// The window stays open after an error, so OK can be pressed again.
			LoadState = NGObject.LoadStates.Normal;
		}

		/// <summary>
		/// Compares each cloned entry against the shared settings by key and copies only differing
		/// page UIDs back; returns whether anything was copied, now or in an earlier call whose save
		/// failed. Assumes every key in the clone still exists in the settings.
		/// </summary>
		private bool ReadFromControls()
		{
			// StandardPages is still null when the load has not finished or has failed; Accept
			// then closes the dialog without saving.
			if (StandardPages == null)
			{
				return false;
			}

			foreach (var item in StandardPages)
			{
				if (Session.SettingsStandardPagesController.Settings[item.Key].ObjectUID != item.Value.ObjectUID)
				{
					Session.SettingsStandardPagesController.Settings[item.Key].ObjectUID = item.Value.ObjectUID;
					dirty = true;
				}
			}

			return dirty;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			gotoPageUID = "";
			Accept();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this);
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing is refused while a save is queued, so the save callbacks find the window
			// still open.
			if (LoadState == NGObject.LoadStates.Saving)
			{
				e.Cancel = true;
			}
		}

		private void PageSelectorSmall_GotoPage(object sender, RoutedEventArgs e)
		{
			PageSelectorSmall pmpp = sender as PageSelectorSmall;

			if (pmpp != null)
			{
				// The UID is stored before accepting, so a GotoPage click with no edits still
				// closes the dialog and Show returns that UID.
				gotoPageUID = pmpp.SelectedUID;
				Accept();
			}
		}
	}
}
