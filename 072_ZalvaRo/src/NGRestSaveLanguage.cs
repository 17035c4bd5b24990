/*
 * Uploads edits to a language dictionary. SaveLanguage copies the dictionary and its URL into the
 * shared base fields before RestCall, because SaveRequest reads them from there. It always returns
 * null, as no reply is parsed.
 */
namespace ZalvaRo
{
	#region NGRestSaveLanguage
	public class NGRestSaveLanguage : NGRestLanguageBase
	{
		private const string ActionSaveLanguage = "savelanguage";

		protected override bool SaveRequest()
		{
			AddElement(RequestDocument.DocumentElement, NodeLanguageURL, langURL);
			foreach (NGLanguageResource res in languageResourceDictionary.Items)
			{
				// Only changed entries are sent: value "Start" with default "Home" produces a
				// languageresource element with uid attribute, while a value equal to its default
				// is skipped.
				if (res.Value != res.DefaultValue)
				{
					AddAttribute(AddElement(RequestDocument.DocumentElement, NodeLanguageResource, res.Value), NodeUID, res.UID);
				}
			}
			return true;
		}

		protected override void LoadResponse()
		{
			// Keine Antwort
		}

		protected override string GetAction()
		{
			return ActionSaveLanguage;
		}

		public NGObjectChange SaveLanguage(NGLanguageResourceDictionary languageResourceDictionary)
		{
			this.languageResourceDictionary = languageResourceDictionary;
			this.langURL = languageResourceDictionary.URL;
			RestCall();
			return null;
		}
	}
	#endregion

}
