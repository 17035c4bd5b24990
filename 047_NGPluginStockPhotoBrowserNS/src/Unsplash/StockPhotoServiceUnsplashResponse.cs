namespace NGPluginStockPhotoBrowserNS.Unsplash
{
    public class DownloadLocation
    {
        public string url { get; set; }
    }

    /// <summary>
    /// Lower-case member names match the fields of the search response so the JSON maps onto them
    /// by name.
    /// </summary>
    public class Response
    {
        public int total { get; set; }
        public int total_pages { get; set; }
        public Result[] results { get; set; }
    }

    public class Result
    {
        public string id { get; set; }
        public string created_at { get; set; }
        /// <summary>
        /// Pixel size of the original photo as reported by the service.
        /// </summary>
        public int width { get; set; }
        public int height { get; set; }
        public string description { get; set; }
        public User user { get; set; }
        public Urls urls { get; set; }
        public ResultLinks links { get; set; }
    }

    /// <summary>
    /// Photographer of a result: the name shown as author and the link to the profile page.
    /// </summary>
    public class User
    {
        public string name { get; set; }
        public UserLinks links { get; set; }
    }

    public class UserLinks
    {
        public string html { get; set; }
    }

    /// <summary>
    /// Image sizes of a result; the small one serves as the thumbnail.
    /// </summary>
    public class Urls
    {
        public string small { get; set; }
    }

    /// <summary>
    /// Links of a result: the photo page and the download_location endpoint that is called before
    /// a download.
    /// </summary>
    public class ResultLinks
    {
        public string html { get; set; }
        public string download_location { get; set; }
    }
}
