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
            Assert.Equal("2026-03-04T05:06:07", NG.DateTimeToString(date, false));
            Assert.Equal(date, NG.StringToDateTime(NG.DateTimeToString(date)));
            Assert.Equal(DateTime.MinValue, NG.StringToDateTime(""));
        }

        [Fact]
        public void UIDsGiveTheirStorePath()
        {
            Assert.Equal("w6162000000000000000000000000", NG.IdToUID("w", "ab"));
            Assert.Equal("/12/34/56/78/w123456789", NG.PathForUIDUnix("w123456789"));
        }

        [Fact]
        public void FilenamesAreMadeSafe()
        {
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
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using var server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            Task serving = Task.Run(() =>
            {
                for (int i = 0; i < 3; i++)
                {
                    HttpListenerContext context = server.GetContext();
                    context.Request.InputStream.CopyTo(Stream.Null);
                    byte[] answer = System.Text.Encoding.UTF8.GetBytes(context.Request.Url.Query);
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            });

            var request = new HttpPostRequest() { Url = "http://127.0.0.1:" + port + "/rest/", fileStream = new MemoryStream(new byte[10]), fileMaxSegmentSize = 4, fileNameRemote = "f.bin", fileFieldName = "putfile", fileMimeType = HttpPostRequest.MimeTypeApplicationOctetStream };
            request.GetParameters.Add(new HttpRequestParameter("start_debug", "1"));
            var queries = new List<string>();
            while (request.fileStream.Position < request.fileStream.Length)
                queries.Add(request.ExecutePost());
            await serving;

            Assert.Equal(new[] { "?start_debug=1", "?start_debug=1", "?start_debug=1" }, queries);
        }
    }
}
