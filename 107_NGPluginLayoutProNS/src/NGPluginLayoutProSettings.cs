/*
 * Settings for the LayoutPro domain, mapped under the name NGPluginLayoutProSettings, holding a
 * template id and a free-form string dictionary of style options. Clone returns a new instance
 * filled through CloneTo.
 */
using System.Collections.Generic;
using ZalvaRo;

namespace NGPluginLayoutProNS
{
	[NGObjectMapped("NGPluginLayoutProSettings")]
	public class NGPluginLayoutProSettings : ZalvaRo.NGSetting
	{
		public const string DomainLayoutPro = "LayoutPro";

		public NGPluginLayoutProSettings()
		{
			// Every instance gets the domain name as its Id, so all instances share one Id.
			Id = DomainLayoutPro;
			Config = new Dictionary<string, string>();
			Caption = "";
			Template = "";
		}

		[NGObjectMappedProperty("template", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutPro)]
		public string Template
		{
			get;
			set;
		}

		[NGObjectMappedProperty("config", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutPro, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary)]
		public Dictionary<string, string> Config
		{
			get;
			set;
		}

		public override NGObjectMapped Clone()
		{
			NGPluginLayoutProSettings clone = new NGPluginLayoutProSettings();
			CloneTo(clone);
			return clone;
		}
	}
}
