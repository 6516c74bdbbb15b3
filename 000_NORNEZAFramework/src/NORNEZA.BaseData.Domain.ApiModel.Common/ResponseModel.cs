namespace NORNEZA.BaseData.Domain.ApiModel.Common
{
    /// <summary>
    /// 接口返回：flag 为 1 成功、0 失败，message 为失败说明，data 为结果
    /// </summary>
    public class ResponseModel<T>
    {
        /// <summary>
        /// 1 成功，0 失败
        /// </summary>
        public int flag { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// 结果
        /// </summary>
        public T data { get; set; }
    }
}
