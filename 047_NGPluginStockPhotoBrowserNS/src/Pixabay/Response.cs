namespace NGPluginStockPhotoBrowserNS.Pixabay
{
    /// <summary>
    /// Member names match the fields of the Pixabay search response.
    /// </summary>
    public class Response
    {
        public int total { get; set; }
        public int totalHits { get; set; }
        public Hit[] hits { get; set; }
    }

    public class Hit
    {
        public long id { get; set; }
        /// <summary>
        /// Page of the image on Pixabay.
        /// </summary>
        public string pageURL { get; set; }
        public string webformatURL { get; set; }
        public string imageURL { get; set; }
        public int imageWidth { get; set; }
        public int imageHeight { get; set; }
        public string user { get; set; }
    }
}
