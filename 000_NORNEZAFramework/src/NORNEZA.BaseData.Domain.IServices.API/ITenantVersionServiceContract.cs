namespace NORNEZA.BaseData.Domain.IServices.API
{
    /// <summary>
    /// 版本服务
    /// </summary>
    public interface ITenantVersionServiceContract : IEntityServiceContract
    {
    }
}
