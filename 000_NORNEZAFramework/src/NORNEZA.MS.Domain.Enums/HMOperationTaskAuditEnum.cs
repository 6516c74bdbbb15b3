namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 作业审核级别
    /// </summary>
    public enum HMOperationTaskAuditEnum
    {
        /// <summary>
        /// 公司级
        /// </summary>
        公司级 = 0,

        /// <summary>
        /// 部门级
        /// </summary>
        部门级 = 1,

        /// <summary>
        /// 车间级
        /// </summary>
        车间级 = 2,

        /// <summary>
        /// 班组级
        /// </summary>
        班组级 = 3,
    }
}
