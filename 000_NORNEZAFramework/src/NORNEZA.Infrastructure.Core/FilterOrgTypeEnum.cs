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

        /// <summary>
        /// 当前组织（条件的组织，无则会话的组织）
        /// </summary>
        CurrOrg = 5,

        /// <summary>
        /// 只看本组织自己的数据
        /// </summary>
        ShowMyOwn = 6,

        /// <summary>
        /// 表单配置数据：按条件的组织
        /// </summary>
        NORNEZAConfig = 7,


        /// <summary>
        /// 只取本组织（与 OrgId 相等）
        /// </summary>
        Single,
    }
}
