/*
 * Blocking HTTP helpers that fetch or post JSON through one shared client and deserialize the
 * response body with Newtonsoft.Json.
 */
using System.Net.Http;
using Newtonsoft.Json;

namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// HTTP 调用，结果为 JSON
    /// </summary>
    public static class WebUtils
    {
        /// <summary>
        /// One client serves every call in the process, so all requests share its default settings
        /// and connections.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// GET 并反序列化
        /// </summary>
        public static T Get<T>(string url)
        {
            // GetStringAsync throws on a non-success status, and the call blocks until the body
            // arrives.
            var text = Client.GetStringAsync(url).GetAwaiter().GetResult();
            return JsonConvert.DeserializeObject<T>(text);
        }

        /// <summary>
        /// POST 参数（JSON），结果反序列化为同一类型；token 不空时作 Bearer 令牌
        /// </summary>
        public static T Execute<T>(string url, T param, string token)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new StringContent(JsonConvert.SerializeObject(param), System.Text.Encoding.UTF8, "application/json"),
            };
            if (!string.IsNullOrEmpty(token))
                request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            // The status code is not checked here, so an error body is deserialized like any
            // other.
            var text = Client.SendAsync(request).GetAwaiter().GetResult().Content.ReadAsStringAsync().GetAwaiter().GetResult();
            return JsonConvert.DeserializeObject<T>(text);
        }
    }
}
