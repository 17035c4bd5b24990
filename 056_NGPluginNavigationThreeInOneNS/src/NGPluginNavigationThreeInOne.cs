/*
 * Implements a horizontal navigation plugin whose settings travel as one comma-separated string,
 * parsed and written by NGValueThreeInOne. ExtractDependencies turns that string into a list of
 * colour dependencies, each keyed by a dotted path built from the caller's prefix, ".threeinone"
 * and a fixed sub-key. ApplyDependency takes one of those paths with a new value, parses the old
 * string, replaces the matching colour and returns the re-serialized string. Both methods share
 * the sub-key constants, so a key emitted by one must be matched exactly by the other. The caption
 * comes from the XAML resource dictionary held per instance.
 */
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginNavigationThreeInOneNS
{
	public class NGPluginNavigationThreeInOne : IPluginNavigation, IPluginNavigationUI
	{
		/// <summary>
		/// Nothing to set up; the resource dictionary is created by its field initializer.
		/// </summary>
		public NGPluginNavigationThreeInOne()
		{
		}

		/// <summary>
		/// Looks up the "caption" entry in the plugin's resource dictionary and casts it, so a
		/// missing or non-string entry shows up only when this is read.
		/// </summary>
		public string Caption
		{
			get { return (string) pluginResources["caption"]; }
		}

		public const string ID = "NGPluginNavigationThreeInOne";
		public string Name
		{
			get { return ID; }
		}

		/// <summary>
		/// Always horizontal, whatever the stored settings say.
		/// </summary>
		public NGPluginNavigation.Orientations Orientation
		{
			get { return NGPluginNavigation.Orientations.Horizontal; }
		}

		public NGSession Session { get; set; }

		/// <summary>
		/// Each plugin instance loads its own copy of the XAML resources at construction.
		/// </summary>
		PluginResources pluginResources = new PluginResources();

		/// <summary>
		/// A fresh edit control is built for each property item.
		/// </summary>
		public FrameworkElement CreateEditControl(PropertyItemNavigation propertyItem)
		{
			return new EditControl(propertyItem);
		}

		/// <summary>
		/// Sub-keys appended to the caller's prefix to form dependency paths, e.g. prefix "nav"
		/// gives "nav.threeinone.searchcolor".
		/// </summary>
		private const string PrefixThreeInOne = ".threeinone";
		private const string PrefixDropDownBackground = ".dropdownbackground";
		private const string PrefixDropDownBorder = ".dropdownborder";
		private const string PrefixDropDownBackgroundHover = ".dropdownbackgroundhover";
		private const string PrefixDropDownFontHover = ".dropdownfonthover";
		private const string PrefixDropDownFont = ".dropdownfont";
		private const string PrefixCommonFont = ".commonfont";
		private const string PrefixCommonBackgroundHover = ".commonbackgroundhover";
		private const string PrefixCommonFontHover = ".commonfonthover";
		private const string PrefixSearchColor = ".searchcolor";
		private const string PrefixSearchBackground = ".searchbackground";
		private const string PrefixCommonBorder = ".commonborder";

		/// <summary>
		/// Transparent colours are left out of the list, so only colours actually set become
		/// dependencies. The two fonts and the search background add their own entries under their
		/// sub-paths instead of being checked here.
		/// </summary>
		public void ExtractDependencies(string value, string module, string prefix, List<NGDependency> list)
		{
			prefix += PrefixThreeInOne;
			NGValueThreeInOne t = new NGValueThreeInOne(value);
			if (t.DropDownBackground != Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + PrefixDropDownBackground, t.DropDownBackground));
			if (t.DropDownBorder != Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + PrefixDropDownBorder, t.DropDownBorder));
			if (t.DropDownBackgroundHover != Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + PrefixDropDownBackgroundHover, t.DropDownBackgroundHover));
			if (t.DropDownFontHover != Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + PrefixDropDownFontHover, t.DropDownFontHover));
			t.DropDownFont.AppendToDependencyList(module, prefix + PrefixDropDownFont, list);
			t.CommonFont.AppendToDependencyList(module, prefix + PrefixCommonFont, list);
			if (t.CommonBackgroundHover != Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + PrefixCommonBackgroundHover, t.CommonBackgroundHover));
			if (t.CommonFontHover != Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + PrefixCommonFontHover, t.CommonFontHover));
			if (t.SearchColor != Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + PrefixSearchColor, t.SearchColor));
			t.SearchBackground.AppendToDependencyList(module, prefix + PrefixSearchBackground, list);
			if (t.CommonBorder != Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + PrefixCommonBorder, t.CommonBorder));
		}

		/// <summary>
		/// Returns null when the path is not under this property or nothing was changed; otherwise
		/// it returns the updated settings string. Each branch parses a fresh copy of oldValue, so
		/// only one setting changes per call.
		/// </summary>
		public string ApplyDependency(string propertyId, string dependencyProperty, string oldValue, string newValue)
		{
			string offset = propertyId + PrefixThreeInOne;
			// Rejects paths from other properties before any parsing is done.
			if (!dependencyProperty.StartsWith(offset)) return null;
			NGValueThreeInOne t = new NGValueThreeInOne(oldValue);
			// A new colour that converts to Transparent (the fallback passed in) skips the return.
			// No later exact test can match the same path, so the call ends at null and the old
			// value stays.
			if (dependencyProperty == offset + PrefixDropDownBackground)
			{
				t.DropDownBackground = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
				if (t.DropDownBackground != Colors.Transparent) return t.ToString();
			}
			if (dependencyProperty == offset + PrefixDropDownBorder)
			{
				t.DropDownBorder = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
				if (t.DropDownBorder != Colors.Transparent) return t.ToString();
			}
			if (dependencyProperty == offset + PrefixDropDownBackgroundHover)
			{
				t.DropDownBackgroundHover = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
				if (t.DropDownBackgroundHover != Colors.Transparent) return t.ToString();
			}
			if (dependencyProperty == offset + PrefixDropDownFontHover)
			{
				t.DropDownFontHover = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
				if (t.DropDownFontHover != Colors.Transparent) return t.ToString();
			}
			// Font paths must match exactly, and the font applies the new colour itself; the
			// result is returned even if the colour was not taken.
			if (dependencyProperty == offset + PrefixDropDownFont)
			{
				t.DropDownFont.ApplyColorDependency(newValue);
				return t.ToString();
			}
			if (dependencyProperty == offset + PrefixCommonFont)
			{
				t.CommonFont.ApplyColorDependency(newValue);
				return t.ToString();
			}
			if (dependencyProperty == offset + PrefixCommonBackgroundHover)
			{
				t.CommonBackgroundHover = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
				if (t.CommonBackgroundHover != Colors.Transparent) return t.ToString();
			}
			if (dependencyProperty == offset + PrefixCommonFontHover)
			{
				t.CommonFontHover = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
				if (t.CommonFontHover != Colors.Transparent) return t.ToString();
			}
			if (dependencyProperty == offset + PrefixSearchColor)
			{
				t.SearchColor = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
				if (t.SearchColor != Colors.Transparent) return t.ToString();
			}
			// The search background is matched by prefix because its own keys go one level deeper.
			// The full path is handed on so NGBackground can pick the sub-key, e.g.
			// "nav.threeinone.searchbackground.<key>".
			if (dependencyProperty.StartsWith(offset + ".searchbackground."))
			{
				t.SearchBackground.ApplyDependency(dependencyProperty, newValue);
				return t.ToString();
			}
			if (dependencyProperty == offset + PrefixCommonBorder)
			{
				t.CommonBorder = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
				if (t.CommonBorder != Colors.Transparent) return t.ToString();
			}
			return null;
		}

		/// <summary>
		/// Neither standard pages nor standard topics are offered; both properties return null.
		/// </summary>
		public Dictionary<string, string> StandardPages { get { return null; } }
		public Dictionary<string, string> StandardTopics { get { return null; } }
	}
}
