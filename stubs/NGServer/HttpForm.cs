// Stand-in for the web server that ZalvaRoConnector's NGRest posts to, serving only the actions the
// backup and login use. Reads the two post bodies HttpPostRequest sends: a url-encoded form, or a
// multipart form with the fields first and one file part (one upload segment) last.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace NGServer
{
    public class HttpForm
    {
        private static readonly Regex NameRegex = new Regex("\\bname=\"([^\"]*)\"");
        private static readonly Regex FileNameRegex = new Regex("\\bfilename=\"([^\"]*)\"");

        public Dictionary<string, string> Fields = new Dictionary<string, string>();
        public string FileName;
        public byte[] FileData;

        public string Get(string name)
        {
            string value;
            return Fields.TryGetValue(name, out value) ? value : "";
        }

        public static HttpForm Parse(string contentType, byte[] body)
        {
            HttpForm form = new HttpForm();
            contentType = contentType ?? "";
            if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            {
                form.ParseMultipart(contentType, body);
            }
            else
            {
                form.ParseUrlEncoded(Encoding.ASCII.GetString(body));
            }
            return form;
        }

        private void ParseUrlEncoded(string text)
        {
            foreach (string pair in text.Split('&'))
            {
                if (pair == "") continue;
                int equals = pair.IndexOf('=');
                string name = equals < 0 ? pair : pair.Substring(0, equals);
                string value = equals < 0 ? "" : pair.Substring(equals + 1);
                Fields[WebUtility.UrlDecode(name)] = WebUtility.UrlDecode(value);
            }
        }

        private void ParseMultipart(string contentType, byte[] body)
        {
            int boundaryIndex = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (boundaryIndex < 0) return;
            string boundary = contentType.Substring(boundaryIndex + "boundary=".Length);
            int semicolon = boundary.IndexOf(';');
            if (semicolon >= 0) boundary = boundary.Substring(0, semicolon);
            boundary = boundary.Trim().Trim('"');

            byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            byte[] partEnd = Encoding.ASCII.GetBytes("\r\n--" + boundary);
            byte[] headerEnd = Encoding.ASCII.GetBytes("\r\n\r\n");

            int position = IndexOf(body, delimiter, 0);
            while (position >= 0)
            {
                position += delimiter.Length;
                // "--" after the boundary closes the body.
                if (position + 1 < body.Length && body[position] == '-' && body[position + 1] == '-') break;
                if (position + 1 < body.Length && body[position] == '\r' && body[position + 1] == '\n') position += 2;

                int headersEnd = IndexOf(body, headerEnd, position);
                if (headersEnd < 0) break;
                string headers = Encoding.UTF8.GetString(body, position, headersEnd - position);
                int dataStart = headersEnd + headerEnd.Length;
                int dataEnd = IndexOf(body, partEnd, dataStart);
                if (dataEnd < 0) break;

                Match name = NameRegex.Match(headers);
                Match fileName = FileNameRegex.Match(headers);
                if (fileName.Success)
                {
                    FileName = fileName.Groups[1].Value;
                    FileData = new byte[dataEnd - dataStart];
                    Array.Copy(body, dataStart, FileData, 0, FileData.Length);
                }
                else if (name.Success)
                {
                    Fields[name.Groups[1].Value] = Encoding.UTF8.GetString(body, dataStart, dataEnd - dataStart);
                }

                position = dataEnd + 2;
            }
        }

        private static int IndexOf(byte[] data, byte[] pattern, int start)
        {
            int found = data.AsSpan(start).IndexOf(pattern);
            return found < 0 ? -1 : start + found;
        }
    }
}
