/*
 * Turns the exception element of an XML error response into a typed exception. Create looks for
 * the first child named exception and reads its type attribute. Twelve known type names each get a
 * dedicated subclass, and any other name gets this base class. The XML-reading constructor fills
 * the shared fields (message, code, line, file). Message then builds its text from those fields,
 * adding line and file only when the response carried them.
 */
using System;
using System.Xml;
using System.Runtime.Serialization;

namespace ZalvaRo
{
	[Serializable()]
	public class NGRestException : System.Exception
	{
		public int Code = 0;
		public int Line = 0;
		public string RESTMessage = "";
		public string File = "";
		public string ExceptionType = "";
		/// <summary>
		/// Set when either a line or a file element was seen, and used by Message to pick the
		/// longer format.
		/// </summary>
		private bool debugInfoFound = false;

		private const string NodeException = "exception";
		private const string NodeMessage = "message";
		private const string NodeLine = "line";
		private const string NodeFile = "file";
		private const string NodeCode = "code";
		private const string NodeType = "type";

		private const string ValueNGIllegalCredentialsException = "NGIllegalCredentialsException";
		private const string ValueNGDuplicateValueException = "NGDuplicateValueException";
		private const string ValueNGNotLoggedInException = "NGNotLoggedInException";
		private const string ValueNGAccessDeniedException = "NGAccessDeniedException";
		private const string ValueNGDatabaseException  = "NGDatabaseException";
		private const string ValueNGNotFoundException = "NGNotFoundException";
		private const string ValueNGInTrashException = "NGInTrashException";
		private const string ValueNGRecursionException = "NGRecursionException";
		private const string ValueNGAlreadyLoggedInException = "NGAlreadyLoggedInException";
		private const string ValueNGMissingPostException = "NGMissingPostException";
		private const string ValueNGDatabaseDuplicateKeyException = "NGDatabaseDuplicateKeyException";
		private const string ValueNGModuleNotConfiguredException = "NGModuleNotConfiguredException";

		internal NGRestException() : base() { }

		internal NGRestException(string message) : base(message) { }
		
		internal NGRestException(string message, Exception inner) : base(message, inner) { }

		/// <summary>
		/// Serialization constructor. It restores none of the public fields, so they keep their
		/// defaults.
		/// </summary>
		protected NGRestException(SerializationInfo info, StreamingContext context)
		{ 
		}

		/// <summary>
		/// Subclasses call this constructor first and then walk the same children again for their
		/// own extra elements. Elements not handled here are ignored.
		/// </summary>
		internal NGRestException(XmlElement xmlElement, string exceptionType)
		{
			this.ExceptionType = exceptionType;
			debugInfoFound = false;
			foreach (XmlElement element in xmlElement.ChildNodes)
			{
				if (element.Name == NodeMessage)
				{
					RESTMessage = element.InnerText;
				}
				if (element.Name == NodeCode)
				{
					// int.Parse throws FormatException when the code or line text is not an
					// integer, so malformed debug data stops construction.
					Code = int.Parse(element.InnerText);
				}
				if (element.Name == NodeLine)
				{
					Line = int.Parse(element.InnerText);
					debugInfoFound = true;
				}
				if (element.Name == NodeFile)
				{
					File = element.InnerText;
					debugInfoFound = true;
				}
			}
		}

		public static NGRestException Create(XmlElement responseElement)
		{
			// Only the first exception child counts, because every switch branch returns at once.
			foreach (XmlElement child in responseElement.ChildNodes)
			{
				if (child.Name == NodeException)
				{
					string type = child.GetAttribute(NodeType);
					switch(type)
					{
						case ValueNGIllegalCredentialsException:		return new NGRestIllegalCredentialsException(child, type);
						case ValueNGDuplicateValueException:			return new NGRestDuplicateValueException(child, type);
						case ValueNGNotLoggedInException:				return new NGRestNotLoggedInException(child, type);
						case ValueNGAccessDeniedException:				return new NGRestAccessDeniedException(child, type);
						case ValueNGDatabaseException:					return new NGRestDatabaseException(child, type);
						case ValueNGNotFoundException:					return new NGRestNotFoundException(child, type);
						case ValueNGInTrashException:					return new NGRestInTrashException(child, type);
						case ValueNGRecursionException:					return new NGRestRecursionException(child, type);
						case ValueNGAlreadyLoggedInException:			return new NGRestAlreadyLoggedInException(child, type);
						case ValueNGMissingPostException:				return new NGRestMissingPostException(child, type); 
						case ValueNGDatabaseDuplicateKeyException:		return new NGRestDatabaseDuplicateKeyException(child, type);
						case ValueNGModuleNotConfiguredException:		return new NGRestModuleNotConfiguredException(child, type);
						// Unknown type names still produce an exception that carries the parsed
						// message, code and type, so callers can catch the base class.
						default:										return new NGRestException(child, type);
					}
				}
			}
			// Reached when the response element has no exception child; Code and Line stay 0 and
			// the fields stay empty.
			return new NGRestException("The REST Webservice raised an exception. No further information is available.");
		}

		public override string Message
		{
			get
			{
				if (debugInfoFound)
				{
					return String.Format("The REST Webservice raised the exception #{1} of type {2}: \"{0}\" on line {3} in file \"{4}\"", RESTMessage, Code, ExceptionType, Line, File);
				}
				else
				{
					return String.Format("The REST Webservice raised the exception #{1} of type {2}: \"{0}\"", RESTMessage, Code, ExceptionType);
				}
			}
		}
	}
}
