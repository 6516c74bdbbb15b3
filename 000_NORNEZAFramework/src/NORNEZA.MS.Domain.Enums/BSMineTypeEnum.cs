namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 生产单元（0 为全公司）
    /// </summary>
    public enum BSMineTypeEnum
    {
        /// <summary>大通区</summary>
        datongqu = 1,
    }
}
