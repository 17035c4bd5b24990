/*
 * Defines a realm as a mapped security principal of class "NGRealm". It adds only a fixed
 * ParentUID, shared with NGAccount, and a Clone that builds a new realm and fills it through the
 * base CloneTo.
 */
namespace ZalvaRo
{
	[NGObjectMappedAttribute(ObjectClassRealm)]
	public class NGRealm : NGSecurityPrincipal
	{
		#region Public constants .................................................

		public const string ObjectClassRealm = "NGRealm";

		#endregion

		#region Public constructor .................................................

		public NGRealm() :
			base()
		{
			ParentUID = "w0000000000000000000000000000003";
		}
		#endregion

		#region Public methods ...........................................................

		public override NGObjectMapped Clone()
		{
			NGRealm clone = new NGRealm();
			CloneTo(clone);
			return clone;
		}
		#endregion

	}
}
