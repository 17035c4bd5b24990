/*
 * Provides a navigation plugin identified by ID, with a common orientation and one standard topic,
 * and hands out EditControl as its editor. Its dependency methods link the three text colours in a
 * serialized NGValueCommonHierarchical to keys built as prefix + ".commonhierarchical" + ".page",
 * ".folder" or ".pagehover". ExtractDependencies publishes those colours, and ApplyDependency
 * writes a changed colour back into a value string. Both rely on the value's string form produced
 * and parsed by NGValueCommonHierarchical.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginNavigationCommonHierarchicalNS
{
    public class NGPluginNavigationCommonHierarchical : IPluginNavigation, IPluginNavigationUI
    {
        /// <summary>
        /// Also the first field of every serialized value; EditControl.Update and the struct
        /// constructor both test for it.
        /// </summary>
        public const string ID = "NGPluginNavigationCommonHierarchical";
        private const string PrefixCommonHierarchical = ".commonhierarchical";
        private const string PrefixPage = ".page";
        private const string PrefixFolder = ".folder";
        private const string PrefixPageHover = ".pagehover";
        /// <summary>
        /// Supplies the caption and topic text, looked up by key.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        private const string Common = "common";

        public NGPluginNavigationCommonHierarchical()
        {
        }

        #region IPluginCore
        public string Caption
        {
            get
            {
                return (string)pluginResources["caption"];
            }
        }
        #endregion

        #region IPluginNavigation
        public string Name
        {
            get
            {
                return NGPluginNavigationCommonHierarchical.ID;
            }
        }

        public NGPluginNavigation.Orientations Orientation
        {
            get
            {
                return NGPluginNavigation.Orientations.Common;
            }
        }

        public Dictionary<string, string> StandardPages
        {
            get
            {
                // Returns null rather than an empty dictionary.
                return null;
            }
        }

        public Dictionary<string, string> StandardTopics
        {
            get
            {
                // Builds a new dictionary on each call, mapping the key "common" to its resource
                // text.
                return new Dictionary<string, string>() { 
                    { Common, (string)pluginResources[Common] }
                };
            }
        }
        #endregion

        #region IPluginNavigationUI
        public FrameworkElement CreateEditControl(PropertyItemNavigation propertyItem)
        {
            return new EditControl(propertyItem);
        }

        /// <summary>
        /// Appends up to three colour dependencies to the caller's list. For example, prefix "menu"
        /// yields keys "menu.commonhierarchical.page", ".folder" and ".pagehover".
        /// </summary>
        public void ExtractDependencies(string value, string module, string prefix, List<NGDependency> list)
        {
            prefix += PrefixCommonHierarchical;
            NGValueCommonHierarchical valueCommonHierarchical = new NGValueCommonHierarchical(value);

            // Transparent colours are skipped; parsed values default to black, so Transparent
            // appears only if the stored colour really is transparent.
            if (valueCommonHierarchical.ColorTextPage != Colors.Transparent)
            {
                list.Add(NGDependency.NewColor(module, prefix + PrefixPage, valueCommonHierarchical.ColorTextPage));
            }

            if (valueCommonHierarchical.ColorTextFolder != Colors.Transparent)
            {
                list.Add(NGDependency.NewColor(module, prefix + PrefixFolder, valueCommonHierarchical.ColorTextFolder));
            }

            if (valueCommonHierarchical.ColorTextHoverPage != Colors.Transparent)
            {
                list.Add(NGDependency.NewColor(module, prefix + PrefixPageHover, valueCommonHierarchical.ColorTextHoverPage));
            }
        }

        /// <summary>
        /// Returns the updated value string, or null when the key does not belong to this property
        /// or the new colour converts to Transparent. The key must be built the same way
        /// ExtractDependencies builds it, with propertyId in place of its prefix.
        /// </summary>
        public string ApplyDependency(string propertyId, string dependencyProperty, string oldValue, string newValue)
        {
            string dependencyPropertyPrefix = propertyId + PrefixCommonHierarchical;
            // Filters out keys of other properties before parsing oldValue.
            if (!dependencyProperty.StartsWith(dependencyPropertyPrefix))
            {
                return null;
            }

            NGValueCommonHierarchical valueCommonHierarchical = new NGValueCommonHierarchical(oldValue);

            // Exact equality matters here: "x.commonhierarchical.pagehover" shares its start with
            // ".page" but only matches the hover branch below.
            if (dependencyProperty == dependencyPropertyPrefix + PrefixPage)
            {
                // Transparent is the conversion fallback, so a result of Transparent skips the
                // return and the method ends with null.
                valueCommonHierarchical.ColorTextPage = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (valueCommonHierarchical.ColorTextPage != Colors.Transparent)
                {
                    return valueCommonHierarchical.ToString();
                }
            }

            if (dependencyProperty == dependencyPropertyPrefix + PrefixFolder)
            {
                valueCommonHierarchical.ColorTextFolder = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (valueCommonHierarchical.ColorTextFolder != Colors.Transparent)
                {
                    return valueCommonHierarchical.ToString();
                }
            }

            if (dependencyProperty == dependencyPropertyPrefix + PrefixPageHover)
            {
                valueCommonHierarchical.ColorTextHoverPage = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (valueCommonHierarchical.ColorTextHoverPage != Colors.Transparent)
                {
                    return valueCommonHierarchical.ToString();
                }
            }
            // Reached when no key matched or the converted colour was Transparent.
            return null;
        }
        #endregion
    }
}
