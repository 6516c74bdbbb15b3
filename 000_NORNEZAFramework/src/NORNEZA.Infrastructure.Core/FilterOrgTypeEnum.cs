namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 组织过滤方式
    /// </summary>
    public enum FilterOrgTypeEnum
    {
        Current = 0,
        OnlySuperOrg = 1,
        NoFilter = 2,
        Main = 3,

        /// <summary>
        /// 忽略组织规则
        /// </summary>
        IgnoreRule = 4,
    }
}
