using NORNEZA.BaseData.Domain.IServices.API;

namespace NORNEZA.BaseData.Services.API
{
    /// <summary>
    /// 版本菜单服务
    /// </summary>
    public class VersionMenuServiceContract : EntityServiceContract, IVersionMenuServiceContract
    {
    }
}
