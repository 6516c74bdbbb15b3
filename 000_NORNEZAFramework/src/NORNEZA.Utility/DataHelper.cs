using System.ComponentModel;
using System.Reflection;
using Microsoft.AspNetCore.Http;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Utility
{
    /// <summary>
    /// 数据辅助：枚举、实体类型、请求来源
    /// </summary>
    public static class DataHelper
    {
        /// <summary>
        /// 枚举的整数值
        /// </summary>
        public static int GetInt(Enum value) => Convert.ToInt32(value);

        /// <summary>
        /// 请求的客户端类型：请求头 RequestType 的整数值（2 为移动端），无则为 0
        /// </summary>
        public static int GetRequestType(IHeaderDictionary headers)
        {
            int.TryParse(headers?["RequestType"].ToString(), out var type);
            return type;
        }

    }
}
