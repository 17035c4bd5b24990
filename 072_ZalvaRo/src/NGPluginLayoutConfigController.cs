/*
 * Finds layout-config factory plugins on disk and keeps them by name. LoadPlugins scans each
 * subfolder of NGPluginLayoutConfig under the given folder and passes every DLL whose file name
 * starts with NGPlugin to LoadPlugin. LoadPlugin creates an instance of each type that implements
 * IPluginLayoutConfigFactory and stores it under its Name. The indexer and LoadedPlugins then read
 * that shared dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ZalvaRo
{
    public class NGPluginLayoutConfigController
    {
        NGSession session;

        public NGPluginLayoutConfigController(NGSession session)
        {
            this.session = session;
        }

        /// <summary>
        /// Keyed by each plugin's own Name and filled only by LoadPlugin, so it stays empty until
        /// LoadPlugins runs.
        /// </summary>
        protected Dictionary<string, IPluginLayoutConfigFactory> loadedPlugins = new Dictionary<string, IPluginLayoutConfigFactory>();

        /// <summary>
        /// Returns null for a name that was never loaded instead of throwing, so callers must check
        /// the result.
        /// </summary>
        public IPluginLayoutConfigFactory this[string key]
        {
            get
            {
                if (loadedPlugins.ContainsKey(key)) return loadedPlugins[key];
                else return null;
            }
        }

        public Dictionary<string, IPluginLayoutConfigFactory> LoadedPlugins
        {
            get { return loadedPlugins; }
        }

        /// <summary>
        /// Only DLLs exactly one level below NGPluginLayoutConfig are scanned, e.g.
        /// folder\NGPluginLayoutConfig\Demo\NGPluginDemo.dll; files directly in that folder or
        /// deeper are skipped, and a missing folder leaves the dictionary unchanged.
        /// </summary>
        public void LoadPlugins(string folder)
        {
            string path = Path.Combine(folder, "NGPluginLayoutConfig");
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
                    // Activator.CreateInstance needs a public parameterless constructor, and Add
                    // throws if a second plugin reports a Name already stored.
                    if (t.GetInterfaces().Contains(typeof(IPluginLayoutConfigFactory)))
                    {
                        IPluginLayoutConfigFactory plugin = (IPluginLayoutConfigFactory)Activator.CreateInstance(t);
                        loadedPlugins.Add(plugin.Name, plugin);
                    }
                }
            }
        }
    }
}
