// Stand-in for the web server that ZalvaRoConnector's NGRest posts to, serving only the actions the
// backup (NGBackupConnectorServer) and login/logout use. Entry point: listens on 127.0.0.1 only,
// answers POSTs to .../rest/ through RestHandler and GETs of .../store/... from the data folder.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace NGServer
{
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: NGServer <port> <system password> <data folder>");
                return 1;
            }

            int port;
            if (!int.TryParse(args[0], out port) || port <= 0 || port > 65535)
            {
                Console.Error.WriteLine("Illegal port: " + args[0]);
                return 1;
            }

            DataStore store = new DataStore(args[2]);
            RestHandler handler = new RestHandler(args[1], store);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("NGServer listening on http://127.0.0.1:{0}/ with data in {1}", port, store.Root);

            // Requests are served one at a time, so the store needs no locking.
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Serve(context, handler, store);
                }
                catch (Exception x)
                {
                    Console.Error.WriteLine("Request failed: " + x.Message);
                    try
                    {
                        context.Response.StatusCode = 500;
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private static void Serve(HttpListenerContext context, RestHandler handler, DataStore store)
        {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            string path = request.Url.AbsolutePath;

            if (request.HttpMethod == "POST" && (path.EndsWith("/rest/") || path.EndsWith("/rest")))
            {
                byte[] body;
                using (MemoryStream memory = new MemoryStream())
                {
                    request.InputStream.CopyTo(memory);
                    body = memory.ToArray();
                }
                HttpForm form = HttpForm.Parse(request.ContentType, body);
                byte[] answer = Encoding.UTF8.GetBytes(handler.Handle(form));
                response.ContentType = "text/xml; charset=utf-8";
                response.ContentLength64 = answer.Length;
                response.OutputStream.Write(answer, 0, answer.Length);
                response.Close();
                return;
            }

            int storeIndex = path.IndexOf("/store/", StringComparison.Ordinal);
            if (request.HttpMethod == "GET" && storeIndex >= 0)
            {
                string file = store.StoreFile(Uri.UnescapeDataString(path.Substring(storeIndex + "/store/".Length)));
                if (file != null)
                {
                    Console.WriteLine("GET {0}", path);
                    response.ContentType = "application/octet-stream";
                    using (FileStream stream = File.OpenRead(file))
                    {
                        response.ContentLength64 = stream.Length;
                        stream.CopyTo(response.OutputStream);
                    }
                    response.Close();
                    return;
                }
            }

            Console.WriteLine("{0} {1}: not found", request.HttpMethod, path);
            response.StatusCode = 404;
            response.Close();
        }
    }
}
