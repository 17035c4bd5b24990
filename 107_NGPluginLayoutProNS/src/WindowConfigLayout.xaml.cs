/*
 * Modal dialog that edits the layout-pro settings as tabs. When the window loads, it queues a
 * settings load, then a load of the style configuration named by the settings' Template, and
 * builds one tab with a config control for each section. OK gathers every control's values into a
 * cleared Config dictionary and saves only when something changed. The dialog result becomes true
 * after that save, or at once when nothing changed. LoadState disables the commands and blocks
 * closing while a queued load or save is running.
 */
using System;
using System.Collections.Generic;
using ZalvaRo;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ZalvaRo.UI;
using System.Windows.Markup;

namespace NGPluginLayoutProNS
{
	/// <summary>
	/// Interaction logic for WindowConfigLayout.xaml
	/// </summary>
	public partial class WindowConfigLayout : Window
	{

		private NGSettingsController<NGPluginLayoutProSettings> SettingsController;
		private NGPluginLayoutProConfigController ConfigController;
		private NGPluginLayoutProSettings Settings;
		private NGPluginLayoutProConfig Config;
		public NGSession Session { get; private set; }

		private List<LayoutConfigControl> layoutConfigControls;

		private NGObject.LoadStates LoadState
		{
			get
			{
				return loadStateChrome.LoadState;
			}
			set
			{
				loadStateChrome.LoadState = value;

				// Loading and Saving show the progress chrome and disable the command panel, so OK
				// cannot start a second save. Any other state hides the chrome and re-enables the
				// panel.
				if (value == NGObject.LoadStates.Loading || value == NGObject.LoadStates.Saving)
				{
					loadStateChrome.Visibility = Visibility.Visible;
					stackPanelCommand.IsEnabled = false;
				}
				else
				{
					loadStateChrome.Visibility = Visibility.Collapsed;                    
					stackPanelCommand.IsEnabled = true;
				}
			}
		}

		public WindowConfigLayout(NGSettingsController<NGPluginLayoutProSettings> settingsController, NGPluginLayoutProConfigController configController, NGSession session)
		{
			this.Session = session;
			this.SettingsController = settingsController;
			this.ConfigController = configController;
			this.DataContext = this;
			InitializeComponent();
		}

		public static Boolean Show(NGSettingsController<NGPluginLayoutProSettings> settingsController, NGPluginLayoutProConfigController configController, NGSession session)
		{
			var window = new WindowConfigLayout(settingsController, configController, session);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// ShowDialog returns a nullable bool, and only an explicit true counts as accepted.
			return window.ShowDialog() == true;
		}

		public static Boolean Show(NGSettingsController<NGPluginLayoutProSettings> settingsController, NGPluginLayoutProConfigController configController, NGSession session, System.Windows.Window owner)
		{
			var window = new WindowConfigLayout(settingsController, configController, session);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return window.ShowDialog() == true;
		}

		public static Boolean Show(NGSettingsController<NGPluginLayoutProSettings> settingsController, NGPluginLayoutProConfigController configController, NGSession session, System.Windows.Controls.Control owner)
		{
			return Show(settingsController, configController, session, NGUI.GetParentWindow(owner));
		}

		private void Accept()
		{
			ReadFromControls();
		}

		private void WriteToControls()
		{
			LoadState = NGObject.LoadStates.Loading;
			SettingsController.QueueLoad(HandleLoadSettingsSuccess, HandleError);
		}

		private void HandleLoadSettingsSuccess(NGPluginLayoutProSettings settings)
		{
			Settings = settings;
			// The configuration to load depends on the loaded Template, so this load is chained
			// after the settings load instead of running alongside it.
			ConfigController.QueueLoadConfig(settings.Template, HandleLoadConfigSuccess, HandleError);
		}

		private void HandleLoadConfigSuccess(NGPluginLayoutProConfig config)
		{
			Config = config;

			WriteSettingsToControls();
			LoadState = NGObject.LoadStates.Normal;
		}

		private void WriteSettingsToControls()
		{
			layoutConfigControls = new List<LayoutConfigControl>();
			// Each section is cast to IPluginLayoutConfigUI to create its control. All controls
			// read the same shared Settings.Config dictionary and are kept for ReadFromControls.
			foreach (var c in Config.Configs)
			{
				var item = new TabItem();
				item.Header = c.Caption;
				
				var control = (c as IPluginLayoutConfigUI).CreateConfigControl();
				control.Margin = new System.Windows.Thickness(12);
				control.ReadFromSettings(Settings.Config);
				layoutConfigControls.Add(control);
				item.Content = control;
				tabControlMain.Items.Add(item);                
			}
		}

		private void HandleError(Exception ex)
		{
			// The state is reset to Normal first, so after an error the window can be closed and
			// used again.
			LoadState = NGObject.LoadStates.Normal;
			NGUI.HandleException(ex);
		}

		private void ReadFromControls()
		{
			// If OK is pressed before loading finishes, nothing is read or saved and the dialog
			// stays open.
			if (Settings == null || layoutConfigControls == null)
			{
				return;
			}
			// The clone taken before clearing is the baseline for change detection. Clearing
			// Config drops keys that no control writes any more.
			var originalSettings = (NGPluginLayoutProSettings)Settings.Clone();
			Settings.Config.Clear();
			foreach (var i in layoutConfigControls)
			{
				i.AppendToSettings(Settings.Config);
			}

			// If every control writes back the same keys and values, the comparison matches and
			// the dialog closes without saving.
			if (!originalSettings.ComparePropertiesTo(Settings))
			{
				LoadState = NGObject.LoadStates.Saving;
				SettingsController.QueueSave(HandleSaveSuccess, HandleError);
			}
			else
			{
				this.DialogResult = true;
			}
		}

		private void HandleSaveSuccess(NGObjectChange change)
		{
			LoadState = NGObject.LoadStates.Normal;
			// The dialog closes only after the save succeeds. A failed save goes to HandleError
			// and leaves the dialog open.
			this.DialogResult = true;
		}

		bool Validate()
		{
			bool retVal = true;
			return retVal;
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
			WriteToControls();
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Help is available only once a configuration with a non-empty help file has loaded.
			// The file is looked up in the plugin folder's NGPluginLayout/Styles subfolder.
			if (Config != null && Config.Helpfile != "")
			{
				HTMLHelp.DisplayTOC(NG.CombinePathsWindows(Session.PluginFolder, "NGPluginLayout/Styles", Config.Helpfile));
			}
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing, including Cancel via IsCancel, is refused while state is Loading or Saving.
			if (LoadState != NGObject.LoadStates.Normal)
			{
				e.Cancel = true;
			}
		}

		private void buttonLanguage_Click(object sender, RoutedEventArgs e)
		{
			WindowEditLanguageResourceDictionaries.Show(Session, "xml/langmain.xml", this);
		}        
	}
}
