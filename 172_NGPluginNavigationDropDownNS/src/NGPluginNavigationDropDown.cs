/*
 * Implements a horizontal drop-down navigation plugin. The host asks it for its name, caption,
 * orientation and editor control, and uses it to map a stored style value to and from a list of
 * theme dependencies. ExtractDependencies parses the value into an NGValueDropDown and emits one
 * entry per font, background, non-transparent color and non-empty logo. Each entry is keyed by the
 * caller's prefix, ".dropdown" and a part suffix. ApplyDependency takes such a key back, matches
 * it against the same suffixes, changes that one part of the parsed old value and returns the
 * re-serialized value, or null when nothing applies.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginNavigationDropDownNS
{
    public class NGPluginNavigationDropDown : IPluginNavigation, IPluginNavigationUI
    {
        /// <summary>
        /// Serves both as the plugin's Name and as the first field that NGValueDropDown writes and
        /// checks, so changing it makes previously stored values parse as defaults.
        /// </summary>
        public const string ID = "NGPluginNavigationDropDown";
        /// <summary>
        /// One resource dictionary per plugin object; Caption looks up its "caption" entry and
        /// casts it to string, so an entry of any other type makes the cast throw.
        /// </summary>
        PluginResources pluginResources = new PluginResources();
        /// <summary>
        /// Inserted between the caller's prefix and each part suffix, so a property "nav" yields
        /// keys such as "nav.dropdown.bardivider"; ApplyDependency returns null for any key that
        /// lacks it.
        /// </summary>
        private const string PrefixDropdown = ".dropdown";

        /// <summary>
        /// Part suffixes shared by both dependency methods; font, color and logo keys are matched
        /// whole, while background keys are matched as the suffix followed by a dot and further
        /// text.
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
        private const string PrefixSearchColor = ".searchcolor";
        private const string PrefixSearchBackground = ".searchbackground";
        private const string PrefixSearchBorderColor = ".searchbordercolor";
        private const string PrefixTextPopup = ".textpopup";
        private const string PrefixLogo = ".logo";

        public string Caption
        {
            get
            {
                return (string)pluginResources["caption"];
            }
        }


        public NGSession Session { get; set; }

        public string Name
        {
            get
            {
                return NGPluginNavigationDropDown.ID;
            }
        }


        /// <summary>
        /// Always horizontal, whatever the stored value holds.
        /// </summary>
        public NGPluginNavigation.Orientations Orientation
        {
            get
            {
                return NGPluginNavigation.Orientations.Horizontal;
            }
        }


        /// <summary>
        /// Builds a new editor control on every call, bound to the given property item.
        /// </summary>
        public FrameworkElement CreateEditControl(PropertyItemNavigation propertyItem)
        {
            return new EditControl(propertyItem);
        }


        public void ExtractDependencies(string value, string module, string prefix, List<NGDependency> list)
        {
            // Extends the prefix once so every key built below starts with the caller's prefix
            // followed by ".dropdown".
            prefix = prefix + NGPluginNavigationDropDown.PrefixDropdown;

            // A value that does not parse as a 28-field drop-down value yields the defaults, so
            // the defaults' dependencies are listed instead.
            NGValueDropDown v = new NGValueDropDown(value);
            // Fonts and backgrounds add their own entries under the given key, while each plain
            // color below is added only when it is not Transparent.
            v.FontBar.AppendToDependencyList(module, prefix + NGPluginNavigationDropDown.PrefixFontBar, list);
            v.BackgroundBarHover.AppendToDependencyList(module, prefix + NGPluginNavigationDropDown.PrefixBackgroundBarHover, list);
            // Transparent colors add no entry; with the default value ColorBarDivider is
            // Transparent, so no ".bardivider" key is emitted while the other six default colors
            // are.
            if (v.ColorTextBarHover != Colors.Transparent)
            {
                list.Add(NGDependency.NewColor(module, prefix + NGPluginNavigationDropDown.PrefixTextBarHover, v.ColorTextBarHover));
            }
            v.BackgroundBarActive.AppendToDependencyList(module, prefix + NGPluginNavigationDropDown.PrefixBackgroundBarActive, list);
            if (v.ColorTextBarActive != Colors.Transparent)
            {
                list.Add(NGDependency.NewColor(module, prefix + NGPluginNavigationDropDown.PrefixTextBarActive, v.ColorTextBarActive));
            }
            if (v.ColorBarDivider != Colors.Transparent)
            {
                list.Add(NGDependency.NewColor(module, prefix + NGPluginNavigationDropDown.PrefixBarDivider, v.ColorBarDivider));
            }
            if (v.ColorPopupBorder != Colors.Transparent)
            {
                list.Add(NGDependency.NewColor(module, prefix + NGPluginNavigationDropDown.PrefixPopupBorder, v.ColorPopupBorder));
            }
            v.BackgroundPopup.AppendToDependencyList(module, prefix + NGPluginNavigationDropDown.PrefixBackgroundPopup, list);
            v.FontPopup.AppendToDependencyList(module, prefix + NGPluginNavigationDropDown.PrefixFontPopup, list);
            v.BackgroundPopupHover.AppendToDependencyList(module, prefix + NGPluginNavigationDropDown.PrefixBackgroundPopupHover, list);
            if (v.ColorTextPopupHover != Colors.Transparent)
            {
                list.Add(NGDependency.NewColor(module, prefix + NGPluginNavigationDropDown.PrefixTextPopupHover, v.ColorTextPopupHover));
            }
            if (v.SearchColor != Colors.Transparent)
            {
                list.Add(NGDependency.NewColor(module, prefix + NGPluginNavigationDropDown.PrefixSearchColor, v.SearchColor));
            }
            v.SearchBackground.AppendToDependencyList(module, prefix + NGPluginNavigationDropDown.PrefixSearchBackground, list);
            if (v.SearchBorderColor != Colors.Transparent)
            {
                list.Add(NGDependency.NewColor(module, prefix + NGPluginNavigationDropDown.PrefixSearchBorderColor, v.SearchBorderColor));
            }
            // An empty logo adds no picture entry, which is the case for the default value.
            if (v.Logo != "")
            {
                list.Add(NGDependency.NewPicture(module, prefix + NGPluginNavigationDropDown.PrefixLogo, v.Logo));
            }
        }


        //
        // Input:
        //     propertyId:         Name of the property that has changed.
        //     dependencyProperty: Requested property within the searched value.
        //     oldValue:           Old value that has been replaced.
        //     newValue:           The new assigned value for propertyId.
        //
        // Output:
        //    Returned must be the full definition of the value if it has been altered by this call.
        //    If not, either, empty string or null should be returned with no consequences.
        //

        public string ApplyDependency(string propertyId, string dependencyProperty, string oldValue, string newValue)
        {
            // Must match the prefix built in ExtractDependencies, or keys produced there would not
            // be recognized here.
            string prefix = propertyId + NGPluginNavigationDropDown.PrefixDropdown;

            if (!dependencyProperty.StartsWith(prefix))
            {
                // Irrelevant for this page or theme.
                return null;
            }

            // The old value is parsed fresh; if it is not a valid drop-down value, the returned
            // string is the defaults plus this one change.
            NGValueDropDown v = new NGValueDropDown(oldValue);

            // Background keys match by suffix plus dot, so any longer key under that part is
            // handed whole to NGBackground.ApplyDependency, and the re-serialized value is
            // returned whether or not that call changed anything.
            if (dependencyProperty.StartsWith(prefix + NGPluginNavigationDropDown.PrefixBackgroundBarHover + "."))
            {
                v.BackgroundBarHover.ApplyDependency(dependencyProperty, newValue);
                return v.ToString();
            }
            else if (dependencyProperty == prefix + NGPluginNavigationDropDown.PrefixTextBarHover)
            {
                // A new value that converts to Transparent, the fallback passed here, leaves the
                // branch without a return, so the method ends with null and the change is reported
                // as not applied.
                v.ColorTextBarHover = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (v.ColorTextBarHover != Colors.Transparent)
                {
                    return v.ToString();
                }
            }
            else if (dependencyProperty.StartsWith(prefix + NGPluginNavigationDropDown.PrefixBackgroundBarActive + "."))
            {
                v.BackgroundBarActive.ApplyDependency(dependencyProperty, newValue);
                return v.ToString();
            }
            else if (dependencyProperty == prefix + NGPluginNavigationDropDown.PrefixTextBarActive)
            {
                v.ColorTextBarActive = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (v.ColorTextBarActive != Colors.Transparent)
                {
                    return v.ToString();
                }
            }
            else if (dependencyProperty == prefix + NGPluginNavigationDropDown.PrefixBarDivider)
            {
                v.ColorBarDivider = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (v.ColorBarDivider != Colors.Transparent)
                {
                    return v.ToString();
                }
            }
            else if (dependencyProperty == prefix + NGPluginNavigationDropDown.PrefixPopupBorder)
            {
                v.ColorPopupBorder = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (v.ColorPopupBorder != Colors.Transparent)
                {
                    return v.ToString();
                }
            }
            else if (dependencyProperty == prefix + NGPluginNavigationDropDown.PrefixFontPopup)
            {
                // Font keys match only the exact name, and the new value goes to the font's
                // ApplyColorDependency.
                v.FontPopup.ApplyColorDependency(newValue);
                return v.ToString();
            }
            else if (dependencyProperty.StartsWith(prefix + NGPluginNavigationDropDown.PrefixBackgroundPopupHover + "."))
            {
                v.BackgroundPopupHover.ApplyDependency(dependencyProperty, newValue);
                return v.ToString();
            }
            else if (dependencyProperty.StartsWith(prefix + NGPluginNavigationDropDown.PrefixBackgroundPopup + "."))
            {
                v.BackgroundPopup.ApplyDependency(dependencyProperty, newValue);
                return v.ToString();
            }
            else if (dependencyProperty == prefix + NGPluginNavigationDropDown.PrefixTextPopupHover)
            {
                v.ColorTextPopupHover = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (v.ColorTextPopupHover != Colors.Transparent)
                {
                    return v.ToString();
                }
            }
            else if (dependencyProperty == prefix + NGPluginNavigationDropDown.PrefixSearchColor)
            {
                v.SearchColor = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (v.SearchColor != Colors.Transparent)
                {
                    return v.ToString();
                }
            }
            else if (dependencyProperty.StartsWith(prefix + NGPluginNavigationDropDown.PrefixSearchBackground + "."))
            {
                v.SearchBackground.ApplyDependency(dependencyProperty, newValue);
                return v.ToString();
            }
            else if (dependencyProperty == prefix + NGPluginNavigationDropDown.PrefixSearchBorderColor)
            {
                v.SearchBorderColor = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
                if (v.SearchBorderColor != Colors.Transparent)
                {
                    return v.ToString();
                }
            }
            else if (dependencyProperty == prefix + NGPluginNavigationDropDown.PrefixLogo)
            {
                // The logo is replaced as given, even by an empty string, and unlike the color
                // branches this always reports a change.
                v.Logo = newValue;
                return v.ToString();
            }
            else if (dependencyProperty == prefix + NGPluginNavigationDropDown.PrefixFontBar)
            {
                v.FontBar.ApplyColorDependency(newValue);
                return v.ToString();
            }

            // Reached for keys under ".dropdown" that match no part, and for color changes that
            // converted to Transparent.
            return null;
        }


        /// <summary>
        /// Both this and StandardTopics return null in every case.
        /// </summary>
        public Dictionary<string, string> StandardPages
        {
            get
            {
                return null;
            }
        }


        public Dictionary<string, string> StandardTopics
        {
            get
            {
                return null;
            }
        }

    }
}
