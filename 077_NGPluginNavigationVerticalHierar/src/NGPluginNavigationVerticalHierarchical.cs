/*
 * Provides the vertical hierarchical navigation style to the host. It names itself by ID, reports
 * a vertical orientation, creates an EditControl for editing and exposes its three text colors as
 * dependencies. ExtractDependencies lists each non-transparent color under a key built from the
 * given prefix. ApplyDependency reverses this: it matches such a key and writes a new color into a
 * stored value.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace NGPluginNavigationVerticalHierarchicalNS
{
	public class NGPluginNavigationVerticalHierarchical : IPluginNavigation, IPluginNavigationUI
	{
		public const string ID = "NGPluginNavigationVerticalHierarchical";
		private const string PrefixVerticalHierarchical = ".verticalhierarchical";
		private const string PrefixText = ".text";
		private const string PrefixTextHover = ".texthover";
		private const string PrefixTextActive = ".texthoveractive";

		public string Caption => (string)pluginResources["caption"];

		public string Name => ID;

		public NGPluginNavigation.Orientations Orientation => NGPluginNavigation.Orientations.Vertical;

		public NGSession Session { get; set; }

		PluginResources pluginResources = new PluginResources();

		public FrameworkElement CreateEditControl(PropertyItemNavigation propertyItem)
		{
			return new EditControl(propertyItem);
		}
		public void ExtractDependencies(string value, string module, string prefix, List<NGDependency> list)
		{
			// Keys take the form prefix + ".verticalhierarchical" + color suffix, so the prefix
			// "menu" gives "menu.verticalhierarchical.texthover".
			prefix += PrefixVerticalHierarchical;
			NGValueVerticalHierarchical value2 = new NGValueVerticalHierarchical(value);
			// Transparent colors are left out of the list, so they are not offered as
			// dependencies.
			if (value2.ColorText != Colors.Transparent)
			{
				list.Add(NGDependency.NewColor(module, prefix + PrefixText, value2.ColorText));
			}
			if (value2.ColorTextHover != Colors.Transparent)
			{
				list.Add(NGDependency.NewColor(module, prefix + PrefixTextHover, value2.ColorTextHover));
			}
			if (value2.ColorTextActive != Colors.Transparent)
			{
				list.Add(NGDependency.NewColor(module, prefix + PrefixTextActive, value2.ColorTextActive));
			}
		}
		public string ApplyDependency(string propertyId, string dependencyProperty, string oldValue, string newValue)
		{
			// Returns null when the dependency key was not built for this property.
			string text = propertyId + PrefixVerticalHierarchical;
			if (!dependencyProperty.StartsWith(text))
			{
				return null;
			}
			NGValueVerticalHierarchical nGValueVerticalHierarchical = new NGValueVerticalHierarchical(oldValue);
			if (dependencyProperty == text + PrefixText)
			{
				// An unreadable new color converts to Transparent, which skips the return, so the
				// method ends up returning null.
				nGValueVerticalHierarchical.ColorText = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
				if (nGValueVerticalHierarchical.ColorText != Colors.Transparent)
				{
					return nGValueVerticalHierarchical.ToString();
				}
			}
			if (dependencyProperty == text + PrefixTextHover)
			{
				nGValueVerticalHierarchical.ColorTextHover = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
				if (nGValueVerticalHierarchical.ColorTextHover != Colors.Transparent)
				{
					return nGValueVerticalHierarchical.ToString();
				}
			}
			// The suffixes are compared for equality, so ".texthover" does not match a
			// ".texthoveractive" key.
			if (dependencyProperty == text + PrefixTextActive)
			{
				nGValueVerticalHierarchical.ColorTextActive = NGColor.ConvertWebColorToRGB(newValue, Colors.Transparent);
				if (nGValueVerticalHierarchical.ColorTextActive != Colors.Transparent)
				{
					return nGValueVerticalHierarchical.ToString();
				}
			}
			return null;
		}

		/// <summary>
		/// This style supplies no standard pages or topics.
		/// </summary>
		public Dictionary<string, string> StandardPages => null;
		public Dictionary<string, string> StandardTopics => null;

	}
}
