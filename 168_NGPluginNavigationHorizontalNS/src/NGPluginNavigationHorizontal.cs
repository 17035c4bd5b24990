/*
 * Implements a horizontal navigation plugin that stores its settings as one comma-separated
 * string, parsed and rebuilt through NGValueHorizontal. ExtractDependencies breaks that string
 * into named colour and background dependencies, with keys shaped as module prefix + ".horizontal"
 * + a suffix. ApplyDependency does the reverse: it patches one changed dependency back into an old
 * value string and returns the rebuilt string. These two methods must agree on the suffix
 * constants below, or an extracted key can never be applied again. Captions come from the plugin's
 * resource dictionary, and editing UI comes from CreateEditControl.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginNavigationHorizontalNS
	{
	public class NGPluginNavigationHorizontal : IPluginNavigation, IPluginNavigationUI
		{
		/// <summary>
		/// Also returned by Name, so the plugin is identified by this constant.
		/// </summary>
		public const string ID = "NGPluginNavigationHorizontal";

		/// <summary>
		/// The suffixes are appended to the caller's prefix. For example, prefix "nav" gives
		/// "nav.horizontal.text" for the text colour.
		/// </summary>
		private const string PrefixHorizontal			= ".horizontal";
		private const string PrefixText					= ".text";
		private const string PrefixTextActive			= ".textactive";
		private const string PrefixBorder				= ".border";
		private const string PrefixBackgroundHover		= ".backgroundhover";
		private const string PrefixBackgroundActive		= ".backgroundactive";
		private const string PrefixTextHover			= ".texthover";
		private const string PrefixSearchColor			= ".searchcolor";
		private const string PrefixSearchBackground		= ".searchbackground";
		private const string PrefixSearchBorderColor	= ".searchbordercolor";

		public string Caption
			{
			// Looked up in the XAML dictionary loaded by the pluginResources field, so the
			// "caption" entry must exist there as a string.
			get { return (string) pluginResources["caption"]; }
			}

		public string Name
			{
			get { return ID; }
			}

		public NGPluginNavigation.Orientations Orientation
			{
			get { return NGPluginNavigation.Orientations.Horizontal; }
			}

		public NGSession Session { get; set; }


		public FrameworkElement CreateEditControl (PropertyItemNavigation propertyItem)
			{
			return new EditControl (propertyItem);
			}


		/// <summary>
		/// Built together with the plugin instance; its constructor loads the XAML dictionary that
		/// Caption reads.
		/// </summary>
		private PluginResources pluginResources = new PluginResources ();


		/// <summary>
		/// Appends one entry to list for each colour in value that is not Transparent, and lets the
		/// three backgrounds add their own entries. A malformed value is parsed as the defaults, so
		/// it still yields dependencies.
		/// </summary>
		public void ExtractDependencies (string value, string module, string prefix, List<NGDependency> list)
			{
			// Reassigning the string parameter changes only this method's copy; the caller's
			// prefix is left unchanged.
			prefix += PrefixHorizontal;
			NGValueHorizontal v = new NGValueHorizontal (value);

			// Transparent marks a colour as unset here, so it produces no dependency.
			if (v . ColorText != Colors . Transparent)
				{
				list . Add (NGDependency . NewColor (module, prefix + PrefixText, v . ColorText));
				}

			if (v . ColorBorder != Colors . Transparent)
				{
				list . Add (NGDependency . NewColor (module, prefix + PrefixBorder, v . ColorBorder));
				}

			// Background keys get a sub-key from NGBackground, which is why ApplyDependency
			// matches them with a trailing ".".
			v . BackgroundHover  . AppendToDependencyList (module, prefix + PrefixBackgroundHover,  list);
			v . BackgroundActive . AppendToDependencyList (module, prefix + PrefixBackgroundActive, list);

			if (v . ColorTextHover != Colors . Transparent)
				{
				list . Add (NGDependency . NewColor (module, prefix + PrefixTextHover, v . ColorTextHover));
				}

			if (v . ColorTextActive != Colors . Transparent)
				{
				list . Add (NGDependency . NewColor (module, prefix + PrefixTextActive, v . ColorTextActive));
				}

			if (v . SearchColor != Colors . Transparent)
				{
				list . Add (NGDependency . NewColor (module, prefix + PrefixSearchColor, v . SearchColor));
				}

			v . SearchBackground . AppendToDependencyList (module, prefix + PrefixSearchBackground, list);

			if (v . SearchBorderColor != Colors . Transparent)
				{
				list . Add (NGDependency . NewColor (module, prefix + PrefixSearchBorderColor, v . SearchBorderColor));
				}
			}


		/// <summary>
		/// Returns the rebuilt value string when dependencyProperty names one of this plugin's keys
		/// and the new value can be applied, and returns null otherwise.
		/// </summary>
		public string ApplyDependency (string propertyId, string dependencyProperty, string oldValue, string newValue)
			{
			string prefix = propertyId + PrefixHorizontal;
			// A key from another plugin or property is rejected before oldValue is parsed.
			if (!dependencyProperty . StartsWith (prefix))
				{
				return null;
				}

			// If oldValue is malformed, all fields take their defaults, and the one new setting is
			// applied on top of them.
			NGValueHorizontal v = new NGValueHorizontal (oldValue);

			if (dependencyProperty == prefix + PrefixText)
				{
				// Unparseable colour text becomes Transparent. The check below then fails, no
				// later branch matches an exact ".text" key, and the method ends with null.
				v . ColorText = NGColor . ConvertWebColorToRGB (newValue, Colors . Transparent);
				if (v . ColorText != Colors . Transparent)
					{
					return v . ToString ();
					}
				}
			if (dependencyProperty == prefix + PrefixBorder)
				{
				v . ColorBorder = NGColor . ConvertWebColorToRGB (newValue, Colors . Transparent);
				if (v . ColorBorder != Colors . Transparent)
					{
					return v . ToString ();
					}
				}

			// The trailing "." keeps ".backgroundhover" from also matching a longer suffix that
			// begins with the same text.
			if (dependencyProperty . StartsWith (prefix + PrefixBackgroundHover + "."))
				{
				// The whole key is passed on, and NGBackground works out which of its parts
				// changed. This branch returns the rebuilt string without any Transparent check.
				v . BackgroundHover . ApplyDependency (dependencyProperty, newValue);
				return v . ToString ();
				}
			if (dependencyProperty . StartsWith (prefix + PrefixBackgroundActive + "."))
				{
				v . BackgroundActive . ApplyDependency (dependencyProperty, newValue);
				return v . ToString ();
				}

			if (dependencyProperty == prefix + PrefixTextHover)
				{
				v . ColorTextHover = NGColor . ConvertWebColorToRGB (newValue, Colors . Transparent);
				if (v . ColorTextHover != Colors . Transparent)
					{
					return v . ToString ();
					}
				}
			if (dependencyProperty == prefix + PrefixTextActive)
				{
				v . ColorTextActive = NGColor . ConvertWebColorToRGB (newValue, Colors . Transparent);
				if (v . ColorTextActive != Colors . Transparent)
					{
					return v . ToString ();
					}
				}
				
			if (dependencyProperty == prefix + PrefixSearchColor)
				{
				v . SearchColor = NGColor . ConvertWebColorToRGB (newValue, Colors . Transparent);
				if (v . SearchColor != Colors . Transparent)
					{
					return v . ToString ();
					}
				}
			if (dependencyProperty . StartsWith (prefix + PrefixSearchBackground + "."))
				{
				v . SearchBackground . ApplyDependency (dependencyProperty, newValue);
				return v . ToString ();
				}
			if (dependencyProperty == prefix + PrefixSearchBorderColor)
				{
				v . SearchBorderColor = NGColor . ConvertWebColorToRGB (newValue, Colors . Transparent);
				if (v . SearchBorderColor != Colors . Transparent)
					{
					return v . ToString ();
					}
				}

			// Reached for an unknown suffix under this prefix, or when a colour converted to
			// Transparent.
			return null;
			}


		/// <summary>
		/// Null here and in StandardTopics means the plugin supplies neither.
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
