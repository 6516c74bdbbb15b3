namespace NORNEZA.Utility
{
    /// <summary>
    /// 保存方式
    /// </summary>
    public enum SaveType
    {
        /// <summary>
        /// 新增
        /// </summary>
        Add = 0,

        /// <summary>
        /// 主键存在则更新，否则新增
        /// </summary>
        Update = 1,
    }
}
