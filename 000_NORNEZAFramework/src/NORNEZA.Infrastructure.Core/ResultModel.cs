namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 平台展示接口的结果
    /// </summary>
    public class ResultModel<T>
    {
        /// <summary>
        /// 结果数据
        /// </summary>
        public T Result { get; set; }
    }
}
