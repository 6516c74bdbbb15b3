using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Services.IService.OP
{
    /// <summary>
    /// 租户授权
    /// </summary>
    public interface ITenantAuthService
    {
        /// <summary>
        /// 授给租户的数据（其机构为该租户的行），如菜单
        /// </summary>
        List<T> GetSubMenus<T>(Guid tenantId) where T : MesEntityBase, new();
    }
}
