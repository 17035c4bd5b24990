/*
 * Entry point of the flexible layout plugin. It exposes its name, localized caption, icon, help
 * file path and configuration window, and it imports layout style settings. Setting Session
 * replaces SettingsController, so Session must be set before ShowConfigUI or
 * QueueApplyLayoutSettings. An import runs in order: QueueLoadLayoutSettingsFromFile reads
 * flexlayout.xml into LayoutStyleSettings, ApplyDependencies adjusts those settings, and
 * QueueApplyLayoutSettings copies them into the active settings and queues a save.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;
using ZalvaRo;

namespace NGPluginLayoutFlexNS
{
    public class NGPluginLayoutFlex : IPluginLayout
    {
        private PluginResources pluginResources = new PluginResources();

        private BitmapImage pluginImage;

        private NGSession session;

        public NGSession Session
        {
            get { return session; }
            set
            {
                session = value;
                // Each assignment builds a fresh controller for the new session, dropping the
                // previous one.
                SettingsController = new NGSettingsController<NGPluginLayoutFlexSettings>(session);
            }
        }

        public NGSettingsController<NGPluginLayoutFlexSettings> SettingsController { get; private set; }

        public bool ShowConfigUI(Window parent)
        {
            return WindowConfigLayout.Show(SettingsController, Session, parent);
        }

        private const String FilenameConfig = "flexlayout.xml";

        public NGPluginLayoutFlexSettings LayoutStyleSettings;

        /// <summary>
        /// The .chm file sits next to the plugin assembly and has the same name, e.g. an assembly X
        /// in folder D gives D\X.chm.
        /// </summary>
        public static String HelpFile
        {
            get
            {
                String path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                String name = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(path, name + ".chm");
            }
        }


        public String Caption
        {
            get { return (String)pluginResources["caption"]; }
        }

        public String Name
        {
            get { return "NGPluginLayoutFlex"; }
        }

        public BitmapSource Image
        {
            get
            {
                // The icon is built on first access and cached, so the pack URI is resolved only
                // once.
                if (pluginImage == null)
                {
                    pluginImage = new BitmapImage();
                    pluginImage.BeginInit();
                    pluginImage.UriSource = new Uri("pack://application:,,,/NGPluginLayoutFlex;component/Images/16x16/Layout.png");
                    pluginImage.EndInit();
                }
                return pluginImage;
            }
        }

        public void QueueLoadLayoutSettingsFromFile(String filename, Action success, NGQueuedTask.ErrorDelegate error)
        {
            // A separate controller is used for the import, so the active settings stay untouched
            // until QueueApplyLayoutSettings copies the result over.
            NGSettingsController<NGPluginLayoutFlexSettings> xmlSettingsController = new NGSettingsController<NGPluginLayoutFlexSettings>(Session);

            // Each call replaces any earlier imported settings, so only the latest load is
            // applied.
            LayoutStyleSettings = new NGPluginLayoutFlexSettings();

            // filename is treated as a folder; the fixed config file name is joined onto it, and
            // "1.0" is passed to the loader as the settings version.
            xmlSettingsController.QueueLoadFromFile(LayoutStyleSettings, "1.0", 
                NG.CombinePathsUnix(filename, FilenameConfig),
                delegate(NGPluginLayoutFlexSettings r) 
                {
                    if (success != null) success();
                },
                error);
        }

        public void QueueApplyLayoutSettings(Action success, NGQueuedTask.ErrorDelegate error)
        {
            // With nothing imported, success is still invoked, so a caller's chain of queued steps
            // goes on.
            if (LayoutStyleSettings != null)
            {
                LayoutStyleSettings.ClonePropertiesTo(SettingsController.Settings);

                SettingsController.QueueSave(
                    delegate(NGObjectChange r)
                    {
                        if (success != null) success();
                    },
                    error);
            }
            else if (success != null) success();
        }

        /// <summary>
        /// Works on LayoutStyleSettings, so it is meant to run after the load completes and before
        /// the apply step.
        /// </summary>
        public void ApplyDependencies(Dictionary<NGLayoutStyleImporter.NGDependecyId, NGDependency> dependencies)
        {
            NGLayoutStyleImporter.ApplyDependencies(LayoutStyleSettings, dependencies, Session);
        }
    }
}
