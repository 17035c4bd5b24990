/*
 * Exposes the layout-pro style to the host's plugin-layout interface. Setting Session builds the
 * settings and configuration controllers that the config dialog edits. Applying a style takes two
 * queued steps: QueueLoadLayoutSettingsFromFile fills LayoutStyleSettings from a style folder,
 * then QueueApplyLayoutSettings merges it into the session's settings and saves. ApplyDependencies
 * can overwrite LayoutStyleSettings entries between those steps.
 */
using System;
using System.Collections.Generic;

namespace NGPluginLayoutProNS
{
	public class NGPluginLayoutPro : ZalvaRo.IPluginLayout
	{
		private System.Windows.Media.Imaging.BitmapImage pluginImage;
		private ZalvaRo.NGSession session;
		private PluginResources pluginResources = new PluginResources();

		private const string FilenameConfig = "prolayout.xml";

		public NGPluginLayoutProSettings LayoutStyleSettings;

		public ZalvaRo.NGSession Session
		{
			get
			{
				return session;
			}
			// Both controllers are replaced on every assignment, so Session must be set before
			// ShowConfigUI or QueueApplyLayoutSettings use them.
			set
			{
				session = value;
				SettingsController = new ZalvaRo.NGSettingsController<NGPluginLayoutProSettings>(session);
				ConfigController = new NGPluginLayoutProConfigController(session);
			}
		}

		public ZalvaRo.NGSettingsController<NGPluginLayoutProSettings> SettingsController { get; private set; }

		public NGPluginLayoutProConfigController ConfigController { get; private set; }

		public bool ShowConfigUI(System.Windows.Window parent)
		{
			return WindowConfigLayout.Show(SettingsController, ConfigController, session, parent);
		}

		public string Caption
		{
			get
			{
				return (string)pluginResources["caption"];
			}
		}

		public string Name
		{
			get
			{
				return "NGPluginLayoutPro";
			}
		}

		public System.Windows.Media.Imaging.BitmapSource Image
		{
			get
			{
				// The bitmap is built on first read and the same instance is returned afterwards.
				if (pluginImage == null)
				{
					pluginImage = new System.Windows.Media.Imaging.BitmapImage();
					pluginImage.BeginInit();
					pluginImage.UriSource = new System.Uri("pack://application:,,,/NGPluginLayoutPro;component/Images/16x16/Layout.png");
					pluginImage.EndInit();
				}

				return pluginImage;
			}
		}

		public void QueueLoadLayoutSettingsFromFile(string filename, System.Action success, ZalvaRo.NGQueuedTask.ErrorDelegate error)
		{
			var settingsController = new ZalvaRo.NGSettingsController<NGPluginLayoutProSettings>(Session);
			LayoutStyleSettings = new NGPluginLayoutProSettings();
			// The file name prolayout.xml is joined onto the given folder path, and success runs
			// only after the load completes.
			settingsController.QueueLoadFromFile(LayoutStyleSettings, "1.0", ZalvaRo.NG.CombinePathsUnix(filename, FilenameConfig), (NGPluginLayoutProSettings r) =>
			{if (success != null) success.Invoke(); }, error);
		}

		public void QueueApplyLayoutSettings(System.Action success, ZalvaRo.NGQueuedTask.ErrorDelegate error)
		{
			// Before any style file has been loaded there is nothing to merge, so success is
			// reported at once.
			if (LayoutStyleSettings != null)
			{
				SettingsController.QueueLoad((NGPluginLayoutProSettings e) =>
				{
					// Non-empty entries whose keys end in .html or start with contact. are saved
					// before the clone and written back after it, so applying a style keeps them.
					// For example, contact.name=Ann survives, while an empty contact.phone is left
					// as the style sets it.
					var contactnames = new Dictionary<string, string>();
					foreach (var x in SettingsController.Settings.Config)
					{
						if (x.Key.EndsWith(".html") || x.Key.StartsWith("contact."))
						{
							if (x.Value != "") contactnames[x.Key] = x.Value;
						}
					}

					LayoutStyleSettings.ClonePropertiesTo(SettingsController.Settings);
					foreach (var c in contactnames)
					{
						SettingsController.Settings.Config[c.Key] = c.Value;
					}

					// Success is reported only after the merged settings have been saved.
					SettingsController.QueueSave((ZalvaRo.NGObjectChange r) => { if (success != null) success.Invoke(); }, error);
				}, error);

			}
			else
			{
				if (success != null) success.Invoke();
			}
		}

	public void ApplyDependencies(Dictionary<ZalvaRo.NGLayoutStyleImporter.NGDependecyId, ZalvaRo.NGDependency> dependencies)
	{
		// Only entries tagged with this module's name are applied, each one setting a single
		// Config key, so LayoutStyleSettings must already be loaded.
		foreach (var d in dependencies.Values)
		{
			if (d.Module == "NGPluginLayoutPro")
			{
				LayoutStyleSettings.Config[d.Property] = d.Value;
			}
		}
	}
}
}
