/*
 * Plugin describing a vertical navigation style whose settings live in one serialized
 * NGValueVertical string. It supplies the WPF editor for that string and translates it to and from
 * a list of named dependencies. ExtractDependencies parses the value and adds an entry for each
 * non-transparent color plus the entries produced by both backgrounds. ApplyDependency parses the
 * old value, replaces only the field whose key matches, and returns the re-serialized string, or
 * null when the key is not one it handles.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginNavigationVerticalNS
{
    public class NGPluginNavigationVertical : IPluginNavigation, IPluginNavigationUI
    {
        private PluginResources pluginResources = new PluginResources();

        /// <summary>
        /// Also the first comma field of every serialized value, and the marker EditControl checks
        /// before loading a value.
        /// </summary>
        public const string ID = "NGPluginNavigationVertical";

        private const string PrefixVertical = ".vertical";
        private const string PrefixText = ".text";
        private const string PrefixBorder = ".border";
        private const string PrefixBackgroundHover = ".backgroundhover";
        private const string PrefixTextHover = ".texthover";
        private const string PrefixBackgroundActive = ".backgroundactive";
        private const string PrefixTextActive = ".textactive";

        public string Caption { get { return (string)pluginResources["caption"]; }  }

        public string Name { get { return ID; } }

        public NGPluginNavigation.Orientations Orientation { get { return NGPluginNavigation.Orientations.Vertical; } }

        public NGSession Session { get; set; }


        public FrameworkElement CreateEditControl(PropertyItemNavigation propertyItem)
        {
            return new EditControl(propertyItem);
        }

        public void ExtractDependencies(string value, string module, string prefix, List<NGDependency> list)
        {
            // Keys are built by appending: for a prefix of "menu" the text color key becomes
            // "menu.vertical.text".
            prefix += PrefixVertical;

            NGValueVertical vertical = new NGValueVertical(value);

            // Transparent colors produce no entry, so a color left transparent is not exposed as a
            // dependency.
            if (vertical.ColorText != Colors.Transparent)
                list.Add(NGDependency.NewColor(module, prefix + PrefixText, vertical.ColorText));

            if (vertical.ColorBorder != Colors.Transparent)
                list.Add(NGDependency.NewColor(module, prefix + PrefixBorder, vertical.ColorBorder));

            // The backgrounds add their own entries under this key; ApplyDependency recognises
            // them by this key followed by a dot.
            vertical.BackgroundHover.AppendToDependencyList(module, prefix + PrefixBackgroundHover, list);

            if (vertical.ColorTextHover != Colors.Transparent)
                list.Add(NGDependency.NewColor(module, prefix + PrefixTextHover, vertical.ColorTextHover));

            vertical.BackgroundActive.AppendToDependencyList(module, prefix + PrefixBackgroundActive, list);

            if (vertical.ColorTextActive != Colors.Transparent)
                list.Add(NGDependency.NewColor(module, prefix + PrefixTextActive, vertical.ColorTextActive));
        }

        public string ApplyDependency(string propertyId, string dependencyProperty, string oldValue, string newValue)
        {
            string prefix = propertyId + PrefixVertical;
            // A key outside this property's ".vertical" prefix is not ours; null tells the caller
            // nothing changed.
            if (!dependencyProperty.StartsWith(prefix)) return null;

            NGValueVertical vertical = new NGValueVertical(oldValue);

            if (dependencyProperty == prefix + PrefixText)
            {
                // If the new color converts to Transparent, the fallback passed here, the test
                // fails and control falls through to the final null, leaving the old value
                // untouched.
                vertical.ColorText = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (vertical.ColorText != Colors.Transparent)
                    return vertical.ToString();
            }

            if (dependencyProperty == prefix + PrefixBorder)
            {
                vertical.ColorBorder = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (vertical.ColorBorder != Colors.Transparent)
                    return vertical.ToString();
            }

            // Background changes are returned whatever they produce, unlike the color cases.
            if (dependencyProperty.StartsWith(prefix + PrefixBackgroundHover + "."))
            {
                vertical.BackgroundHover.ApplyDependency(dependencyProperty, newValue);
                return vertical.ToString();
            }

            if (dependencyProperty == prefix + PrefixTextHover)
            {
                vertical.ColorTextHover = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (vertical.ColorTextHover != Colors.Transparent)
                    return vertical.ToString();
            }

            if (dependencyProperty.StartsWith(prefix + PrefixBackgroundActive + "."))
            {
                vertical.BackgroundActive.ApplyDependency(dependencyProperty, newValue);
                return vertical.ToString();
            }

            if (dependencyProperty == prefix + PrefixTextActive)
            {
                vertical.ColorTextActive = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (vertical.ColorTextActive != Colors.Transparent)
                    return vertical.ToString();
            }

            return null;

        }

        /// <summary>
        /// Returns null in place of a dictionary of standard pages.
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
