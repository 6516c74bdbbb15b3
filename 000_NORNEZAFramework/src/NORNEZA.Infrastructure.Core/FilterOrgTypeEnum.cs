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
    }
}
