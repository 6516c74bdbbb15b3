namespace NORNEZA.SC.WebApi.Filters
{
    /// <summary>
    /// 操作日志类型
    /// </summary>
    public static class Const
    {
        /// <summary>
        /// 查询
        /// </summary>
        public const string LOG_TYPE_SELECT = "SELECT";
    }
}
