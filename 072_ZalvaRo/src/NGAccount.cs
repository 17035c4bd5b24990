/*
 * Represents an account as a mapped security principal whose login state and realm memberships are
 * exposed as mapped properties under the "account" domain. Code works with the typed LoginState,
 * while LoginStateVerbose is its mapped string form and converts in both directions through NG
 * helpers. A new account starts Active, with an empty membership dictionary and a fixed ParentUID
 * that NGRealm and NGAccountCredetialsPassword also use.
 */
using System;
using System.Collections.Generic;

namespace ZalvaRo
{
	[NGObjectMappedAttribute(ObjectClassAccount)]
	public class NGAccount : NGSecurityPrincipal
	{
		#region Public constructor ..................................................

		public NGAccount() :
			base()
		{
			RealmMemberships = new Dictionary<string, DateTime>();
			// The field starts at Inactive, the enum's zero value, so this assignment changes it
			// and goes through the setter's PropertyChanged path.
			LoginState = LoginStates.Active;
			ParentUID = "w0000000000000000000000000000003";
		}

		#endregion

		#region Private members ..................................................

		LoginStates loginState;

		#endregion

		#region Public constants .................................................

		public const string DomainAccount = "account";
		public const string ObjectClassAccount = "NGAccount";

		#endregion

		#region Public types .....................................................

		public enum LoginStates { Inactive, Pending, Active }

		#endregion

		#region Public properties ..................................................

		public LoginStates LoginState
		{
			get { return loginState; }
			set
			{
				if (loginState != value)
				{
					loginState = value;
					OnPropertyChanged("LoginState");
				}
			}
		}

		[NGObjectMappedProperty("loginstate", NGProperty.PropertyTypes.TypeString, Domain = DomainAccount)]
		public string LoginStateVerbose
		{
			get { return NG.EnumToString(LoginState); }
			set { LoginState = NG.StringToEnum<LoginStates>(value, LoginStates.Active); }
		}

		[NGObjectMappedProperty("realmmemberships", NGProperty.PropertyTypes.TypeDateTime, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary, Domain = DomainAccount)]
		public Dictionary<string, DateTime> RealmMemberships { get; set; }

		public override NGObjectMapped Clone()
		{
			NGAccount clone = new NGAccount();
			CloneTo(clone);
			return clone;
		}
		#endregion


	}
}
