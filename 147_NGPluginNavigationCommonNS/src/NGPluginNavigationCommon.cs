/*
 * Exposes the common navigation style as a plugin. It reports its ID and a localized caption and
 * topic, creates an EditControl for a property item, and maps the two colors inside a serialized
 * NGValueCommon to and from dependency entries. Dependency names are the caller's prefix plus
 * ".common" plus ".text" or ".texthover". ApplyDependency accepts only those exact names.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginNavigationCommonNS {
    public class NGPluginNavigationCommon: IPluginNavigation, IPluginNavigationUI {
        public const string ID = "NGPluginNavigationCommon";
        PluginResources pluginResources = new PluginResources();
        private const string PrefixCommon = ".common";
        private const string PrefixText = ".text";
        private const string PrefixTextHover = ".texthover";
        private const string Common = "common";
        public NGSession Session { get; set; }
        public string Caption { get { return (string)pluginResources["caption"]; } }
        public string Name { get { return ID; } }
        public NGPluginNavigation.Orientations Orientation { get { return NGPluginNavigation.Orientations.Common; } }
        public FrameworkElement CreateEditControl(PropertyItemNavigation propertyItem) {
            return new EditControl(propertyItem);
        }
        public void ExtractDependencies(string value, string module, string prefix, List<NGDependency> list) {
            NGValueCommon valueCommon = new NGValueCommon(value);
            // With the prefix "nav", the entries are named "nav.common.text" and
            // "nav.common.texthover".
            prefix += PrefixCommon;
            // A transparent color adds no entry. An unparsable value still reports its default
            // black colors, because parsing falls back to black rather than to transparent.
            if (valueCommon.ColorText != Colors.Transparent) {
                list.Add(NGDependency.NewColor(module, prefix + PrefixText, valueCommon.ColorText));
            }
            if (valueCommon.ColorTextHover != Colors.Transparent) {
                list.Add(NGDependency.NewColor(module, prefix + PrefixTextHover, valueCommon.ColorTextHover));
            }
        }
        public string ApplyDependency(string propertyId, string dependencyProperty, string oldValue, string newValue) {
            string prefix = propertyId + PrefixCommon;
            // Names outside this property's ".common" group are not handled here and return null.
            if (!dependencyProperty.StartsWith(prefix)) {
                return null;
            }
            NGValueCommon valueCommon = new NGValueCommon(oldValue);
            if (dependencyProperty == prefix + PrefixText) {
                // Transparent is the fallback for an unconvertible color, so a new value that
                // cannot be converted returns null rather than being stored.
                valueCommon.ColorText = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (valueCommon.ColorText != Colors.Transparent) {
                    return valueCommon.ToString();
                }
            }
            if (dependencyProperty == prefix + PrefixTextHover) {
                valueCommon.ColorTextHover = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (valueCommon.ColorTextHover != Colors.Transparent) {
                    return valueCommon.ToString();
                }
            }
            // Null is also returned for names in the group that match neither color entry.
            return null;
        }
        public Dictionary<string, string> StandardPages {
            get {
                return null;
            }
        }
        public Dictionary<string, string> StandardTopics {
            get {
                // A single standard topic, keyed "common", whose text comes from the plugin
                // resources.
                return new Dictionary<string, string>() { { Common, (string)pluginResources[Common] } };
            }
        }

    }

}
