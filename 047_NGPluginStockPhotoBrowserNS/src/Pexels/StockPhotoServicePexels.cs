/*
 * Connects the plugin's stock photo browser to the Pexels search API and downloads chosen images
 * into the temp folder. SearchStockPhotos builds an authorized query, records the rate limit
 * headers, maps each result below 6000 pixels into a StockPhoto, and caches the list per query and
 * orientation. DownloadStockPhoto later takes one of those StockPhotos, fetches its UrlFull into a
 * temp file, and renames the file to the photo id plus the extension found by GetExtension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace NGPluginStockPhotoBrowserNS.Pexels
{
    public class StockPhotoServicePexels : StockPhotoService
    {
        public override string Name
        {
            get
            {
                return "Pexels";
            }
        }

        public override System.Uri Url
        {
            get
            {
                return new Uri("https://www.pexels.com/");
            }
        }

        public override ImageSource Logo
        {
            get
            {
                // Loads the logo from this assembly through a WPF pack URI, so Images/Pexels.png
                // must be compiled in as a resource; each read creates a new BitmapImage.
                return new BitmapImage(new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Images/Pexels.png", UriKind.Absolute));
            }
        }

        public async override Task<string> DownloadStockPhoto(StockPhoto stockPhoto)
        {
            var webClient = new WebClient();

            // GetTempFileName creates an empty temp file, which the download then overwrites.
            var tempPathIn = Path.GetTempFileName();
            await webClient.DownloadFileTaskAsync(stockPhoto.UrlFull, tempPathIn);

            var extension = GetExtension(webClient);
            // An empty extension means no file type could be determined, and the caller receives
            // an empty path instead of a file.
            if (extension == "")
            {
                return "";
            }

            var tempPathOut = Path.Combine(Path.GetTempPath(), stockPhoto.Id + extension);
            // File.Move throws if the destination exists, so a file left by an earlier download of
            // the same id is removed first.
            if (File.Exists(tempPathOut))
            {
                File.Delete(tempPathOut);
            }

            File.Move(tempPathIn, tempPathOut);
            return tempPathOut;
        }

        public async override Task<List<StockPhoto>> SearchStockPhotos(string query, PhotoOrientation photoOrientation)
        {
            // The cache key joins the query and the orientation name, so "cats" with Landscape
            // gives "catsLandscape". A repeated search returns the stored list without a request.
            if (queryCache.ContainsKey(query + photoOrientation.ToString()))
            {
                return queryCache[query + photoOrientation.ToString()];
            }
            
            var webClient = new JSONWebClient<Response>();
            webClient.Url = new Uri("https://api.pexels.com/v1/search");
            webClient.Headers.Add("Authorization", "YOUR_PEXELS_API_KEY");
            webClient.Query.Add("query", query);
            webClient.Query.Add("locale", "de-DE");
            webClient.Query.Add("per_page", "50");

            // Only Landscape and Portrait add an orientation filter; any other value searches all
            // orientations.
            switch (photoOrientation)
            {
                case PhotoOrientation.Landscape:
                    webClient.Query.Add("orientation", "landscape");
                    break;
                case PhotoOrientation.Portrait:
                    webClient.Query.Add("orientation", "portrait");
                    break;
            }

            var response = await webClient.Get();

            // A header missing from the response leaves the previous rate limit value unchanged; a
            // non-numeric value makes int.Parse throw.
            if (webClient.ResponseHeaders["X-Ratelimit-Limit"] != null)
            {
                RateLimit = int.Parse(webClient.ResponseHeaders["X-Ratelimit-Limit"]);
            }

            if (webClient.ResponseHeaders["X-Ratelimit-Remaining"] != null)
            {
                RateLimitRemaining = int.Parse(webClient.ResponseHeaders["X-Ratelimit-Remaining"]);
            }

            var list = new List<StockPhoto>();

            foreach (var responsePhoto in response.photos)
            {
                // Both sides must be under 6000 pixels, so a 6000 x 4000 photo is skipped.
                if (responsePhoto.width < 6000 && responsePhoto.height < 6000)
                {
                    list.Add(new StockPhoto
                    {
                        Author = SanitizeField(responsePhoto.photographer, 100),
                        UrlThumbnail = new Uri(responsePhoto.src.medium),
                        Id = responsePhoto.id.ToString(),
                        UrlFull = new Uri(responsePhoto.src.original),
                        Description = responsePhoto.alt,
                        UrlAuthor = new Uri(responsePhoto.photographer_url),
                        UrlPicture = new Uri(responsePhoto.url),
                        CaptionPicture = "Pexels"
                    });
                }
            }

            queryCache[query + photoOrientation.ToString()] = list;
            return list;
        }
    }
}
