/*
 * Sends one HTTP request through HttpWebRequest and returns the response either as a UTF-8 string
 * or as a file on disk. Callers set the public fields (Url, both parameter lists, Method and, for
 * uploads, fileStream with its remote name, field name and MIME type), then call an ExecutePost
 * overload. CreateRequest writes the whole request body before GetResponse is called. The body is
 * either a URL-encoded form or, when fileStream is set, a multipart body carrying one segment of
 * the file. BytesWritten and BytesRead report progress, and a BytesRead handler can stop a
 * download.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

namespace ZalvaRo
{
	public class HttpRequestParameter
	{
		public string Name;
		public string Value;

		public HttpRequestParameter(string name, string value)
		{
			Name= name;
			Value = value;
		}
	}

	public class HttpPostRequest
	{
		public const string MimeTypeApplicationOctetStream = "application/octet-stream";

		public enum RequestMethod
		{
			MethodGet = 1,
			MethodPost = 2
		};

		/// <summary>
		/// Receives the running total of downloaded bytes; setting cancel to true ends
		/// SaveResponse's loop and discards the partial file.
		/// </summary>
		public delegate void BytesReadDelegate(int bytesRead, ref bool cancel);
		public event BytesReadDelegate BytesRead;

		public delegate void BytesWrittenDelegate(int bytesWritten);
		public event BytesWrittenDelegate BytesWritten;

		public List<HttpRequestParameter> PostParameters = new List<HttpRequestParameter>();
		public List<HttpRequestParameter> GetParameters = new List<HttpRequestParameter>();
		public string Url = string.Empty;
		/// <summary>
		/// Upper bound on file bytes sent per request. The stream's position advances as it is
		/// read, so calling again with the same stream sends the next segment.
		/// </summary>
		public int fileMaxSegmentSize = 256000;
		public Stream fileStream;
		public RequestMethod Method = RequestMethod.MethodPost;

		const int bufferSize = 8192;

		public string fileNameRemote;
		public string fileFieldName;
		public string fileMimeType;

		string boundary = null;

		public HttpRequestParameter AddPostRequestParameter(string name, string value)
		{
			HttpRequestParameter param = new HttpRequestParameter(name, value);
			PostParameters.Add(param);
			return param;
		}

		public string ExecutePost()
		{
			HttpWebRequest request = CreateRequest();
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			{
				return ReadResponse(response);
			}
		}

		public void ExecutePost(string filename)
		{
			HttpWebRequest request = CreateRequest();
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			{
				SaveResponse(response, filename);
			}
		}

		private void SaveResponse(HttpWebResponse response, string filename)
		{
			bool cancelTransfer = false;
			using (Stream responseStream = response.GetResponseStream())
			using (Stream localStream = new FileStream(filename + ".part", FileMode.Create, FileAccess.Write))
			{
				byte[] buffer = new byte[bufferSize];
				int bytesRead;
				int totalBytes = 0;

				while ((bytesRead = responseStream.Read(buffer, 0, buffer.Length)) != 0)
				{
					totalBytes += bytesRead;
					if (BytesRead != null) BytesRead(totalBytes, ref cancelTransfer);
					// A handler that cancels has already seen this chunk counted in totalBytes,
					// but the chunk is never written.
					if (cancelTransfer) break;
					localStream.Write(buffer, 0, bytesRead);
				}
			}

			// The response is written to filename + ".part" first. On cancel that file is deleted;
			// otherwise it replaces filename, overwriting any existing file.
			if (cancelTransfer)
			{
				if (File.Exists(filename + ".part"))
					File.Delete(filename + ".part");
			}
			else
			{
				if (File.Exists(filename + ".part"))
					File.Move(filename + ".part", filename, true);
			}
		}

		private string ReadResponse(HttpWebResponse response)
		{
			string retVal = string.Empty;

			using (Stream responseStream = response.GetResponseStream()) 
			using (StreamReader readStream = new StreamReader(responseStream, Encoding.UTF8))
			{
				retVal = readStream.ReadToEnd();
			}

			return retVal;
		}


		/// <summary>
		/// The boundary is the current tick count in lowercase hex followed by 64 characters drawn
		/// at random from ASCII letters and digits.
		/// </summary>
		private static string CreateBoundary()
		{
			const string _chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

			var rnd = new Random();

			StringBuilder builder = new StringBuilder();
			builder.Append(DateTime.Now.Ticks.ToString("x", CultureInfo.InvariantCulture));

			for (int i = 0; i < 64; i++)
				builder.Append(_chars.Substring(rnd.Next(_chars.Length), 1));

			return builder.ToString();
		}

		private HttpWebRequest CreateRequest()
		{
			string getRequestString = RequestString(GetParameters);
			// Url itself is left unchanged, so repeated calls on one instance send the query once.
			string url = Url;
			// Only GetParameters go into the query string; with none, the URL is used exactly as
			// given.
			if (getRequestString != string.Empty)
				url = Url + "?" + getRequestString;

			HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(url);
			request.UserAgent = "RALTAVIK Pro Web";
			
			request.Accept = "*/*";

			// A GET sends no body, so PostParameters and fileStream play no part on this path.
			if (Method == RequestMethod.MethodGet)
			{
				request.Method = "GET";
			}
			else if (Method == RequestMethod.MethodPost)
			{
				request.Method = "POST";
				if (fileStream == null)
				{
					request.ContentType = "application/x-www-form-urlencoded";
					string post = this.RequestString(PostParameters);
					byte[] postBytes = System.Text.Encoding.ASCII.GetBytes(post);
					request.ContentLength = postBytes.Length;
					using (Stream postStream = request.GetRequestStream())
					{
						postStream.Write(postBytes, 0, postBytes.Length);
					}
				}
				else
				{
					// file upload
					boundary = CreateBoundary();

					request.ContentType = "multipart/form-data; boundary=" + this.boundary;

					// build parameter headers
					string postHeader = this.RequestStringMultiPartHeader();
					byte[] postHeaderBytes = System.Text.Encoding.UTF8.GetBytes(postHeader);

					// build fileBytes footer
					string postFooter = this.RequestStringMultiPartFooter();
					byte[] postFooterBytes = System.Text.Encoding.ASCII.GetBytes(postFooter);

					// caculate content length
					int fileDataLength = Math.Min(this.fileMaxSegmentSize, (int)this.fileStream.Length - (int)this.fileStream.Position);
					int totalBytesWritten = 0;
					// Content-Length is fixed here, so the loop below must write exactly
					// fileDataLength file bytes. Example: a 600000-byte stream at position 0 with
					// the default 256000 limit gives 256000 here, and the next call starts at
					// position 256000.
					request.ContentLength = postHeaderBytes.Length + postFooterBytes.Length + fileDataLength;

					// get fileBytes stream
					using (Stream requestStream = request.GetRequestStream())
					{
						// write header
						requestStream.Write(postHeaderBytes, 0, postHeaderBytes.Length);

						// write file data
						byte[] buffer = new byte[bufferSize];
						int bytesRead;

						// Each read asks for no more than the bytes still owed to this segment, so
						// the stream stops right after the segment. A read of 0 at end of stream
						// also ends the loop.
						while ((bytesRead = this.fileStream.Read(buffer, 0, Math.Min(fileDataLength - totalBytesWritten, buffer.Length))) != 0)
						{
							requestStream.Write(buffer, 0, bytesRead);
							totalBytesWritten += bytesRead;

							if (BytesWritten != null)
								BytesWritten(totalBytesWritten);
							
							if (totalBytesWritten >= fileDataLength)
								break;
						}

						// write footer
						requestStream.Write(postFooterBytes, 0, postFooterBytes.Length);
					}
				}
			}
			return request;
		}

		/// <summary>
		/// Joins the parameters as name=value pairs separated by '&amp;'. Only values are
		/// URL-encoded; names are appended as they are. An empty list gives an empty string.
		/// </summary>
		private string RequestString(List<HttpRequestParameter> parameters)
		{
			StringBuilder sb = new StringBuilder();
			foreach (HttpRequestParameter param in parameters)
			{
				if (sb.Length != 0)
				{ 
					sb.Append("&");
				}
				sb.Append(param.Name);
				sb.Append("=");
				sb.Append(UrlEncode(param.Value));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Each post parameter becomes its own form-data part ahead of the file part. Values are
		/// written raw, which is why this header is encoded as UTF-8 rather than ASCII.
		/// </summary>
		private string RequestStringMultiPartHeader()
		{
			StringBuilder sb = new StringBuilder();
			foreach (HttpRequestParameter param in PostParameters)
			{
				sb.AppendFormat("--{0}\r\n", boundary);
				sb.AppendFormat("Content-Disposition: form-data; name=\"{0}\";\r\n\r\n{1}\r\n", param.Name, param.Value);
			}

			sb.AppendFormat("--{0}\r\n", boundary);
			sb.AppendFormat("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\";\r\n", fileFieldName, fileNameRemote);
			sb.AppendFormat("Content-Type: {0}\r\n\r\n", fileMimeType);
			return sb.ToString();
		}

		private string RequestStringMultiPartFooter()
		{
			return "\r\n--" + boundary + "--\r\n";
		}

		/// <summary>
		/// Keeps ASCII letters and digits, maps a space to '+', and writes every other UTF-8 byte
		/// as '%' plus two lowercase hex digits. Example: "a b/é" becomes "a+b%2f%c3%a9".
		/// </summary>
		public static string UrlEncode(string stringToEncode)
		{
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(stringToEncode);

			StringBuilder result = new StringBuilder();
			for (int i = 0; i < bytes.Length; i++)
			{
				byte by = bytes[i];
				if ((by >= 'a' && by <= 'z') ||
					(by >= 'A' && by <= 'Z') ||
					(by >= '0' && by <= '9'))
				{
					result.Append((char)by);
				}
				else if (by == ' ')
				{
					result.Append('+');
				}
				else
				{
					result.Append('%');
					result.Append(by.ToString("x2"));
				}
			}
			return result.ToString(); ;
		}
	}
}
