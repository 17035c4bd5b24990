/*
 * Keeps a list of strings as the notification setting, mapped as a list property in the
 * "notifications" domain. The constructor starts the list empty and sets Id to that same domain
 * string. Clone builds a fresh instance and fills it through the base CloneTo.
 */
using System.Collections.Generic;

namespace ZalvaRo
{
	[NGObjectMappedAttribute("NGSettingsNotifications")]
	public class NGSettingsNotifications : NGSetting
	{
		#region Public constants .................................................

		public const string DomainNotifications = "notifications";

		#endregion

		#region Public constructor ........................................

		public NGSettingsNotifications() :
			base()
		{
			Items = new List<string>();
			Id = DomainNotifications;
		}

		#endregion

		#region Mapped Properties ..................................................

		[NGObjectMappedProperty("items", NGProperty.PropertyTypes.TypeString, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List, Domain = DomainNotifications)]
		public List<string> Items { get; set; }

		#endregion

		#region Public methods ...........................................................

		public override NGObjectMapped Clone()
		{
			NGSettingsNotifications clone = new NGSettingsNotifications();
			CloneTo(clone);
			return clone;
		}
		#endregion


	}
}
