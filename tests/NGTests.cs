/*
 * Checks the conversion helpers on NG, a product's coupon caption, and three network behaviours:
 * segmented upload, download to a file and logout. The network tests run against a local
 * HttpListener. Listen finds a free loopback port, and each server runs on a background task that
 * serves a fixed number of requests, which the test awaits before asserting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;
using ZalvaRo;

namespace Tests
{
    public class NGTests
    {
        [Fact]
        public void NumbersAndFlagsConvertInvariantly()
        {
            // Unparsable text gives 0. Bool text is read case-sensitively, so only lowercase
            // "true" is true.
            Assert.Equal(0, NG.StringToInt("x"));
            Assert.Equal("-12", NG.IntToString(-12));
            Assert.Equal(1.5, "1.5".StringToFloat());
            Assert.True(NG.StringToBool("true"));
            Assert.False(NG.StringToBool("True"));
            Assert.Equal("false", NG.BoolToString(false));
        }

        [Fact]
        public void DatesAreWrittenWithoutZoneWhenAskedAndReadBack()
        {
            var date = new DateTime(2026, 3, 4, 5, 6, 7);
            // Passing false writes the date without a zone suffix. The default form reads back to
            // the same value, and empty text gives DateTime.MinValue.
            Assert.Equal("2026-03-04T05:06:07", NG.DateTimeToString(date, false));
            Assert.Equal(date, NG.StringToDateTime(NG.DateTimeToString(date)));
            Assert.Equal(DateTime.MinValue, NG.StringToDateTime(""));
        }

        [Fact]
        public void UIDsGiveTheirStorePath()
        {
            // The id's characters appear as their hex codes, a as 61 and b as 62, after the prefix
            // w and followed by zeros.
            Assert.Equal("w6162000000000000000000000000", NG.IdToUID("w", "ab"));
            // The first eight digits after the prefix form four folder levels of two digits each.
            Assert.Equal("/12/34/56/78/w123456789", NG.PathForUIDUnix("w123456789"));
        }

        [Fact]
        public void FilenamesAreMadeSafe()
        {
            // Umlauts become two letters and ß becomes ss, the text is lowercased, the blank
            // becomes - and ? becomes _. With true the .txt extension keeps its dot; with false
            // the dot becomes _.
            Assert.Equal("groesse-maesse_x.txt", NG.SafeFilename("Größe Mäße?x.txt", true));
            Assert.Equal("a_b", NG.SafeFilename("a.b", false));
        }

        [Fact]
        public void CouponItemOfAProductShowsItsId()
        {
            var product = new NGProduct() { Caption = "Shirt", Id = "A12" };

            Assert.Equal("Shirt (A12)", new NGShopCouponItem(product).Caption);
        }

        [Fact]
        public async Task SegmentedUploadSendsTheQueryOnceWithEverySegment()
        {
            using var server = Listen(out string url);
            var bodies = new List<string>();
            Task serving = Task.Run(() =>
            {
                // Ten bytes in segments of at most four take three requests, carrying 4, 4 and 2
                // bytes.
                for (int i = 0; i < 3; i++)
                {
                    HttpListenerContext context = server.GetContext();
                    var body = new MemoryStream();
                    context.Request.InputStream.CopyTo(body);
                    bodies.Add(System.Text.Encoding.UTF8.GetString(body.ToArray()));
                    // The server answers with the query it received, so each ExecutePost result
                    // shows which GET parameters went out with that segment.
                    byte[] answer = System.Text.Encoding.UTF8.GetBytes(context.Request.Url.Query);
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            });

            var request = new HttpPostRequest() { Url = url + "rest/", fileStream = new MemoryStream(new byte[10]), fileMaxSegmentSize = 4, fileNameRemote = "f.bin", fileFieldName = "putfile", fileMimeType = HttpPostRequest.MimeTypeApplicationOctetStream };
            request.GetParameters.Add(new HttpRequestParameter("start_debug", "1"));
            request.PostParameters.Add(new HttpRequestParameter("caption", "Größe"));
            var queries = new List<string>();
            // Each ExecutePost sends the next segment and moves the stream position forward; the
            // loop ends once the whole stream has been sent.
            while (request.fileStream.Position < request.fileStream.Length)
                queries.Add(request.ExecutePost());
            await serving;

            Assert.Equal(new[] { "?start_debug=1", "?start_debug=1", "?start_debug=1" }, queries);
            // In the first body, the post parameter's value follows a blank line and arrives as
            // UTF-8.
            Assert.Contains("\r\n\r\nGröße\r\n", bodies[0]);
        }

        [Fact]
        public async Task DownloadReplacesAFileOfTheSameName()
        {
            using var server = Listen(out string url);
            Task serving = Task.Run(() =>
            {
                HttpListenerContext context = server.GetContext();
                context.Response.OutputStream.Write(new byte[] { 1, 2, 3 }, 0, 3);
                context.Response.Close();
            });
            // GetTempFileName creates an empty file, so the download has to replace a file that
            // already exists.
            string file = Path.GetTempFileName();

            new HttpPostRequest() { Url = url, Method = HttpPostRequest.RequestMethod.MethodGet }.ExecutePost(file);
            await serving;

            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(file));
            File.Delete(file);
        }

        [Fact]
        public void LogoutShowsItsListenersTheSessionShuttingDown()
        {
            string url;
            // Disposing the listener at once leaves a port with nothing listening, so the request
            // Logout makes fails.
            using (Listen(out url)) { } // a free port that nothing listens on now
            NGSession session = NGSessionController.CreateStaticSession(url);
            var seen = new List<bool>();
            session.PropertyChanged += (sender, e) => { if (e.PropertyName == "ShuttingDown") seen.Add(session.ShuttingDown); };

            Assert.ThrowsAny<Exception>(() => NGSessionController.Logout(session));

            // Exactly one ShuttingDown notification was raised, with the flag true, before Logout
            // threw.
            Assert.Equal(new[] { true }, seen);
        }

        private static HttpListener Listen(out string url)
        {
            // Port 0 lets the system pick a free loopback port. The TCP listener is then stopped
            // so that HttpListener can take that port in its prefix.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            var server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            return server;
        }
    }
}
