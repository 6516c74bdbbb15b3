namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 过滤规则的比较方式
    /// </summary>
    public enum FilterOperate
    {
        /// <summary>
        /// 等于
        /// </summary>
        Equal = 1,

        /// <summary>
        /// 不等于
        /// </summary>
        NotEqual = 2,

        /// <summary>
        /// 小于
        /// </summary>
        Less = 3,

        /// <summary>
        /// 小于等于
        /// </summary>
        LessOrEqual = 4,

        /// <summary>
        /// 大于
        /// </summary>
        Greater = 5,

        /// <summary>
        /// 大于等于
        /// </summary>
        GreaterOrEqual = 6,

        /// <summary>
        /// 包含
        /// </summary>
        Like = 7,

        /// <summary>
        /// 开头为
        /// </summary>
        StartWith = 8,

        /// <summary>
        /// 结尾为
        /// </summary>
        EndWith = 9,
    }
}
