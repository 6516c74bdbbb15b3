namespace NORNEZA.BaseData.Domain.ApiModel.Platform
{
    /// <summary>
    /// 操作结果：是否成功与提示
    /// </summary>
    public class ResultModel
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsSucceed { get; set; }

        /// <summary>
        /// 提示
        /// </summary>
        public string Msg { get; set; }
    }
}
