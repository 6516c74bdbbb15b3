using Newtonsoft.Json.Serialization;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// JSON 属性名保持实体的原名
    /// </summary>
    public class JsonContractResolver : DefaultContractResolver
    {
    }
}
