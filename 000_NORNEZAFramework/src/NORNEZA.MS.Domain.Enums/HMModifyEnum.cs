namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 修改类型
    /// </summary>
    public enum HMModifyEnum
    {
        /// <summary>
        /// 未修改
        /// </summary>
        UnModify = 0,


        /// <summary>
        /// 新增
        /// </summary>
        ADD = 1,


        /// <summary>
        /// 合格（无修改）
        /// </summary>
        QUALIFIED = 2,
    }
}
