/*
 * Downloads one language's resource dictionary. LoadLanguage stores the language URL in the shared
 * langURL field, calls RestCall and returns the dictionary that LoadResponse built. LoadResponse
 * creates the dictionary from the languageresourcedictionary element's caption and uid attributes.
 * It then hands each languageresource child to LoadLanguageResourceNode, which builds one
 * NGLanguageResource and appends it to that dictionary's Items.
 */
using System.Xml;

namespace ZalvaRo
{
	#region NGRestLoadLanguage
	public class NGRestLoadLanguage : NGRestLanguageBase
	{
		private const string ActionLoadLanguage = "loadlanguage";

		#region Rest

		protected override bool SaveRequest()
		{
			AddElement(RequestDocument.DocumentElement, NodeLanguageURL, langURL);
			return true;
		}

		protected override void LoadResponse()
		{
			foreach (XmlElement ChildNode in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (ChildNode.Name == NodeLanguageResourceDictionary)
				{
					// A fresh dictionary per element; if the response held two, the second would
					// replace the first.
					languageResourceDictionary = new NGLanguageResourceDictionary(this.langURL);
					languageResourceDictionary.Caption = ChildNode.GetAttribute(NodeCaption);
					languageResourceDictionary.UID = ChildNode.GetAttribute(NodeUID);

					foreach (XmlElement ChildChildNode in ChildNode.ChildNodes)
					{
						if (ChildChildNode.Name == NodeLanguageResource)
						{
							LoadLanguageResourceNode(ChildChildNode);
						}
					}
				}
			}
		}

		/// <summary>
		/// Depends on languageResourceDictionary having been created just before, since it appends
		/// to its Items rather than returning the resource.
		/// </summary>
		private void LoadLanguageResourceNode(XmlElement languageResourceNode)
		{
			NGLanguageResource newLanguageResource = new NGLanguageResource();
			newLanguageResource.UID = languageResourceNode.GetAttribute(NodeUID);
			foreach (XmlElement ChildNode in languageResourceNode.ChildNodes)
			{
				// Child names other than the five handled cases are ignored, leaving those members
				// at their defaults.
				switch (ChildNode.Name)
				{
					case NodeCaption:
						newLanguageResource.Caption = ChildNode.InnerText;
						break;
					case NodeValue:
						newLanguageResource.Value = ChildNode.InnerText;
						break;
					case NodeDefault:
						newLanguageResource.DefaultValue = ChildNode.InnerText;
						break;
					case NodeDescription:
						newLanguageResource.Description = ChildNode.InnerText;
						break;
					case NodeStdPages:
						foreach (XmlElement ChildChildNode in ChildNode.ChildNodes)
						{
							if (ChildChildNode.Name == NodeStdPage)
							{
								// Each stdpage child is stored under the value of its name
								// attribute, with its text as the value.
								newLanguageResource.StandardPages[ChildChildNode.GetAttribute(NodeName)] = ChildChildNode.InnerText;
							}
						}
						break;
				}
			}
			languageResourceDictionary.Items.Add(newLanguageResource);
		}

		protected override string GetAction()
		{
			return ActionLoadLanguage;
		}

		#endregion

		#region LoadLanguage
		public NGLanguageResourceDictionary LoadLanguage(string langURL)
		{
			this.langURL = langURL;
			RestCall();
			return languageResourceDictionary;
		}
		#endregion
	}
	#endregion
}
