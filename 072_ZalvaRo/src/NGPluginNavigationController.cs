/*
 * Finds navigation plugins, merges their standard pages and topics into the session's settings,
 * and supplies a placeholder for plugins that are absent. LoadPlugins scans each subfolder of
 * NGPluginNavigation for DLLs whose names start with NGPlugin. LoadPlugin creates each
 * IPluginNavigation type, stores it by Name and passes its StandardPages and StandardTopics to the
 * session's settings controllers. For any non-null key the indexer returns a plugin, falling back
 * to one shared NGPluginNavigationUnknown whose members return fixed text, Horizontal, null or
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ZalvaRo
{
    /// <summary>
    /// Holds only the Orientations enum, the type that the Orientation property of a navigation
    /// plugin returns.
    /// </summary>
    public class NGPluginNavigation
    {
        public enum Orientations
        {
            Horizontal,
            Vertical,
            Common
        }
    }

    public class NGPluginNavigationController
    {
        NGSession session;
        /// <summary>
        /// Created once in the constructor, with the session already set, and shared: every lookup
        /// of an unknown key returns this same instance.
        /// </summary>
        NGPluginNavigationUnknown pluginUnknown;

        public NGPluginNavigationUnknown PluginUnknown
        {
            get { return pluginUnknown; }
        }

        public NGPluginNavigationController(NGSession session)
        {
            this.session = session;
            this.pluginUnknown = new NGPluginNavigationUnknown();
            this.pluginUnknown.Session = session;
        }

        protected Dictionary<string, IPluginNavigation> loadedPlugins = new Dictionary<string, IPluginNavigation>();

        public Dictionary<string, IPluginNavigation> LoadedPlugins
        {
            get { return loadedPlugins; }
        }

        /// <summary>
        /// For example, if no plugin is named "foo", this["foo"] gives PluginUnknown, whose Name is
        /// "unknown" and not "foo", so the requested key is lost.
        /// </summary>
        public IPluginNavigation this[string key]
        {
            get
            {
                if (loadedPlugins.ContainsKey(key)) return loadedPlugins[key];
                else return pluginUnknown;
            }
        }

        public void LoadPlugins(string folder)
        {
            string path = Path.Combine(folder, "NGPluginNavigation");
            if (Directory.Exists(path))
            {
                foreach (string pluginPath in Directory.GetDirectories(path))
                {
                    foreach (var pluginDLL in Directory.GetFiles(pluginPath, "*.dll"))
                    {
                        if (Path.GetFileName(pluginDLL).StartsWith("NGPlugin")) LoadPlugin(pluginDLL);
                    }
                }
            }
        }

        private void LoadPlugin(string pluginDLL)
        {
            if (NG.IsCompatibleAssembly(pluginDLL))
            {
                var assembly = Assembly.LoadFile(pluginDLL);
                foreach (var t in assembly.GetTypes())
                {
                    if (t.GetInterfaces().Contains(typeof(IPluginNavigation)))
                    {
                        IPluginNavigation plugin = (IPluginNavigation)Activator.CreateInstance(t);
                        loadedPlugins.Add(plugin.Name, plugin);
                        // The session's settings controllers must already exist when plugins load,
                        // because they are dereferenced here. The plugin is added to the
                        // dictionary before its pages and topics are merged, and unlike the layout
                        // controller, no Session is assigned to it.
                        session.SettingsStandardPagesController.Settings.AddStandardPages(plugin.StandardPages);
                        session.SettingsStandardTopicsController.Settings.AddStandardTopics(plugin.StandardTopics);
                    }
                }
            }
        }
    }


    public class NGPluginNavigationUnknown : IPluginNavigation
    {
        #region Properties----------------
        /// <summary>
        /// Fixed caption shown in place of the missing plugin's own caption.
        /// </summary>
        public string Caption
        {
            get { return "(Unbekannt)"; }
        }

        public string Name
        {
            get { return "unknown"; }
        }

        public NGPluginNavigation.Orientations Orientation
        {
            get { return NGPluginNavigation.Orientations.Horizontal; }
        }

        public NGSession Session { get; set; }
        #endregion Properties-------------

        /// <summary>
        /// Gives a gray, italic TextBlock with a margin of 6 as the editor for a plugin that is not
        /// installed, so the UI still has something to show.
        /// </summary>
        public System.Windows.FrameworkElement CreateEditControl()
        {
            return new System.Windows.Controls.TextBlock() { Text = "Dieses Plugin ist nicht auf Ihrem PC installiert.", Margin = new System.Windows.Thickness(6), FontStyle = System.Windows.FontStyles.Italic, Foreground = System.Windows.Media.Brushes.Gray };
        }

        /// <summary>
        /// Reports no dependencies and leaves the list untouched.
        /// </summary>
        public void ExtractDependencies(string value, string module, string prefix, List<NGDependency> list)
        {
        }

        /// <summary>
        /// Returns null for every input.
        /// </summary>
        public string ApplyDependency(string propertyId, string dependencyProperty, string oldValue, string newValue)
        {
            return null;
        }

        /// <summary>
        /// Returns null and not empty dictionaries. The placeholder never passes through
        /// LoadPlugin, so these values are not merged into the settings there.
        /// </summary>
        public Dictionary<string, string> StandardPages
        {
            get { return null; }
        }

        public Dictionary<string, string> StandardTopics
        {
            get { return null; }
        }
    }
}
