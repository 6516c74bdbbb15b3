namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 编码规则类型
    /// </summary>
    public enum SystemCodeType
    {
        /// <summary>
        /// 作业票
        /// </summary>
        JobCard = 509,

        /// <summary>
        /// 许可证编号
        /// </summary>
        CrucialLicenseJobNum = 1,
    }
}
