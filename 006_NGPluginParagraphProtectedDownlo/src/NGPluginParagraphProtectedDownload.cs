/*
 * Holds one protected-download paragraph in the project. Its five settings are stored through
 * mapped-property attributes under a single domain. The constructor fills in default values. Clone
 * builds a fresh instance and copies this object's state onto it through CloneTo.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphProtectedDownloadNS
{
	/// <summary>
	/// Die Klasse zum speichern des Absatzes im projekt
	/// </summary>
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphProtectedDownload : NGPluginParagraph
	{
		/// <summary>
		/// All five mapped properties below use this domain.
		/// </summary>
		public const string DomainParagraphProtectedDownload = "paragraphprotecteddownload";


		static PluginResources pluginRessources;

		/// <summary>
		/// The static constructor loads the resources before any instance exists, so
		/// InstructionsDefault can already be used by the instance constructor.
		/// </summary>
		static NGPluginParagraphProtectedDownload()
		{
			pluginRessources = new PluginResources();
		}

		public static string InstructionsDefault
		{
			get
			{
				return (string)pluginRessources["defaultTextInstructions"];
			}
		}

		public NGPluginParagraphProtectedDownload()
		{
			PluginName = "NGPluginParagraphProtectedDownload";
			Download = "";
			ErrorPage = "";
			Instructions = InstructionsDefault;
			Delay = 3;
			Validity = 120;
		}

		[NGObjectMappedProperty("download", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphProtectedDownload)]
		public string Download { get; set; }

		[NGObjectMappedProperty("errorpage", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphProtectedDownload)]
		public string ErrorPage { get; set; }

		/// <summary>
		/// Instructions, Delay and Validity are marked Localized, while Download and ErrorPage are
		/// not.
		/// </summary>
		[NGObjectMappedProperty("instructions", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphProtectedDownload, Localized = true)]
		public string Instructions { get; set; }

		[NGObjectMappedProperty("delay", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphProtectedDownload, Localized = true)]
		public int Delay { get; set; }

		[NGObjectMappedProperty("validity", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphProtectedDownload, Localized = true)]
		public int Validity { get; set; }

		public override NGObjectMapped Clone()
		{
			// The new object starts with the constructor defaults, which CloneTo then overwrites
			// with this object's state.
			NGPluginParagraphProtectedDownload ob = new NGPluginParagraphProtectedDownload();
			CloneTo(ob);
			return ob;
		}

		public override FrameworkElement CreatePreview()
		{
			// Each call returns a new Preview element.
			return new Preview();
		}
	}
}
