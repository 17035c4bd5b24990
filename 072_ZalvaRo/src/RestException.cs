/*
 * Exception types for REST failures and for file, format and server-response errors. The
 * NGRestException subclasses built from a server error element read their extra fields from its
 * direct child elements by name. A field whose child is absent stays null, and a repeated child
 * overwrites the earlier value. The other types take their data through constructors and build
 * Message from it on each read.
 */
using System;
using System.Xml;

namespace ZalvaRo {
	/// <summary>
	/// In diesem Modul werden alle möglichen spezifischen Exceptions definiert, die im Zusammenhang mit NGRest auftauchen können.
	/// </summary>
	public class NGRestModuleNotConfiguredException : NGRestException
	{
		public string ModuleName;
		private const string NodeMolduleName = "modulename";

		internal NGRestModuleNotConfiguredException(XmlElement xmlElement, string exceptionType) : base(xmlElement, exceptionType)
		{
			// Only direct children are examined, and matching on the element name is
			// case-sensitive.
			foreach (XmlElement childNode in xmlElement.ChildNodes) {
				if (childNode.Name == NodeMolduleName)
					ModuleName = childNode.InnerText;
			}
		}
	}

	public class NGRestDatabaseDuplicateKeyException : NGRestException
	{
		public string DatabaseErrorCode;
		public string DatabaseErrorMessage;
		public string SQL;
		private const string NodeDatabaseErrorCode = "databaseerrorcode";
		private const string NodeDatabaseErrorMessage = "databaseerrormessage";
		private const string NodeSQL = "sql";

		/// <summary>
		/// Example: children databaseerrorcode and sql set DatabaseErrorCode and SQL and leave
		/// DatabaseErrorMessage null.
		/// </summary>
		internal NGRestDatabaseDuplicateKeyException(XmlElement xmlElement, string exceptionType) : base(xmlElement, exceptionType)
		{
			foreach (XmlElement childNode in xmlElement.ChildNodes) {
				if (childNode.Name == NodeDatabaseErrorCode)
					DatabaseErrorCode = childNode.InnerText;
				if (childNode.Name == NodeDatabaseErrorMessage)
					DatabaseErrorMessage = childNode.InnerText;
				if (childNode.Name == NodeSQL)
					SQL = childNode.InnerText;
			}
		}
	}


	public class NGFileNotFoundException : Exception
	{
		public NGFileData FileData;

		public override string Message
		{
			get
			{
				// Built on each read from FileData.Filename, so FileData must be non-null whenever
				// Message is read.
				return String.Format("File {0} not found in cache or on Server", FileData.Filename);
			}
		}

		public NGFileNotFoundException(NGFileData fileData)
		{
			this.FileData = fileData;
		}
	}

	class NGFormatNotSupportedException : Exception
	{
		public string Filename;

		public override string Message
		{
			get
			{
				return String.Format("Format of file \"{0}\" is not supported", Filename);
			}
		}

		public NGFormatNotSupportedException(string filename)
		{
			Filename = filename;
		 }
	}

	public class NGIllegalFileFormatException : Exception
	{
		/// <summary>
		/// A fixed message that carries no data about the file.
		/// </summary>
		public override string Message
		{
			get
			{
				return "Illegal File Format";
			}
		}
	}

	public class NGIllegalResponseException : Exception
	{
		public NGIllegalResponseException(string response)
		{
			Response = response;
		}

		public string Response;

		public override string Message
		{
			get
			{
				// The raw response is placed on its own line after the fixed text.
				return String.Format("The server sent an illegal response:\n{0}", Response);
			}
		}
	}

	public class NGRestMissingPostException : NGRestException
	{

		/// <summary>
		/// Adds no fields; only its type tells it apart.
		/// </summary>
		internal NGRestMissingPostException(XmlElement xmlElement, string exceptionType) : base(xmlElement, exceptionType)
		{
		}
	}

	public class NGObjectLockedException : NGRestException
	{
		public string ObjectUID;
		public NGObject LockedObject;

		private const string NodeAction = "action";
		private const string NodeObjectUID = "objectuid";

		/// <summary>
		/// Keeps both the object and its UID; the UID-only overload leaves LockedObject null.
		/// </summary>
		public NGObjectLockedException(NGObject lockedObject)
		{
			LockedObject = lockedObject;
			ObjectUID = lockedObject.ObjectUID;
		}

		public NGObjectLockedException(string objectUID)
		{
			ObjectUID = objectUID;
		}

		public override string Message
		{
			get
			{
				return String.Format("Object {0} is locked.", ObjectUID);
			}
		}
	}

	public class NGRestAccessDeniedException : NGRestException
	{
		public NGObject.GrantAction Action;
		public string ObjectUID;
		public NGObject LockedObject;

		private const string NodeAction = "action";
		private const string NodeObjectUID = "objectuid";

		internal NGRestAccessDeniedException(XmlElement xmlElement, string exceptionType) : base(xmlElement, exceptionType)
		{
			foreach (XmlElement childNode in xmlElement.ChildNodes) {
				// The action text is converted with NGRestObjectBase.StringToGrantAction, and
				// Message converts it back with GrantActionToString.
				if (childNode.Name == NodeAction)
					Action = NGRestObjectBase.StringToGrantAction(childNode.InnerText);
				if (childNode.Name == NodeObjectUID)
					ObjectUID = childNode.InnerText;
			}
		}

		/// <summary>
		/// lockedObject must be non-null, because its ObjectUID is read here.
		/// </summary>
		public NGRestAccessDeniedException(NGObject.GrantAction action, NGObject lockedObject)
		{
			Action = action;
			LockedObject = lockedObject;
			ObjectUID = lockedObject.ObjectUID;
		}

		/// <summary>
		/// Leaves LockedObject null.
		/// </summary>
		public NGRestAccessDeniedException(NGObject.GrantAction action, string objectUID)
		{
			Action = action;
			ObjectUID = objectUID;
		}

		public override string Message
		{
			get
			{
				return String.Format("Access {0} was denied on object {1}.", NGRestObjectBase.GrantActionToString(Action), ObjectUID);
			}
		}
	}

	public class NGRestAlreadyLoggedInException : NGRestException
	{
		public string Login;
		private const string NodeLogin = "login";

		/// <summary>
		/// Login holds the text of the last login child, or null if there is none.
		/// </summary>
		internal NGRestAlreadyLoggedInException(XmlElement xmlElement, string exceptionType) : base(xmlElement, exceptionType)
		{
			foreach (XmlElement childNode in xmlElement.ChildNodes) {
				if (childNode.Name == NodeLogin)
					Login = childNode.InnerText;
			}
		}
	}

	public class NGRestServerVersionException : Exception
	{
		/// <summary>
		/// Carries only a message; the internal constructor means it can be created only inside
		/// this assembly.
		/// </summary>
		internal NGRestServerVersionException(string message) : base(message)
		{
		}
	}
}
