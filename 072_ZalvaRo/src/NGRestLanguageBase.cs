/*
 * Base for the language load and save requests. It holds the XML node names both share and the two
 * fields they pass data through. The loader fills languageResourceDictionary from the response,
 * and the saver reads it, with langURL naming the language in both directions.
 */
namespace ZalvaRo
{
	public abstract class NGRestLanguageBase : NGRest
	{

		#region XML
		protected const string NodeLanguageURL = "languageurl";
		protected const string NodeCaption = "caption";
		protected const string NodeUID = "uid";
		protected const string NodeLanguageResourceDictionary = "languageresourcedictionary";
		protected const string NodeLanguageResource = "languageresource";
		protected const string NodeValue = "value";
		protected const string NodeDefault = "default";
		protected const string NodeDescription = "description";
		protected const string NodeStdPages = "stdpages";
		protected const string NodeStdPage = "stdpage";
		protected const string NodeName = "name";

		#endregion

		protected NGRestLanguageBase()
		{
		}

		protected NGLanguageResourceDictionary languageResourceDictionary;
		/// <summary>
		/// Starts empty rather than null, so a request built before a URL is set still has a value
		/// to write.
		/// </summary>
		protected string langURL = "";
	}
}
