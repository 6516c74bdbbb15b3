namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 接口结果：是否成功、提示与数据
    /// </summary>
    public class APIResult
    {
        /// <summary>是否成功</summary>
        public bool IsSuccess { get; set; }

        /// <summary>提示信息</summary>
        public string Message { get; set; }

        /// <summary>数据</summary>
        public object Data { get; set; }
    }
}
