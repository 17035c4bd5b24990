/*
 * A modal WPF dialog for viewing and editing the session's typography settings. When the window
 * loads, it queues a load through the session's settings controller and fills the editor in the
 * success callback. OK and Apply copy the editor's values into the controller's settings and queue
 * a save only when those values differ from the stored ones. The LoadState setter drives the
 * overlay and the accept buttons while a load or save runs, and each callback sets it back to
 * Normal.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTypographyNS
{
	public partial class WindowConfig : Window
	{
		// SESSION
		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register(nameof(Session), typeof(NGSession), typeof(WindowConfig), new UIPropertyMetadata());

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public NGObject.LoadStates LoadState
		{
			get { return loadStateChrome.LoadState; }
			set
			{
				loadStateChrome.LoadState = value;
				// Normal hides the overlay and re-enables Apply, OK and Cancel; Loading and Saving
				// block them so no second save is queued while one is running.
				switch (value)
				{
					case NGObject.LoadStates.Normal:
						loadStateChrome.Visibility = Visibility.Collapsed;
						stackPanelAccept.IsEnabled = true;
						break;
					case NGObject.LoadStates.Loading:
					case NGObject.LoadStates.Saving:
						loadStateChrome.Visibility = Visibility.Visible;
						stackPanelAccept.IsEnabled = false;
						break;
				}
			}
		}

		/// <summary>
		/// Returns true only when the dialog ends with DialogResult true; closing the window any
		/// other way gives a null or false result, which compares as false.
		/// </summary>
		public static bool Show(NGSession session)
		{
			WindowConfig windowConfig = new WindowConfig(session)
			{
				WindowStartupLocation = WindowStartupLocation.CenterScreen,
			};
			return windowConfig.ShowDialog() == true;
		}

		public static bool Show(NGSession session, Window owner)
		{
			WindowConfig windowConfig = new WindowConfig(session)
			{
				Owner = owner,
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
			};
			return windowConfig.ShowDialog() == true;
		}

		/// <summary>
		/// Resolves the control's parent window and uses it as the owner, so the dialog centres on
		/// that window.
		/// </summary>
		public static bool Show(NGSession session, Control owner)
		{
			return Show(session, NGUI.GetParentWindow(owner));
		}

		public WindowConfig(NGSession session)
		{
			// Session is assigned before InitializeComponent, so it is already set when the markup
			// is built.
			Session = session;
			InitializeComponent();
		}

		private void Accept()
		{
			// When nothing has changed, the dialog closes at once without a save round trip.
			if (IsDirty())
			{
				LoadState = NGObject.LoadStates.Saving;
				// Writes straight into the controller's Settings object, and the dialog stays open
				// until HandleSaveSuccess sets DialogResult.
				typographyEditor.SaveToSettings(Session.SettingsTypographyController.Settings);
				Session.SettingsTypographyController.QueueSave(HandleSaveSuccess, HandleError);
			}
			else
				DialogResult = true;
		}

		private bool IsDirty()
		{
			// Builds a fresh settings object from the editor's values and compares it with the
			// controller's current settings; a mismatch means the editor holds unsaved changes.
			NGPluginTypographySettings settingsNew = new NGPluginTypographySettings();
			typographyEditor.SaveToSettings(settingsNew);
			return !settingsNew.ComparePropertiesTo(Session.SettingsTypographyController.Settings);
		}

		private void WriteToControls()
		{
			LoadState = NGObject.LoadStates.Loading;
			Session.SettingsTypographyController.QueueLoad(HandleLoadSuccess, HandleError);
		}

		private void HandleError(Exception ex)
		{
			// Returns to Normal before reporting the error so the buttons are usable again.
			LoadState = NGObject.LoadStates.Normal;
			NGUI.HandleException(ex, this);
		}

		private void HandleLoadSuccess(NGPluginTypographySettings result)
		{
			LoadState = NGObject.LoadStates.Normal;
			typographyEditor.LoadFromSettings(result);
		}

		private void HandleSaveSuccess(NGObjectChange result)
		{
			LoadState = NGObject.LoadStates.Normal;
			// Setting DialogResult closes the modal dialog and makes Show return true.
			DialogResult = true;
		}

		private void HandleApplySuccess(NGObjectChange result)
		{
			// Apply keeps the dialog open, so only the state is reset.
			LoadState = NGObject.LoadStates.Normal;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			Accept();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Settings are reloaded every time the window finishes loading.
			WriteToControls();
		}

		void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			HTMLHelp.DisplayTOC(NGPluginTypography.HelpFile);
		}

		private void buttonOpen_Click(object sender, RoutedEventArgs e)
		{
			typographyEditor.Open();
		}

		private void buttonSave_Click(object sender, RoutedEventArgs e)
		{
			typographyEditor.Save();
		}

		private void buttonApply_Click(object sender, RoutedEventArgs e)
		{
			Apply();
		}

		private void Apply()
		{
			// Uses the same save path as Accept but does not close the dialog; when nothing has
			// changed, it does nothing.
			if (IsDirty())
			{
				LoadState = NGObject.LoadStates.Saving;
				typographyEditor.SaveToSettings(Session.SettingsTypographyController.Settings);
				Session.SettingsTypographyController.QueueSave(HandleApplySuccess, HandleError);
			}
		}

		private void ButtonSetGlobalFont_FontFamilyClicked(object sender, FontFamilyRoutedEventArgs e)
		{
			// The "confirmFont" resource is formatted with the family name, and the editor applies
			// the family only if the user answers OK.
			if (MessageBox.Show(
				string.Format((string)Resources["confirmFont"], e.FontFamily.Source),
				Title,
				MessageBoxButton.OKCancel,
				MessageBoxImage.Question) == MessageBoxResult.OK)
			{
				typographyEditor.ApplyFontFamily(e.FontFamily.Source);
			}
		}
	}
}
