using System.Net.Http;
using Newtonsoft.Json;

namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// HTTP 调用，结果为 JSON
    /// </summary>
    public static class WebUtils
    {
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// GET 并反序列化
        /// </summary>
        public static T Get<T>(string url)
        {
            var text = Client.GetStringAsync(url).GetAwaiter().GetResult();
            return JsonConvert.DeserializeObject<T>(text);
        }
    }
}
