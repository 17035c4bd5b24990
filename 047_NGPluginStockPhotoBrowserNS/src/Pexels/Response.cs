namespace NGPluginStockPhotoBrowserNS.Pexels
{
    /// <summary>
    /// Lower-case member names match the fields of the Pexels search response.
    /// </summary>
    public class Response
    {
        public int total_results { get; set; }
        public Photo[] photos { get; set; }
    }

    public class Photo
    {
        public long id { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        /// <summary>
        /// Page of the photo on Pexels.
        /// </summary>
        public string url { get; set; }
        public string photographer { get; set; }
        public string photographer_url { get; set; }
        public string alt { get; set; }
        public Src src { get; set; }
    }

    /// <summary>
    /// Image files of a photo: the original for the download, the medium size as thumbnail.
    /// </summary>
    public class Src
    {
        public string original { get; set; }
        public string medium { get; set; }
    }
}
