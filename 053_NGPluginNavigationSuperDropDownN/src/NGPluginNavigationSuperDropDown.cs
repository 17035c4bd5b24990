using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginNavigationSuperDropDownNS
{
	/// <summary>
	/// Super DropDown Navigation.
	/// </summary>
	public class NGPluginNavigationSuperDropDown : IPluginNavigation, IPluginNavigationUI
	{
		#region Properties
		/// <summary>
		/// ID of this plugin.
		/// </summary>
		public const string ID = "NGPluginNavigationSuperDropDown";

		/// <summary>
		/// Resources of this plugin.
		/// </summary>
		private PluginResources pluginResources = new PluginResources();

		/// <summary>
		/// Where is the caption of this plugin?
		/// </summary>
		public string Caption
		{
			get
			{
				return (string)pluginResources["caption"];
			}
		}

		/// <summary>
		/// Where is the name of this plugin?
		/// </summary>
		public string Name
		{
			get
			{
				return ID;
			}
		}

		/// <summary>
		/// Orientation is always horizontal.
		/// </summary>
		public NGPluginNavigation.Orientations Orientation
		{
			get
			{
				return NGPluginNavigation.Orientations.Horizontal;
			}
		}

		/// <summary>
		/// My parent session.
		/// </summary>
		public NGSession Session { get; set; }

		/// <summary>
		/// Standard pages are null.
		/// </summary>
		public Dictionary<string, string> StandardPages { get { return null; } }

		/// <summary>
		/// Standard topics are null.
		/// </summary>
		public Dictionary<string, string> StandardTopics { get { return null; } }
		#endregion Properties

		#region Methods
		/// <summary>
		/// ".superdropdown".
		/// </summary>
		private const string PrefixSuperDropdown = ".superdropdown";

		/// <summary>
		/// ".text".
		/// </summary>
		private const string PrefixText = ".text";

		/// <summary>
		/// ".backgroundhover".
		/// </summary>
		private const string PrefixBackgroundHover = ".backgroundhover";

		/// <summary>
		/// ".texthover".
		/// </summary>
		private const string PrefixTextHover = ".texthover";

		/// <summary>
		/// ".border".
		/// </summary>
		private const string PrefixBorder = ".border";

		/// <summary>
		/// ".background".
		/// </summary>
		private const string PrefixBackground = ".background";

		/// <summary>
		/// ".headline".
		/// </summary>
		private const string PrefixHeadline = ".headline";

		/// <summary>
		/// ".searchcolor".
		/// </summary>
		private const string PrefixSearchColor = ".searchcolor";

		/// <summary>
		/// ".searchbackground".
		/// </summary>
		private const string PrefixSearchBackground = ".searchbackground";

		/// <summary>
		/// ".searchbordercolor".
		/// </summary>
		private const string PrefixSearchBorderColor = ".searchbordercolor";

		/// <summary>
		/// ".backgroundactive".
		/// </summary>
		private const string PrefixBackgroundActive = ".backgroundactive";

		/// <summary>
		/// ".textactive".
		/// </summary>
		private const string PrefixTextActice = ".textactive";

		/// <summary>
		/// Create the edit control for this type of plugin.
		/// </summary>
		/// <param name="propertyItem">PropertyItemNavigation.</param>
		/// <returns>FrameworkElement.</returns>
		public FrameworkElement CreateEditControl(PropertyItemNavigation propertyItem)
		{
			return new EditControl(propertyItem);
		}

		/// <summary>
		/// Extract color dependencies.
		/// </summary>
		/// <param name="value">The value in simple format.</param>
		/// <param name="module">The module, where the property belongs to.</param>
		/// <param name="prefix">The prefix in the current file.</param>
		/// <param name="list">A List&lt;NGDependency&gt; to append the dependencies to.</param>
		public void ExtractDependencies(string value, string module, string prefix, List<NGDependency> list)
		{
			// The full key is propertyId, then ".superdropdown", then a field suffix, so
			// ApplyDependency can match the keys produced here. For example, prefix "nav" and the
			// text colour give "nav.superdropdown.text".
			prefix += NGPluginNavigationSuperDropDown.PrefixSuperDropdown;
			// An unreadable value parses to the defaults, so a broken value still reports the
			// default colours.
			NGValueSuperDropDown v = new NGValueSuperDropDown(value);
			// Transparent colours are left out of the list, so only visible colours are tied to
			// the theme.
			if (v.ColorText != System.Windows.Media.Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + NGPluginNavigationSuperDropDown.PrefixText, v.ColorText));
			if (v.ColorBorder != System.Windows.Media.Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + NGPluginNavigationSuperDropDown.PrefixBorder, v.ColorBorder));

			# region Background
			// Backgrounds add their own entries below this key, with a further "." suffix that
			// ApplyDependency matches by prefix.
			v.BackgroundHover.AppendToDependencyList(module, prefix + NGPluginNavigationSuperDropDown.PrefixBackgroundHover, list);
			#endregion Background

			if (v.ColorTextHover != System.Windows.Media.Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + NGPluginNavigationSuperDropDown.PrefixTextHover, v.ColorTextHover));

			# region Background
			v.Background.AppendToDependencyList(module, prefix + NGPluginNavigationSuperDropDown.PrefixBackground, list);
			#endregion Background

			if (v.ColorHeadline != System.Windows.Media.Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + NGPluginNavigationSuperDropDown.PrefixHeadline, v.ColorHeadline));
			if (v.SearchColor != System.Windows.Media.Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + NGPluginNavigationSuperDropDown.PrefixSearchColor, v.SearchColor));

			# region Search Background
			v.SearchBackground.AppendToDependencyList(module, prefix + NGPluginNavigationSuperDropDown.PrefixSearchBackground, list);
			#endregion Search Background

			if (v.SearchBorderColor != System.Windows.Media.Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + NGPluginNavigationSuperDropDown.PrefixSearchBorderColor, v.SearchBorderColor));

			# region Background Active
			v.BackgroundActive.AppendToDependencyList(module, prefix + NGPluginNavigationSuperDropDown.PrefixBackgroundActive, list);
			#endregion Background Active

			if (v.ColorTextActive != System.Windows.Media.Colors.Transparent) list.Add(NGDependency.NewColor(module, prefix + NGPluginNavigationSuperDropDown.PrefixTextActice, v.ColorTextActive));
		}

		/// <summary>
		/// Apply a single dependency, if it starts with ID.
		/// </summary>
		/// <param name="propertyId">The ID of the current property.</param>
		/// <param name="dependencyProperty">The dependency property.</param>
		/// <param name="oldValue">The old color.</param>
		/// <param name="newValue">The new color.</param>
		/// <returns>null if the ID doesn't match, the color otherwise (new or unchanged).</returns>
		public string ApplyDependency(string propertyId, string dependencyProperty, string oldValue, string newValue)
		{
			// The same prefix that ExtractDependencies builds. A key that does not start with it
			// belongs to another property, so null tells the caller to look elsewhere.
			string p = propertyId + NGPluginNavigationSuperDropDown.PrefixSuperDropdown;
			if (!dependencyProperty.StartsWith(p)) return null;
			NGValueSuperDropDown v = new NGValueSuperDropDown(oldValue);
			// Each exact match returns only when the new colour parses to something visible. A
			// transparent or unreadable colour falls through and, unless a later prefix test
			// matches, ends in null, so the old value is left unchanged.
			if (dependencyProperty == p + NGPluginNavigationSuperDropDown.PrefixText)
			{
				v.ColorText = NGColor.ConvertWebColorToRGB(newValue, System.Windows.Media.Colors.Transparent);
				if (v.ColorText != System.Windows.Media.Colors.Transparent) return v.ToString();
			}
			if (dependencyProperty == p + NGPluginNavigationSuperDropDown.PrefixBorder)
			{
				v.ColorBorder = NGColor.ConvertWebColorToRGB(newValue, System.Windows.Media.Colors.Transparent);
				if (v.ColorBorder != System.Windows.Media.Colors.Transparent) return v.ToString();
			}

			# region Background Hover
			// The trailing "." matters: without it, ".background" would also match
			// ".backgroundhover" and ".backgroundactive" keys.
			if (dependencyProperty.StartsWith(p + NGPluginNavigationSuperDropDown.PrefixBackgroundHover + "."))
			{
				// Background changes are always returned, even when nothing changed, because the
				// background handles its own sub-keys.
				v.BackgroundHover.ApplyDependency(dependencyProperty, newValue);
				return v.ToString();
			}
			#endregion Background Hover

			if (dependencyProperty == p + NGPluginNavigationSuperDropDown.PrefixTextHover)
			{
				v.ColorTextHover = NGColor.ConvertWebColorToRGB(newValue, System.Windows.Media.Colors.Transparent);
				if (v.ColorTextHover != System.Windows.Media.Colors.Transparent) return v.ToString();
			}

			if (dependencyProperty == p + NGPluginNavigationSuperDropDown.PrefixHeadline)
			{
				v.ColorHeadline = NGColor.ConvertWebColorToRGB(newValue, System.Windows.Media.Colors.Transparent);
				if (v.ColorHeadline != System.Windows.Media.Colors.Transparent) return v.ToString();
			}

			if (dependencyProperty == p + NGPluginNavigationSuperDropDown.PrefixSearchColor)
			{
				v.SearchColor = NGColor.ConvertWebColorToRGB(newValue, System.Windows.Media.Colors.Transparent);
				if (v.SearchColor != System.Windows.Media.Colors.Transparent) return v.ToString();
			}

			# region Search Background
			if (dependencyProperty.StartsWith(p + NGPluginNavigationSuperDropDown.PrefixSearchBackground + "."))
			{
				v.SearchBackground.ApplyDependency(dependencyProperty, newValue);
				return v.ToString();
			}
			#endregion Search Background

			if (dependencyProperty == p + NGPluginNavigationSuperDropDown.PrefixSearchBorderColor)
			{
				v.SearchBorderColor = NGColor.ConvertWebColorToRGB(newValue, System.Windows.Media.Colors.Transparent);
				if (v.SearchBorderColor != System.Windows.Media.Colors.Transparent) return v.ToString();
			}

			if (dependencyProperty == p + NGPluginNavigationSuperDropDown.PrefixTextActice)
			{
				v.ColorTextActive = NGColor.ConvertWebColorToRGB(newValue, System.Windows.Media.Colors.Transparent);
				if (v.ColorTextActive != System.Windows.Media.Colors.Transparent) return v.ToString();
			}

			# region Background Active
			if (dependencyProperty.StartsWith(p + NGPluginNavigationSuperDropDown.PrefixBackgroundActive + "."))
			{
				v.BackgroundActive.ApplyDependency(dependencyProperty, newValue);
				return v.ToString();
			}
			#endregion Background Active

			# region Background
			// This runs after the hover and active tests. The trailing "." keeps it from matching
			// them, so order alone does not decide the match.
			if (dependencyProperty.StartsWith(p + NGPluginNavigationSuperDropDown.PrefixBackground + "."))
			{
				v.Background.ApplyDependency(dependencyProperty, newValue);
				return v.ToString();
			}
			#endregion Background

			// Keys under this property that match no field leave the value unchanged.
			return null;
		}
		#endregion Methods
	}
}
