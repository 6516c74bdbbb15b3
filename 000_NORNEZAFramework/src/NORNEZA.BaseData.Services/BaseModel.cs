using NORNEZA.Infrastructure.Api;

namespace NORNEZA.BaseData.Services
{
    /// <summary>
    /// 通知客户端的操作：谁在哪个模块做了什么，客户端在其前后调用的函数与参数
    /// </summary>
    public class BaseModel
    {
        /// <summary>
        /// 当前用户
        /// </summary>
        public CurrentUserInfo CurrentUserInfo { get; set; }

        /// <summary>
        /// 模块编码
        /// </summary>
        public string ModelCode { get; set; }

        /// <summary>
        /// 模块名称
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// 功能名称
        /// </summary>
        public string FunName { get; set; }

        /// <summary>
        /// 客户端先调用的函数
        /// </summary>
        public string PreInvoke { get; set; }

        /// <summary>
        /// 客户端后调用的函数
        /// </summary>
        public string PostInvoke { get; set; }

        /// <summary>
        /// 参数
        /// </summary>
        public string param { get; set; }
    }
}
