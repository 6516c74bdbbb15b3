namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 接口返回结果
    /// </summary>
    public class JsonActionResult<T>
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsSuccessful { get; set; } = true;

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// 总数
        /// </summary>
        public int TotalCount { get; set; }

        /// <summary>
        /// 直接返回数据时视为成功结果
        /// </summary>
        public static implicit operator JsonActionResult<T>(T data) => new JsonActionResult<T> { Data = data };

        /// <summary>
        /// 结果本身（调用方以 SafeExecute(...).Result 取回结果）
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public JsonActionResult<T> Result => this;
    }
}
