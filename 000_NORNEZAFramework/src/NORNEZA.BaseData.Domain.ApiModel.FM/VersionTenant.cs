namespace NORNEZA.BaseData.Domain.ApiModel.FM
{
    /// <summary>
    /// 版本与租户
    /// </summary>
    public class VersionTenant
    {
        /// <summary>
        /// 版本 ID
        /// </summary>
        public string VersionId { get; set; }
    }
}
