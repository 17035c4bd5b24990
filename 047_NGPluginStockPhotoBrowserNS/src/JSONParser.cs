using System.Text.Json;

namespace NGPluginStockPhotoBrowserNS
{
    /// <summary>
    /// Turns the JSON answers of the stock photo services into the response classes; member names
    /// are matched regardless of case, members the classes do not have are skipped.
    /// </summary>
    public static class JSONParser
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions()
        {
            PropertyNameCaseInsensitive = true,
        };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
