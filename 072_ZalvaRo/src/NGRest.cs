/*
 * Base for REST calls that post an XML request document and parse an XML response. A subclass
 * supplies the action name, fills RequestDocument in SaveRequest and reads ResponseDocument in
 * LoadResponse; its public method sets fields and then calls RestCall. RestCall builds a fresh
 * HttpPostRequest from Session, sends it, and parses the reply. Because the documents and the
 * request live in fields, one instance runs its calls one after another. File fields set by a
 * subclass (RequestStream and its name, field and MIME type) turn the post into a multipart
 * upload.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace ZalvaRo
{
	public abstract class NGRest
	{
		protected const string ParameterAction = "action";
		protected const string ParameterQuery = "query";
		protected const string ParameterSessionUID = "sid";

		protected const string NodeRequest = "request";
		protected const string NodeResponse = "response";
		protected const string NodeState = "state";

		protected const string ValueOK = "ok";
		protected const string ValueException = "exception";

		protected XmlDocument RequestDocument;
		protected XmlDocument ResponseDocument;

		public NGSession Session;

		protected HttpPostRequest Request;

		protected Stream RequestStream;
		protected string RequestRemoteFileName;
		protected string RequestFileFieldName;
		protected string RequestFileMimeType;
		/// <summary>
		/// Copied into HttpPostRequest.fileMaxSegmentSize, so an upload call sends at most this
		/// many bytes of RequestStream.
		/// </summary>
		protected int RequestFileMaxSegmentSize = 2000000;
		protected bool RequestCanceled;

		/// <summary>
		/// Progress is reported as the stream's position and total length. The handler can set
		/// cancel, which writes through to RequestCanceled.
		/// </summary>
		public delegate void UploadProgressDelegate(int bytesWritten, int bytesToWrite, ref bool cancel);

		public event UploadProgressDelegate UploadProgress;

		public NGRest()
		{
		}

		protected abstract string GetAction();
		protected abstract bool SaveRequest();
		protected abstract void LoadResponse();

		private string SaveXML(XmlDocument document)
		{
			using (StringWriter stringWriter = new StringWriter())
			using (XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter))
			{
				document.WriteTo(xmlTextWriter);
				return stringWriter.ToString();
			}
		}

		/// <summary>
		/// Returns true whenever it returns; failures come out as exceptions from the request or
		/// from LoadResponseDocument.
		/// </summary>
		protected bool RestCall()
		{
			this.CreateRequestDocument();
			string responseString = Request.ExecutePost();
			this.LoadResponseDocument(responseString);
			return true;
		}

		private void CreateRequestDocument()
		{
			this.Request = new HttpPostRequest();
			this.Request.Url = Session.RestURL;
			// action and sid are always the first post parameters; the XML query follows them only
			// when SaveRequest returns true.
			this.Request.PostParameters.Add(new HttpRequestParameter(ParameterAction, this.GetAction()));
			this.Request.PostParameters.Add(new HttpRequestParameter(ParameterSessionUID, Session.SessionUID));

			// Debug settings go into the query string, not the form body, and include the
			// unmodified RestURL.
			if (Session.DebugActive)
			{
				this.Request.GetParameters.Add(new HttpRequestParameter("start_debug", "1"));
				this.Request.GetParameters.Add(new HttpRequestParameter("debug_host", Session.DebugHost));
				this.Request.GetParameters.Add(new HttpRequestParameter("debug_port", Session.DebugPort));
				this.Request.GetParameters.Add(new HttpRequestParameter("original_url", Session.RestURL));
			}

			this.RequestDocument = new XmlDocument();
			// SaveRequest runs only after the empty request root exists, so subclasses append
			// their elements under DocumentElement.
			this.RequestDocument.AppendChild(RequestDocument.CreateElement(NodeRequest));

			if (SaveRequest())
			{
				this.Request.PostParameters.Add(new HttpRequestParameter(ParameterQuery, this.SaveXML(RequestDocument)));
			}

			this.Request.fileNameRemote = this.RequestRemoteFileName;
			this.Request.fileStream = this.RequestStream;
			this.Request.fileMaxSegmentSize = RequestFileMaxSegmentSize;
			this.Request.fileFieldName = RequestFileFieldName;
			this.Request.fileMimeType = RequestFileMimeType;
			// The handler is attached to the request created in this call, so it fires only for
			// chunks written by the current call.
			Request.BytesWritten += new HttpPostRequest.BytesWrittenDelegate(OnBytesWritten);
		}

		private void OnBytesWritten(int bytesWritten)
		{
			if (UploadProgress != null)
			{
				// Position is read from the caller's stream after each chunk. For an upload that
				// started at an offset, the count therefore includes bytes sent earlier.
				UploadProgress((int)RequestStream.Position, (int)RequestStream.Length, ref RequestCanceled);
			}
		}

		private void LoadResponseDocument(string response)
		{
			this.ResponseDocument = new XmlDocument();
			try
			{
				this.ResponseDocument.LoadXml(response);
			}
			catch (Exception)
			{
				throw new NGIllegalResponseException(response);
			}

			// The root's state attribute decides the outcome. ok runs LoadResponse, exception
			// throws an NGRestException built from the root, and any other value returns without
			// reading the response.
			if (this.ResponseDocument.DocumentElement.GetAttribute(NodeState) == ValueOK) this.LoadResponse();
			if (this.ResponseDocument.DocumentElement.GetAttribute(NodeState) == ValueException) throw NGRestException.Create(ResponseDocument.DocumentElement);
		}

		public static XmlElement AddElement(XmlNode parentElement, string name)
		{
			XmlElement newElement = parentElement.OwnerDocument.CreateElement(name);
			parentElement.AppendChild(newElement);

			return newElement;
		}

		public static XmlElement AddElement(XmlElement parentElement, string name, string value)
		{
			XmlElement newElement = NGRest.AddElement(parentElement, name);

			// An empty value gives an element with no text node at all, not one with an empty text
			// node.
			if (value != "")
				AddValue(newElement, value);

			return newElement;
		}

		/// <summary>
		/// The bool, int, double and DateTime overloads convert through NG helpers and then go
		/// through the string overload.
		/// </summary>
		public static XmlElement AddElement(XmlElement parentElement, string name, bool value)
		{
			return NGRest.AddElement(parentElement, name, NG.BoolToString(value));
		}

		public static XmlElement AddElement(XmlElement parentElement, string name, int value)
		{
			return NGRest.AddElement(parentElement, name, NG.IntToString(value));
		}

		public static XmlElement AddElement(XmlElement parentElement, string name, double value)
		{
			return NGRest.AddElement(parentElement, name, NG.FloatToString(value));
		}

		public static XmlElement AddElement(XmlElement parentElement, string name, DateTime value)
		{
			return NGRest.AddElement(parentElement, name, NG.DateTimeToString(value, true));
		}

		public static XmlElement AddValue(XmlElement parentElement, string value)
		{
			parentElement.AppendChild(parentElement.OwnerDocument.CreateTextNode(value));
			return parentElement;
		}

		public static XmlAttribute AddAttribute(XmlElement parentElement, string name, string value)
		{
			XmlAttribute newAttribute = parentElement.OwnerDocument.CreateAttribute(name);
			newAttribute.Value = value;
			parentElement.Attributes.Append(newAttribute);

			return newAttribute;
		}

		public static XmlAttribute AddAttribute(XmlElement parentElement, string name, bool value)
		{
			return AddAttribute(parentElement, name, NG.BoolToString(value));
		}

		public static XmlAttribute AddAttribute(XmlElement parentElement, string name, int value)
		{
			return AddAttribute(parentElement, name, NG.IntToString(value));
		}

		public static XmlAttribute AddAttribute(XmlElement parentElement, string name, double value)
		{
			return AddAttribute(parentElement, name, NG.FloatToString(value));
		}

		public static XmlAttribute AddAttribute(XmlElement parentElement, string name, DateTime value)
		{
			return AddAttribute(parentElement, name, NG.DateTimeToString(value, true));
		}
	}
}
