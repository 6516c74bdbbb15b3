using Newtonsoft.Json;

namespace NORNEZA.Utility
{
    /// <summary>
    /// JSON 帮助类
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// JSON 文本转为对象
        /// </summary>
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json);
    }
}
