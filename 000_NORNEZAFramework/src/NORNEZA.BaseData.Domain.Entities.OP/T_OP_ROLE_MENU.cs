using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【角色菜单】
    /// </summary>
    public class T_OP_ROLE_MENU : MesEntityBase
    {
    

        /// <summary>
        /// 菜单
        /// </summary>
        public Guid MENU_ID { get; set; }

        /// <summary>
        /// 菜单编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 租户
        /// </summary>
        public Guid TENANT_ID { get; set; }
    }
}
