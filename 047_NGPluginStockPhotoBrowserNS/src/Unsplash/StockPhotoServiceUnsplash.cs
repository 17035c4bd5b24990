/*
 * Implements the stock photo service for the Unsplash API. SearchStockPhotos queries the search
 * endpoint, records the rate limit headers, drops oversized photos and caches each result list by
 * query and orientation. DownloadStockPhoto takes one of those results, asks its download_location
 * endpoint for the real file URL, downloads the file and returns a temp path named after the photo
 * id. Every request carries the same Authorization and Accept-Version headers, and links shown to
 * the user get referral parameters appended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace NGPluginStockPhotoBrowserNS.Unsplash
{
    public class StockPhotoServiceUnsplash : StockPhotoService
    {
        /// <summary>
        /// Sent as the Authorization header on the search request, the download location request
        /// and the file download.
        /// </summary>
        private const string Authorization = "Client-ID YOUR_UNSPLASH_ACCESS_KEY";

        public override string Name
        {
            get
            {
                return "Unsplash";
            }
        }

        public override System.Uri Url
        {
            get
            {
                return new Uri(AppendReferral("https://unsplash.com/"));
            }
        }
        
        public override ImageSource Logo
        {
            get
            {
                // Pack URI to the Images/Unsplash.png resource inside the executing assembly; a
                // new BitmapImage is created on each get.
                return new BitmapImage(new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Images/Unsplash.png", UriKind.Absolute));
            }
        }

        public async override Task<string> DownloadStockPhoto(StockPhoto stockPhoto)
        {
            var webClientLocation = new JSONWebClient<DownloadLocation>()
            {
                Headers =
                {
                    { "Authorization", Authorization },
                    { "Accept-Version", "v1" },
                },
                Url = stockPhoto.UrlFull
            };
            // UrlFull holds the download_location link set by the search, so this GET returns JSON
            // whose url field is the actual file address.
            var url = await webClientLocation.Get();

            var webClient = new WebClient();
            webClient.Headers.Add("Authorization", Authorization);
            webClient.Headers.Add("Accept-Version", "v1");

            var tempPathIn = Path.GetTempFileName();
            await webClient.DownloadFileTaskAsync(url.url, tempPathIn);

            var extension = GetExtension(webClient);
            // An empty extension makes the method return an empty string instead of a path.
            if (extension == "")
            {
                return "";
            }

            // Example: id abc with extension .jpg gives abc.jpg in the temp folder; an existing
            // file of that name is deleted first because File.Move throws when the destination
            // exists.
            var tempPathOut = Path.Combine(Path.GetTempPath(), stockPhoto.Id + extension);
            if (File.Exists(tempPathOut))
            {
                File.Delete(tempPathOut);
            }

            File.Move(tempPathIn, tempPathOut);
            return tempPathOut;
        }

        public async override Task<List<StockPhoto>> SearchStockPhotos(string query, PhotoOrientation photoOrientation)
        {
            // The cache key is the query followed by the orientation name, e.g. cats with
            // Landscape gives catsLandscape; a hit returns the stored list without a request and
            // without updating the rate limits.
            if (queryCache.ContainsKey(query + photoOrientation.ToString()))
            {
                return queryCache[query + photoOrientation.ToString()];
            }
            
            var webClient = new JSONWebClient<Response>();
            webClient.Url = new Uri("https://api.unsplash.com/search/photos");
            webClient.Headers.Add("Authorization", Authorization);
            webClient.Headers.Add("Accept-Version", "v1");
            webClient.Query.Add("query", query);
            webClient.Query.Add("per_page", "50");

            // Only Landscape and Portrait add an orientation filter; any other value, such as All,
            // searches every orientation.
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

            // Rate limit values are only updated when the header is present; int.Parse throws if a
            // header value is not an integer.
            if (webClient.ResponseHeaders["X-Ratelimit-Limit"] != null)
            {
                RateLimit = int.Parse(webClient.ResponseHeaders["X-Ratelimit-Limit"]);
            }

            if (webClient.ResponseHeaders["X-Ratelimit-Remaining"] != null)
            {
                RateLimitRemaining = int.Parse(webClient.ResponseHeaders["X-Ratelimit-Remaining"]);
            }

            var list = new List<StockPhoto>();

            foreach (var responsePhoto in response.results)
            {
                // Photos with a width or height of 6000 pixels or more are skipped, e.g. 6000x4000
                // is dropped and 5999x4000 is kept.
                if (responsePhoto.width < 6000 && responsePhoto.height < 6000)
                {
                    list.Add(new StockPhoto
                    {
                        Author = SanitizeField(responsePhoto.user.name, 100),
                        Description = SanitizeField(responsePhoto.description, 100),
                        UrlThumbnail = new Uri(responsePhoto.urls.small),
                        Id = responsePhoto.id,
                        UrlAuthor = new Uri(AppendReferral(responsePhoto.user.links.html)),
                        UrlFull = new Uri(responsePhoto.links.download_location),
                        UrlPicture = new Uri(AppendReferral(responsePhoto.links.html)),
                        CaptionPicture = "Unsplash"
                    });
                }
            }

            // Empty result lists are cached as well, so repeating a query that had no hits does
            // not call the API again.
            queryCache[query + photoOrientation.ToString()] = list;
            return list;
        }

        private string AppendReferral(string url)
        {
            // Uses & when the URL already has a query string and ? otherwise, then appends the utm
            // referral parameters.
            return url + (url.Contains("?")?'&':'?') + "utm_source=raltavik-pro-web&utm_medium=referral";
        }
    }
}
