/*
 * Deep-copies an object by serializing it to JSON and reading it back with Newtonsoft, so the copy
 * holds only what that round trip carries, and null returns null.
 */
using Newtonsoft.Json;

namespace NORNEZA.Utility
{
    /// <summary>
    /// 对象扩展
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// 深拷贝：经 JSON 序列化复制出一个新对象（导航属性一并复制，循环引用略去）
        /// </summary>
        public static T DeepCloneObject<T>(this T source) where T : class
        {
            if (source == null)
                return null;
            var settings = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source, settings), settings);
        }
    }
}
