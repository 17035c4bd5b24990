/*
 * Exposes a horizontal navigation plugin whose settings live in one comma-separated string, parsed
 * and written by NGValueHorizontalHierarchical. ExtractDependencies parses that string and reports
 * each color that is not Transparent, plus the search background's own entries, under keys built
 * from the caller's prefix, ".horizontalhierarchical" and a per-field suffix. ApplyDependency
 * takes one such key and a new value, parses the old settings string, changes the matching field
 * and returns the re-serialized string, or null when nothing was applied.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace NGPluginNavigationHorizontalHierarchicalNS
{
    public class NGPluginNavigationHorizontalHierarchical : IPluginNavigation, IPluginNavigationUI
    {
        public const string ID = "NGPluginNavigationHorizontalHierarchical";

        /// <summary>
        /// Reads the "caption" entry of the plugin's resource dictionary; the cast throws if that
        /// entry holds something other than a string.
        /// </summary>
        public string Caption => (string) pluginResources[("caption")];

        public string Name => ID;

        public NGPluginNavigation.Orientations Orientation => NGPluginNavigation.Orientations.Horizontal;

        public NGSession Session { get; set; }

        PluginResources pluginResources = new PluginResources();

        public FrameworkElement CreateEditControl(PropertyItemNavigation propertyItem)
        {
            return new EditControl(propertyItem);
        }

        /// <summary>
        /// Suffixes that name each dependency. ExtractDependencies builds keys from them and
        /// ApplyDependency matches keys against them, so the two agree only while both use these
        /// same values.
        /// </summary>
        const string PrefixHorizontalHierarchical = ".horizontalhierarchical";
        const string PrefixTextA = ".texta";
        const string PrefixTextHoverA = ".texthovera";
        const string PrefixTextB = ".textb";
        const string PrefixTextHoverB = ".texthoverb";
        const string PrefixSearchColor = ".searchcolor";
        const string PrefixSearchBackground = ".searchbackground";
        const string PrefixSearchBorderColor = ".searchbordercolor";
        const string PrefixTextActiveA = ".textactivea";
        const string PrefixTextActiveB = ".textactiveb";

        /// <summary>
        /// A value that fails to parse becomes the default settings, and none of the default colors
        /// is Transparent, so all eight plain colors are then reported. Example: prefix "nav" with
        /// ColorTextB set gives a color dependency keyed "nav.horizontalhierarchical.textb".
        /// </summary>
        public void ExtractDependencies(string value, string module, string prefix, List<NGDependency> list)
        {
            prefix += PrefixHorizontalHierarchical;
            NGValueHorizontalHierarchical va = new NGValueHorizontalHierarchical(value);
            if (va.ColorTextA != Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + PrefixTextA, va.ColorTextA));
            if (va.ColorTextHoverA != Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + PrefixTextHoverA, va.ColorTextHoverA));
            if (va.ColorTextB != Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + PrefixTextB, va.ColorTextB));
            if (va.ColorTextHoverB != Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + PrefixTextHoverB, va.ColorTextHoverB));
            if (va.SearchColor != Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + PrefixSearchColor, va.SearchColor));
            // ApplyDependency hands back to the background only keys that continue with a dot
            // after ".searchbackground".
            va.SearchBackground.AppendToDependencyList(module, prefix + PrefixSearchBackground, list);
            if (va.SearchBorderColor != Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + PrefixSearchBorderColor, va.SearchBorderColor));
            if (va.ColorTextActiveA != Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + PrefixTextActiveA, va.ColorTextActiveA));
            if (va.ColorTextActiveB != Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + PrefixTextActiveB, va.ColorTextActiveB));
        }

        /// <summary>
        /// The new value is converted with Transparent as the second argument. A result equal to
        /// Transparent skips that branch, and because every later test is an exact match on a
        /// different key, the method then ends with null. Example: propertyId "nav" and key
        /// "nav.horizontalhierarchical.texta" set ColorTextA and return the full serialized
        /// settings.
        /// </summary>
        public string ApplyDependency(string propertyId, string dependencyProperty, string oldValue, string newValue)
        {
            string prefix = propertyId + PrefixHorizontalHierarchical;
            // Keys under another prefix get null without oldValue being parsed.
            if (!dependencyProperty.StartsWith(prefix)) return null;
            // An unparseable oldValue becomes the default settings, so the returned string then
            // carries defaults in every other field.
            NGValueHorizontalHierarchical v = new NGValueHorizontalHierarchical(oldValue);
            if (dependencyProperty == prefix + PrefixTextA)
            {
                v.ColorTextA = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (v.ColorTextA != Colors.Transparent) return v.ToString();
            }
            if (dependencyProperty == prefix + PrefixTextHoverA)
            {
                v.ColorTextHoverA = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (v.ColorTextHoverA != Colors.Transparent) return v.ToString();
            }
            if (dependencyProperty == prefix + PrefixTextB)
            {
                v.ColorTextB = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (v.ColorTextB != Colors.Transparent) return v.ToString();
            }
            if (dependencyProperty == prefix + PrefixTextHoverB)
            {
                v.ColorTextHoverB = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (v.ColorTextHoverB != Colors.Transparent) return v.ToString();
            }
            if (dependencyProperty == prefix + PrefixSearchColor)
            {
                v.SearchColor = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (v.SearchColor != Colors.Transparent) return v.ToString();
            }
            // The trailing dot keeps a key ending in ".searchbackgroundx" from matching. The
            // background applies the full key itself, and the settings are returned whatever it
            // did.
            if (dependencyProperty.StartsWith(prefix + PrefixSearchBackground + "."))
            {
                v.SearchBackground.ApplyDependency(dependencyProperty, newValue);
                return v.ToString();
            }
            if (dependencyProperty == prefix + PrefixSearchBorderColor)
            {
                v.SearchBorderColor = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (v.SearchBorderColor != Colors.Transparent) return v.ToString();
            }
            if (dependencyProperty == prefix + PrefixTextActiveA)
            {
                v.ColorTextActiveA = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (v.ColorTextActiveA != Colors.Transparent) return v.ToString();
            }
            if (dependencyProperty == prefix + PrefixTextActiveB)
            {
                v.ColorTextActiveB = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (v.ColorTextActiveB != Colors.Transparent) return v.ToString();
            }
            return null;
        }

        /// <summary>
        /// Both properties always return null.
        /// </summary>
        public Dictionary<string, string> StandardPages { get { return null; } }

        public Dictionary<string, string> StandardTopics { get { return null; } }

    }
}
