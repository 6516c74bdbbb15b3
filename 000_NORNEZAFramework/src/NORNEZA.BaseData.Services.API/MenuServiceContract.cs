/*
 * Menu API service that adds a role-menu lookup on top of the inherited entity access.
 */
using NORNEZA.BaseData.Domain.Entities.OP;
using NORNEZA.BaseData.Domain.IServices.API;

namespace NORNEZA.BaseData.Services.API
{
    /// <summary>
    /// 菜单服务
    /// </summary>
    public class MenuServiceContract : EntityServiceContract, IMenuServiceContract
    {
        /// <summary>
        /// PC 端菜单（APP_ID 0）
        /// </summary>
        public List<int> AppTypes { get; } = new List<int> { 0 };

        public List<T_OP_ROLE_MENU> GetCheckRoleMenus(string roleId)
        {
            // Guid.Parse throws FormatException when roleId is not a valid GUID.
            var id = Guid.Parse(roleId);
            return GetEntities<T_OP_ROLE_MENU>(x => x.TENANT_ID == id).ToList();
        }
    }
}
