/*
 * Defines the exception subclasses that NGRestException.Create picks by type name. Each
 * constructor lets the base parse message, code, line and file, then rescans the same XML children
 * for the extra elements of its type, such as object and revision UIDs, database error details or
 * duplicate-value collisions. Two subclasses replace Message with a fixed text. The last class
 * here stands outside this hierarchy.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace ZalvaRo
{
	#region NGRestInTrashException
	public class NGRestInTrashException : NGRestException
	{
		private const string NodeObjectUID = "objectuid";

		internal NGRestInTrashException(XmlElement xmlElement, string exceptionType) : base(xmlElement, exceptionType)
		{
			// Fields absent from the XML stay null rather than empty.
			foreach (XmlElement ChildNode in xmlElement.ChildNodes)
			{
				if (ChildNode.Name == NodeObjectUID)
				{
					ObjectUID = ChildNode.InnerText;
				}
			}
		}

		public string ObjectUID;
	}
	#endregion

	#region NGRestNotFoundException
	public class NGRestNotFoundException : NGRestException
	{
		private const string NodeObjectUID = "objectuid";
		private const string NodeRevisionUID = "revisionuid";

		internal NGRestNotFoundException(XmlElement xmlElement, string exceptionType) : base(xmlElement, exceptionType)
		{
			foreach (XmlElement ChildNode in xmlElement.ChildNodes)
			{
				if (ChildNode.Name == NodeObjectUID)
				{
					ObjectUID = ChildNode.InnerText;
				}
				if (ChildNode.Name == NodeRevisionUID)
				{
					RevisionUID = ChildNode.InnerText;
				}
			}
		}

		public string ObjectUID;
		public string RevisionUID;
	}
	#endregion

	#region NGRestNotLoggedInException
	public class NGRestNotLoggedInException : NGRestException
	{
		/// <summary>
		/// This fixed text replaces the base format, so the server's message and code do not appear
		/// in Message, though they stay readable in the fields.
		/// </summary>
		public override string Message
		{
			get
			{
				return "You are not logged in.";
			}
		}

		internal NGRestNotLoggedInException(XmlElement xmlElement, string exceptionType) : base(xmlElement, exceptionType)
		{
		}
	}
	#endregion

	#region NGRestDatabaseException
	public class NGRestDatabaseException : NGRestException
	{
		private const string NodeDatabaseErrorCode = "databaseerrorcode";
		private const string NodeDatabaseErrorMessage = "databaseerrormessage";
		private const string NodeSQL = "sql";

		internal NGRestDatabaseException(XmlElement xmlElement, string exceptionType) : base(xmlElement, exceptionType)
		{
			foreach (XmlElement ChildNode in xmlElement.ChildNodes)
			{
				// All three database details are kept as raw strings; the error code is not parsed
				// as a number.
				if (ChildNode.Name == NodeDatabaseErrorCode)
				{
					DatabaseErrorCode = ChildNode.InnerText;
				}
				if (ChildNode.Name == NodeDatabaseErrorMessage)
				{
					DatabaseErrorMessage = ChildNode.InnerText;
				}
				if (ChildNode.Name == NodeSQL)
				{
					SQL = ChildNode.InnerText;
				}
			}
		}

		public string DatabaseErrorCode;
		public string DatabaseErrorMessage;
		public string SQL;
	}
	#endregion

	#region NGRestDuplicateValueException
	public class NGRestDuplicateValueException : NGRestException
	{
		private const string NodeCollision = "collision";
		private const string NodeName = "name";
		private const string NodeDomain = "domain";
		private const string NodeValue = "value";
		private const string NodeAlternative = "alternative";
		private const string NodeObjectUID = "objectuid";

		/// <summary>
		/// Holds one entry per collision element, in document order, and stays empty when the
		/// response lists none.
		/// </summary>
		public List<Collision> Collisions = new List<Collision>();

		internal NGRestDuplicateValueException(XmlElement xmlElement, string exceptionType) : base(xmlElement, exceptionType)
		{
			foreach (XmlElement ChildNode in xmlElement.ChildNodes)
			{
				if (ChildNode.Name == NodeCollision)
				{
					Collisions.Add(LoadCollisionNode(ChildNode));
				}
			}

		}

		/// <summary>
		/// XmlElement.GetAttribute returns an empty string for a missing attribute, so a Collision
		/// never holds null from this path.
		/// </summary>
		private Collision LoadCollisionNode(XmlElement exceptionDetailElement)
		{
			// The argument order is name, domain, value, alternative, uid, matching the
			// constructor below; swapping two of them would silently mix up the properties.
			return new Collision(
				exceptionDetailElement.GetAttribute(NodeName),
				exceptionDetailElement.GetAttribute(NodeDomain),
				exceptionDetailElement.GetAttribute(NodeValue),
				exceptionDetailElement.GetAttribute(NodeAlternative),
				exceptionDetailElement.GetAttribute(NodeObjectUID)
				);
		}


		/// <summary>
		/// An immutable record of one conflicting property: its name, domain, the rejected value,
		/// an alternative value and the UID of the object involved.
		/// </summary>
		public class Collision
		{
			private string propertyName;
			public string PropertyName
			{
				get { return propertyName; }
			}

			private string propertyValue;
			public string PropertyValue
			{
				get { return propertyValue; }
			}
			
			private string propertyValueAlternative;
			public string PropertyValueAlternative
			{
				get { return propertyValueAlternative; }
			}

			private string propertyDomain;
			public string PropertyDomain
			{
				get { return propertyDomain; }
			}

			private string objectUID;
			public string ObjectUID
			{
				get { return objectUID; }
			}
			
			internal Collision(string propertyName, string propertyDomain, string propertyValue, string propertyValueAlternative, string objectUID)
			{
				this.propertyName = propertyName;
				this.propertyDomain = propertyDomain;
				this.propertyValue = propertyValue;
				this.propertyValueAlternative = propertyValueAlternative;
				this.objectUID = objectUID;
			}
		}
	}
	#endregion

	#region NGRestIllegalCredentialsException
	public class NGRestIllegalCredentialsException : NGRestException
	{
		/// <summary>
		/// Like the not-logged-in case, this ignores the parsed server message in favour of a fixed
		/// text.
		/// </summary>
		public override string Message
		{
			get
			{
				return "Login failed because of illegal credentials";
			}
		}

		internal NGRestIllegalCredentialsException(XmlElement xmlElement, string exceptionType) : base(xmlElement, exceptionType)
		{
		}
	}
	#endregion

	#region NGRestRecursionException
	public class NGRestRecursionException : NGRestException
	{
		private const string NodeObjectUID = "objectuid";
		private const string NodeParentUID = "parentuid";

		internal NGRestRecursionException(XmlElement xmlElement, string exceptionType) : base(xmlElement, exceptionType)
		{
			foreach (XmlElement ChildNode in xmlElement.ChildNodes)
			{
				if (ChildNode.Name == NodeObjectUID)
				{
					ObjectUID = ChildNode.InnerText;
				}
				if (ChildNode.Name == NodeParentUID)
				{
					ParentUID = ChildNode.InnerText;
				}
			}
		}

		public string ObjectUID;
		public string ParentUID;

	}
	#endregion

	#region NGLicenseInvalidException
	/// <summary>
	/// Derives straight from Exception, so catch blocks for NGRestException do not catch it, and
	/// Create has no case that builds it.
	/// </summary>
	public class NGRestLicenseInvalidException : Exception
	{
		internal NGRestLicenseInvalidException(string message)
			: base(message)
		{
		}
	}
	#endregion

}
