/*
 * Phone layout plugin. It names itself through a fixed name, a localized caption and a lazily
 * loaded icon. Assigning a session creates the settings controller and registers the plugin's
 * language file, and the config window needs that controller. The queued load and apply requests
 * do no work: they call the success callback at once and never call the error callback.
 */
using System.Windows.Media.Imaging;
using System.Reflection;
using System.Windows;
using System.IO;
using System;
using System.Collections.Generic;
using ZalvaRo;

namespace NGPluginLayoutPhoneNS
{
	public class NGPluginLayoutPhone : IPluginLayout
	{
        private PluginResources pluginResources = new PluginResources();

        private NGSession session;
        public NGSession Session
        {
            get { return session; }
            set
            {
                session = value;
                SettingsController = new NGSettingsController<NGPluginLayoutPhoneSettings>(session);
                Session.LanguageRessourceController.AddURL("classes/plugins/ngpluginlayout/ngpluginlayoutphone/language/langphone.xml");
            }
        }

        public NGSettingsController<NGPluginLayoutPhoneSettings> SettingsController { get; private set; }
        
        public bool ShowConfigUI(Window parent)
        {
            // SettingsController is null until Session has been set, so the session must be
            // assigned before this is called.
            return WindowConfigLayout.Show(SettingsController, Session, parent);
        }

        public static string HelpFile
        {
            get
            {
                // The help file sits next to the plugin assembly and takes the assembly's name. An
                // assembly named NGPluginLayoutPhone in folder dir gives
                // dir\NGPluginLayoutPhone.chm.
                string dir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string plugin_name = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(dir, plugin_name + ".chm");
            }
        }

        //---------------------------------------------------------
        #region Public methods

        public string Caption { get { return pluginResources["caption"] as string; } }
        
        /// <summary>
        /// A fixed identifier, unlike Caption, which comes from the localized resources.
        /// </summary>
        public string Name { get { return "NGPluginLayoutPhone"; } }

        private BitmapImage pluginImage;
        public BitmapSource Image
        {
            get
            {
                // The image is built on the first read and the same instance is returned after
                // that.
                if (pluginImage == null)
                {
                    pluginImage = new BitmapImage();
                    pluginImage.BeginInit();
                    // The pack URI loads Phone.png as a resource compiled into the
                    // NGPluginLayoutPhone assembly.
                    pluginImage.UriSource = new System.Uri("pack://application:,,,/NGPluginLayoutPhone;component/Images/16x16/Phone.png");
                    pluginImage.EndInit();
                }  

                return pluginImage;
            }
        }

        /*===============================================================================================================================*/
        public void QueueLoadLayoutSettingsFromFile(string filename, Action success, NGQueuedTask.ErrorDelegate error)
        {
            // The file name is not read; success runs synchronously on the calling thread.
            if (success != null) { success(); }
        }

        /*===============================================================================================================================*/
        public void QueueApplyLayoutSettings(Action success, NGQueuedTask.ErrorDelegate error)
        {
            // Completes at once with nothing to apply; error is never called.
            if (success != null) { success(); }
        }

        #endregion

        //---------------------------------------------------------
        #region LayoutImporter methods


        /*===============================================================================================================================*/
        public void ApplyDependencies(Dictionary<NGLayoutStyleImporter.NGDependecyId, NGDependency> dependencies)
        {
        }
        #endregion
    }
}
