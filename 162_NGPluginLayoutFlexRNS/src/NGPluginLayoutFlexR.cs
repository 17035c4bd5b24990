/*
 * Adapts the FlexR layout to the host's layout plugin interfaces: it supplies a caption, name,
 * icon, help file path and config window, and moves layout settings between an exported file and
 * the current session. Setting Session builds the SettingsController that the config window and
 * the apply step work on, so it must be set before either is used. Importing runs in order:
 * QueueLoadLayoutSettingsFromFile fills LayoutStyleSettings, then ApplyDependencies and
 * QueueApplyLayoutSettings work on that loaded object. Every load and save is queued, and results
 * come back through success and error callbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using ZalvaRo;

using System.Windows.Media.Imaging;
using System.Reflection;

namespace NGPluginLayoutFlexRNS
{
    public class NGPluginLayoutFlexR: IPluginLayout
    {

        #region ################## Properties ##############################


        /// <summary>
        /// Null until Image is first read, then reused.
        /// </summary>
        private BitmapImage pluginImage = null;

        public NGSession Session
        {
            get { return session; }
            // Each assignment replaces SettingsController with a new controller for that session,
            // so it stays null until Session is set.
            set
            {
                session = value;
                SettingsController = new NGSettingsController<NGPluginLayoutFlexRSettings>(session);
            }
        }

        public NGSettingsController<NGPluginLayoutFlexRSettings> SettingsController { get; private set; }


        #endregion ################## Properties ############################


        #region ################## IPlugin Members ##########################

        public bool ShowConfigUI(Window parent)
        {
            return WindowConfigLayout.Show(SettingsController,Session, parent);
        }

        public static String HelpFile
        {
            // Combines the directory of the running assembly with the assembly's name plus ".chm";
            // an assembly at C:\p\NGPluginLayoutFlexR.dll gives C:\p\NGPluginLayoutFlexR.chm.
            get
            {
                var dir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var n = Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(dir, n + ".chm");
            }
        }

        #endregion ################## IPlugin Members ##########################

        #region ################## IPluginType Members ######################

        public String Caption
        {
            get { return (String)pluginResources["caption"]; }
        }

        public String Name
        {
            get { return "NGPluginLayoutFlexR"; }
        }

        public BitmapSource Image
        {
            get
            {
                // Created and decoded only on the first read; later reads return the same bitmap.
                if (pluginImage == null)
                {
                    pluginImage = new BitmapImage();
                    pluginImage.BeginInit();
                    pluginImage.UriSource = new Uri("pack://application:,,,/NGPluginLayoutFlexR;component/Images/16x16/Layout.png");
                    pluginImage.EndInit();
                }
                return pluginImage;
            }
        }


        #endregion ################## IPluginType Members ######################


        #region ################## IPluginLayout Members ####################

        private const String FilenameConfig = "flexrlayout.xml";
        /// <summary>
        /// Null until a load is started; it is what the apply and dependency steps below work on.
        /// </summary>
        public NGPluginLayoutFlexRSettings LayoutStyleSettings;


        public void QueueLoadLayoutSettingsFromFile(String filename, Action success, NGQueuedTask.ErrorDelegate error)
        {
            // A separate controller is used so that reading the file does not touch the session's
            // current settings.
            var ctrl = new NGSettingsController<NGPluginLayoutFlexRSettings>(Session);
            // A fresh settings object is assigned before the load is queued, so any earlier import
            // is dropped even if this load fails.
            LayoutStyleSettings = new NGPluginLayoutFlexRSettings();
            // Reads FilenameConfig inside the given folder as version "1.0"; the success callback
            // ignores the loaded object because the values land in LayoutStyleSettings.
            ctrl.QueueLoadFromFile(LayoutStyleSettings, "1.0", filename.CombinePathsUnix(FilenameConfig), 
                delegate(NGPluginLayoutFlexRSettings r)
                { if (success != null) success(); }
                , error);
        }

        public void QueueApplyLayoutSettings(Action success, NGQueuedTask.ErrorDelegate error)
        {
            // Without a prior load there is nothing to copy, so success is reported at once
            // without saving.
            if (LayoutStyleSettings != null)
            {
                // Copies the imported values onto the session's live settings, then queues a save
                // of them.
                LayoutStyleSettings.ClonePropertiesTo(SettingsController.Settings);
                SettingsController.QueueSave(
                    delegate(NGObjectChange r)
                    { if (success != null) success(); }
                    , error);
            }
            else
            {
                if (success != null) success();
            }
        }

        public void ApplyDependencies(Dictionary<NGLayoutStyleImporter.NGDependecyId, NGDependency> dependencies)
        {
            NGLayoutStyleImporter.ApplyDependencies(LayoutStyleSettings, dependencies, Session);
        }

        #endregion ################## IPluginLayout Members ####################


        #region ################## Variables ##############################

        private PluginResources pluginResources = new PluginResources();
        private NGSession session;

        #endregion ################## Variables ##############################

    }


}
