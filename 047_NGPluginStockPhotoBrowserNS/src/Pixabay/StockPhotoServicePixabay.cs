/*
 * Connects the stock photo browser to the Pixabay API with the same search, cache and download
 * flow as the Pexels service. SearchStockPhotos passes the key as a query parameter, asks for
 * photos only, records the rate limit headers, and keeps hits below 6000 pixels on each side. It
 * caches the resulting list under the query plus the orientation name. DownloadStockPhoto fetches
 * a chosen photo's UrlFull to a temp file and renames it to the photo id and detected extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace NGPluginStockPhotoBrowserNS.Pixabay
{
    public class StockPhotoServicePixabay : StockPhotoService
    {
        public override string Name
        {
            get
            {
                return "Pixabay";
            }
        }

        public override System.Uri Url
        {
            get
            {
                return new Uri("https://pixabay.com/");
            }
        }

        public async override Task<string> DownloadStockPhoto(StockPhoto stockPhoto)
        {
            var webClient = new WebClient();

            var tempPathIn = Path.GetTempFileName();
            // The image is first written under a temporary name, because the extension is only
            // computed from the WebClient after the download completes.
            await webClient.DownloadFileTaskAsync(stockPhoto.UrlFull, tempPathIn);

            var extension = GetExtension(webClient);
            if (extension == "")
            {
                return "";
            }

            // The output name is the photo id plus extension, so id 123 with ".jpg" becomes
            // 123.jpg in the temp folder. An existing file of that name is deleted because
            // File.Move would otherwise throw.
            var tempPathOut = Path.Combine(Path.GetTempPath(), stockPhoto.Id + extension);
            if (File.Exists(tempPathOut))
            {
                File.Delete(tempPathOut);
            }

            File.Move(tempPathIn, tempPathOut);
            return tempPathOut;
        }


        public override ImageSource Logo
        {
            get
            {
                // Pack URI into this assembly's resources; Images/Pixabay.png has to be embedded
                // as a resource for the logo to load.
                return new BitmapImage(new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Images/Pixabay.png", UriKind.Absolute));
            }
        }

        public async override Task<List<StockPhoto>> SearchStockPhotos(string query, PhotoOrientation photoOrientation)
        {
            if (queryCache.ContainsKey(query + photoOrientation.ToString()))
            {
                return queryCache[query + photoOrientation.ToString()];
            }
            
            var webClient = new JSONWebClient<Response>();
            webClient.Url = new Uri("https://pixabay.com/api/");
            webClient.Query.Add("key", "YOUR_PIXABAY_API_KEY");
            webClient.Query.Add("image_type", "photo");
            webClient.Query.Add("lang", "de");
            webClient.Query.Add("per_page", "50");
            webClient.Query.Add("q", query);

            // Pixabay names the orientations horizontal and vertical; any other PhotoOrientation
            // value sends no filter.
            switch (photoOrientation)
            {
                case PhotoOrientation.Landscape:
                    webClient.Query.Add("orientation", "horizontal");
                    break;
                case PhotoOrientation.Portrait:
                    webClient.Query.Add("orientation", "vertical");
                    break;
            }

            var response = await webClient.Get();

            if (webClient.ResponseHeaders["X-Ratelimit-Limit"] != null)
            {
                RateLimit = int.Parse(webClient.ResponseHeaders["X-Ratelimit-Limit"]);
            }

            if (webClient.ResponseHeaders["X-Ratelimit-Remaining"] != null)
            {
                RateLimitRemaining = int.Parse(webClient.ResponseHeaders["X-Ratelimit-Remaining"]);
            }

            var list = new List<StockPhoto>();

            foreach (var responsePhoto in response.hits)
            {
                // Pixabay reports size as imageWidth and imageHeight, and a hit is kept only when
                // both are below 6000.
                if (responsePhoto.imageWidth < 6000 && responsePhoto.imageHeight < 6000)
                {
                    // UrlAuthor and UrlPicture both take pageURL, and Description is left unset
                    // for Pixabay results.
                    list.Add(new StockPhoto
                    {
                        Author = SanitizeField(responsePhoto.user, 100),
                        UrlThumbnail = new Uri(responsePhoto.webformatURL),
                        Id = responsePhoto.id.ToString(),
                        UrlFull = new Uri(responsePhoto.imageURL),
                        CaptionPicture = "Pixabay",
                        UrlAuthor = new Uri(responsePhoto.pageURL),
                        UrlPicture = new Uri(responsePhoto.pageURL)
                    });
                }
            }

            // The list is stored only after the request succeeds, so a request that throws is made
            // again on the next identical search.
            queryCache[query + photoOrientation.ToString()] = list;
            return list;
        }
    }
}
