/*
 * Holds a password string as a mapped property in the "security" domain, under the same fixed
 * ParentUID as NGAccount and NGRealm. Its mapping attribute reuses NGAccount.ObjectClassAccount,
 * and Password has no conversion or change notification.
 */
namespace ZalvaRo
{
	[NGObjectMappedAttribute(NGAccount.ObjectClassAccount)]
	public class NGAccountCredetialsPassword : NGObjectMapped
	{
		#region Public constructor ..................................................

		public NGAccountCredetialsPassword() :
			base()
		{
			ParentUID = "w0000000000000000000000000000003";
		}

		#endregion

		#region Public constants .................................................

		public const string DomainSecurity = "security";

		#endregion

		#region Public properties ..................................................

		[NGObjectMappedProperty("password", NGProperty.PropertyTypes.TypeString, Domain = DomainSecurity)]
		public string Password { get; set; }

		#endregion
	}
}
