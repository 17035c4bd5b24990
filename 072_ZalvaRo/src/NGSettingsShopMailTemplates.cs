/*
 * A shop setting with a fixed id that exposes its mail templates to the object mapping as a
 * localized list of text in the shop domain. Every get and set converts between that list of
 * strings and the held NGShopMailTemplates collection.
 */
using System.Collections.Generic;

namespace ZalvaRo
{
	[NGObjectMappedAttribute("NGSettingsShopMails")]
	public class NGSettingsShopMailTemplates : NGSetting
	{
		public NGSettingsShopMailTemplates()
		{
			MailTemplates = new NGShopMailTemplates();
			Id = "shopmailtemp";
		}

		[NGObjectMappedPropertyAttribute("mailtemplates", NGProperty.PropertyTypes.TypeText, Domain = DomainShop, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List, Localized = true)]
		public List<string> MailsTemplatesVerbose
		{
			get { return MailTemplates.ToStringList(); }
			set { MailTemplates.ParseStringList(value); }
		}

		public NGShopMailTemplates MailTemplates { get; private set; }

		public override NGObjectMapped Clone()
		{
			// A fresh instance already holds its own template collection before the base CloneTo
			// copies state into it.
			NGSettingsShopMailTemplates clone = new NGSettingsShopMailTemplates();
			CloneTo(clone);
			return clone;
		}

		public const string DomainShop = "shop";
	}
}
