/*
 * Exposes a horizontal fly-out navigation style to the host through the two plugin interfaces,
 * taking its caption from a XAML resource dictionary. The style's settings travel as one
 * serialized string, which NGValueFlyOut parses and rebuilds. ExtractDependencies turns that
 * string into named font, background and color dependencies under the property prefix plus
 * ".flyout". ApplyDependency reverses the mapping, writing one changed dependency back into the
 * string.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;

namespace NGPluginNavigationFlyOutNS
{
    public class NGPluginNavigationFlyOut : IPluginNavigation, IPluginNavigationUI
    {
        /// <summary>
        /// Same text as the leading tag NGValueFlyOut reads and writes, but that struct uses its
        /// own literal, so the two must change together.
        /// </summary>
        public const string ID = "NGPluginNavigationFlyOut";

        private const string PrefixFlyOut = ".flyout";

        /// <summary>
        /// Key suffixes appended after ".flyout", e.g. prefix + ".flyout" + ".fontbar"; both
        /// methods must use the same suffix for a field or ApplyDependency stops finding keys that
        /// ExtractDependencies emitted.
        /// </summary>
        private const string PrefixFontBar = ".fontbar";
        private const string PrefixBackgroundBarHover = ".backgroundbarhover";
        private const string PrefixTextBarHover = ".textbarhover";
        private const string PrefixBackgroundBarActive = ".backgroundbaractive";
        private const string PrefixTextBarActive = ".textbaractive";
        private const string PrefixBarDivider = ".bardivider";
        private const string PrefixPopupBorder = ".popupborder";
        private const string PrefixBackgroundPopup = ".backgroundpopup";
        private const string PrefixFontPopup = ".fontpopup";
        private const string PrefixBackgroundPopupHover = ".backgroundpopuphover";
        private const string PrefixTextPopupHover = ".prefixtextpopuphover";
        private const string PrefixTextPopup = ".textpopup";

        /// <summary>
        /// Read from the "caption" entry on each access; the cast throws if that entry holds
        /// something other than a string.
        /// </summary>
        public string Caption => (string)pluginResources["caption"];

        public string Name => ID;

        public NGPluginNavigation.Orientations Orientation => NGPluginNavigation.Orientations.Horizontal;

        public NGSession Session { get; set; }

        /// <summary>
        /// Created once per plugin instance; its constructor loads the XAML entries.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        public FrameworkElement CreateEditControl(PropertyItemNavigation propertyItem)
        {
            return new EditControl(propertyItem);
        }

        /// <summary>
        /// A value that does not parse yields NGValueFlyOut's defaults, so entries are still
        /// produced. Colors are added only when not Transparent, so a bar divider left at its
        /// Transparent default adds no entry.
        /// </summary>
        public void ExtractDependencies(string value, string module, string prefix, List<NGDependency> list)
        {
            prefix = prefix + PrefixFlyOut;

            var navValue = new NGValueFlyOut(value);

            navValue.FontBar.AppendToDependencyList(module, prefix + PrefixFontBar, list);

            navValue.BackgroundBarHover.AppendToDependencyList(module, prefix + PrefixBackgroundBarHover, list);

            if (navValue.ColorTextBarHover != Colors.Transparent)
                list.Add(NGDependency.NewColor(module, prefix + PrefixTextBarHover, navValue.ColorTextBarHover));

            navValue.BackgroundBarActive.AppendToDependencyList(module, prefix + PrefixBackgroundBarActive, list);

            if (navValue.ColorTextBarActive != Colors.Transparent)
                list.Add(NGDependency.NewColor(module, prefix + PrefixTextBarActive, navValue.ColorTextBarActive));

            if (navValue.ColorBarDivider != Colors.Transparent)
                list.Add(NGDependency.NewColor(module, prefix + PrefixBarDivider, navValue.ColorBarDivider));

            if (navValue.ColorPopupBorder != Colors.Transparent)
                list.Add(NGDependency.NewColor(module, prefix + PrefixPopupBorder, navValue.ColorPopupBorder));

            navValue.BackgroundPopup.AppendToDependencyList(module, prefix + PrefixBackgroundPopup, list);

            navValue.FontPopup.AppendToDependencyList(module, prefix + PrefixFontPopup, list);

            navValue.BackgroundPopupHover.AppendToDependencyList(module, prefix + PrefixBackgroundPopupHover, list);

            if (navValue.ColorTextPopupHover != Colors.Transparent)
                list.Add(NGDependency.NewColor(module, prefix + PrefixTextPopupHover, navValue.ColorTextPopupHover));
        }

        /// <summary>
        /// Returns the reserialized value when dependencyProperty names a key from
        /// ExtractDependencies, otherwise null. One field of the parsed old value changes and the
        /// rest are written back as parsed.
        /// </summary>
        public string ApplyDependency(string propertyId, string dependencyProperty, string oldValue, string newValue)
        {
            var prefixProperty = propertyId + PrefixFlyOut;

            // Keys of other properties are rejected before oldValue is parsed.
            if (!dependencyProperty.StartsWith(prefixProperty))
                return null;

            var navValue = new NGValueFlyOut(oldValue);

            // Backgrounds own several sub-keys, so they match by prefix with a trailing dot and
            // receive the full key to pick their part.
            if (dependencyProperty.StartsWith(prefixProperty + PrefixBackgroundBarHover + "."))
            {
                navValue.BackgroundBarHover.ApplyDependency(dependencyProperty, newValue);
                return navValue.ToString();
            }

            // Plain colors match exactly. A newValue that does not convert becomes Transparent,
            // this branch does not return, no later check matches the key, and the method ends
            // with null.
            if (dependencyProperty.Equals(prefixProperty + PrefixTextBarHover))
            {
                navValue.ColorTextBarHover = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (navValue.ColorTextBarHover != Colors.Transparent)
                    return navValue.ToString();
            }

            if (dependencyProperty.StartsWith(prefixProperty + PrefixBackgroundBarActive + "."))
            {
                navValue.BackgroundBarActive.ApplyDependency(dependencyProperty, newValue);
                return navValue.ToString();
            }

            if (dependencyProperty.Equals(prefixProperty + PrefixTextBarActive))
            {
                navValue.ColorTextBarActive = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (navValue.ColorTextBarActive != Colors.Transparent)
                    return navValue.ToString();
            }

            if (dependencyProperty.Equals(prefixProperty + PrefixBarDivider))
            {
                navValue.ColorBarDivider = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (navValue.ColorBarDivider != Colors.Transparent)
                    return navValue.ToString();
            }

            if (dependencyProperty.Equals(prefixProperty + PrefixPopupBorder))
            {
                navValue.ColorPopupBorder = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (navValue.ColorPopupBorder != Colors.Transparent)
                    return navValue.ToString();
            }

            // Fonts match one exact key and receive only newValue, unlike backgrounds, which also
            // get the key.
            if (dependencyProperty.Equals(prefixProperty + PrefixFontPopup))
            {
                navValue.FontPopup.ApplyColorDependency(newValue);
                return navValue.ToString();
            }

            if (dependencyProperty.StartsWith(prefixProperty + PrefixBackgroundPopupHover + "."))
            {
                navValue.BackgroundPopupHover.ApplyDependency(dependencyProperty, newValue);
                return navValue.ToString();
            }

            // The trailing dot already keeps ".backgroundpopup." from matching
            // ".backgroundpopuphover." keys, so the order of these two checks does not decide the
            // match.
            if (dependencyProperty.StartsWith(prefixProperty + PrefixBackgroundPopup + "."))
            {
                navValue.BackgroundPopup.ApplyDependency(dependencyProperty, newValue);
                return navValue.ToString();
            }

            if (dependencyProperty.Equals(prefixProperty + PrefixTextPopupHover))
            {
                navValue.ColorTextPopupHover = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (navValue.ColorTextPopupHover != Colors.Transparent)
                    return navValue.ToString();
            }

            if (dependencyProperty.Equals(prefixProperty + PrefixFontBar))
            {
                navValue.FontBar.ApplyColorDependency(newValue);
                return navValue.ToString();
            }

            // Reached for unknown keys under this prefix and for colors that converted to
            // Transparent.
            return null;
        }

        public Dictionary<string, string> StandardPages => null;

        public Dictionary<string, string> StandardTopics => null;
    }

    public partial class PluginResources : ResourceDictionary
    {
        /// <summary>
        /// Loads the XAML-defined entries into this dictionary, from which Caption reads "caption".
        /// </summary>
        public PluginResources()
        {
            InitializeComponent();
        }
    }

}
