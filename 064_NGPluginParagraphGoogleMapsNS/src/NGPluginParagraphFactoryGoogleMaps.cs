/*
 * Registers the map paragraph plugin with the host through a paragraph factory, and declares the
 * two exceptions that the address lookup throws. The factory reads its captions and summary from
 * plugin resources and creates the editor control with the factory's session. It also supplies the
 * help file path, the preview image URIs, and one cookie entry.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;
using System.Collections.Generic;
using ZalvaRo;
using System;

namespace NGPluginParagraphGoogleMapsNS
{
	/// <summary>
	/// Thrown by WindowEditAddress.GetCoordinate when the geocoding response status is
	/// REQUEST_DENIED, and turned into a specific message by its HandleError.
	/// </summary>
	public class RequestDeniedException : Exception
	{
		public RequestDeniedException()
		{
		}
	}
	
	/// <summary>
	/// Thrown when the geocoding status is ZERO_RESULTS, so the address dialog can report that the
	/// address could not be found.
	/// </summary>
	public class ZeroResultsException : Exception
	{
		public ZeroResultsException()
		{
		}
	}
	
	public class NGPluginParagraphFactoryGoogleMaps : NGPluginFactoryParagraph<NGPluginParagraphGoogleMaps>
	{
		private PluginResources pluginResources = new PluginResources();
		
		#region NGPluginFactory

		public override string Author
		{
			get	{ return "Contoso Plugins Ltd";	}
		}

		public override string Caption
		{
			get
			{
				return (string)pluginResources["factoryCaption"];
			}
		}

		public override string Summary
		{
			get
			{
				return (string)pluginResources["factorySummary"];
			}
		}

		public override string Name
		{
			get { return "NGPluginParagraphGoogleMaps"; }
		}
		
		public override string CategoryCaption
		{
            get { return (string)pluginResources["factoryCategoryCaption"]; }
		}

		public override NGPluginParagraphEditorControl CreateEditorControl()
		{
            return new EditorControlDefault(this.Session);
        }

		public override string HelpFile
		{
			get
			{
				// The help file sits next to the plugin assembly and is named after it, for
				// example a folder path plus the assembly name plus ".chm".
				return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Assembly.GetExecutingAssembly().GetName().Name + ".chm");
			}
		}
		
		#endregion

		#region Image and Preview
		
		protected override string ImageRessourceURL
		{
			get	{ return @"pack://application:,,,/NGPluginParagraphGoogleMaps;component/Images/PluginPreview/Maps.png"; }
		}
		
		protected override string PreviewRessourceURL
		{
			get	{ return @"pack://application:,,,/NGPluginParagraphGoogleMaps;component/Images/PluginPreview/BigPreview.png"; }
		}

		#endregion

		public override string InitialVersion
		{
			get	{ return "1.0"; }
		}
		
		public override Dictionary<string, NGCookie> Cookies
		{
			get
			{
				// A new dictionary is built on every get. It holds one entry, "googlemaps", whose
				// value is the resource text wrapped in a p element and serialized without
				// formatting.
				Dictionary<string, NGCookie> cookies = new Dictionary<string, NGCookie>();
				cookies.Add("googlemaps", new NGCookie((string)pluginResources["factoryCaption"], new XElement("p", (string)pluginResources["factoryCookie"]).ToString(SaveOptions.DisableFormatting)));
				return cookies;
			}
		}
	}
}
