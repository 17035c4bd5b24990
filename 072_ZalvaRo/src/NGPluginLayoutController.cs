/*
 * Finds layout plugins on disk and keeps them by name. LoadPlugins scans each subfolder of
 * NGPluginLayout under the given folder and hands every DLL whose file name starts with NGPlugin
 * to LoadPlugin. LoadPlugin creates each type that implements IPluginLayout, gives it this
 * controller's session and stores it under its Name. The indexer and LoadedPlugins read that
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ZalvaRo
{
    public class NGPluginLayoutController
    {
        NGSession session;

        public NGPluginLayoutController(NGSession session)
        {
            this.session = session;
        }

        /// <summary>
        /// Filled only by LoadPlugin and keyed by the Name each plugin reports.
        /// </summary>
        protected Dictionary<string, IPluginLayout> loadedPlugins = new Dictionary<string, IPluginLayout>();

        /// <summary>
        /// An unknown key yields null, unlike the navigation controller, which returns a
        /// placeholder.
        /// </summary>
        public IPluginLayout this[string key]
        {
            get
            {
                if (loadedPlugins.ContainsKey(key)) return loadedPlugins[key];
                else return null;
            }
        }

        public Dictionary<string, IPluginLayout> LoadedPlugins
        {
            get { return loadedPlugins; }
        }

        public void LoadPlugins(string folder)
        {
            string path = Path.Combine(folder, "NGPluginLayout");
            if (Directory.Exists(path))
            {
                foreach (string pluginPath in Directory.GetDirectories(path))
                {
                    foreach (var pluginDLL in Directory.GetFiles(pluginPath, "*.dll"))
                    {
                        // Matching on file name is case-sensitive, so a DLL named ngplugin.dll is
                        // not loaded.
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
                    if (t.GetInterfaces().Contains(typeof(IPluginLayout)))
                    {
                        IPluginLayout plugin = (IPluginLayout)Activator.CreateInstance(t);
                        // The session is assigned before the plugin is stored, so every plugin in
                        // the dictionary already has it. A duplicate Name still makes Add throw
                        // after this assignment.
                        plugin.Session = session;
                        loadedPlugins.Add(plugin.Name, plugin);
                    }
                }
            }
        }
    }
}
