namespace NORNEZA.BaseData.Domain.IServices.API
{
    /// <summary>
    /// 租户库连接与数据复制
    /// </summary>
    public interface ISqlServiceContract
    {
        /// <summary>
        /// 租户（机构）库的连接串
        /// </summary>
        string GetConnectionStringByOrgId(Guid? orgId);

        /// <summary>
        /// 把数据按主键写入连接串所指的库（有则更新，无则新增）
        /// </summary>
        void BlukCopy<T>(string connectionString, IEnumerable<T> entities) where T : NORNEZA.Infrastructure.Core.MesEntityBase, new();
    }
}
