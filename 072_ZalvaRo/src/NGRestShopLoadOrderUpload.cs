/*
 * Downloads a file uploaded for a shop order over plain HTTP from the store's uploads path, built
 * from the order UID and the configured file name, and returns it as a memory stream.
 */
using System.IO;
using System.Net;

namespace ZalvaRo
{
    public class NGRestShopLoadOrderUpload
    {
        public NGSession Session;

        public System.IO.Stream LoadOrderUpload(NGShopOrderItemConfig config, NGShopOrder order)
        {
            string url = NG.CombinePathsUnix(NG.CombinePathsUnix(Session.StoreURL, "uploads"), NG.PathForUIDUnix(order.ObjectUID), config.Filename);
            WebClient webClient = new WebClient();

            webClient.Headers[HttpRequestHeader.UserAgent] = "RALTAVIK Pro Web";
            webClient.Headers[HttpRequestHeader.Accept] = "*/*";
            try
            {
                byte[] data = webClient.DownloadData(url);
                MemoryStream stream = new MemoryStream(data);

                return stream;
            }
            catch (WebException)
            {
                return null;
            }
        }
    }
}
