namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 时间设置类型
    /// </summary>
    public enum BSTIMESETTYPEEnum
    {
        /// <summary>
        /// 项组项目
        /// </summary>
        ItemGroupProject = 0,

        /// <summary>
        /// 项组巡检
        /// </summary>
        ItemGroupInspection = 1,

        /// <summary>
        /// 项组心跳
        /// </summary>
        ItemGroupHealth = 2,

        /// <summary>
        /// 点位心跳
        /// </summary>
        PointHealth = 3,
    }
}
