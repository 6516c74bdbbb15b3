namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 应用的升级方式
    /// </summary>
    public enum APPUpgradeType
    {
        UALL = 0,
    }
}
