using NORNEZA.BaseData.Domain.IServices.API;

namespace NORNEZA.BaseData.Services.API
{
    /// <summary>
    /// 版本服务
    /// </summary>
    public class TenantVersionServiceContract : EntityServiceContract, ITenantVersionServiceContract
    {
    }
}
