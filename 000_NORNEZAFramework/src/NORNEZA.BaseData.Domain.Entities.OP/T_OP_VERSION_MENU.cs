using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.OP
{
    /// <summary>
    /// 【版本菜单】
    /// </summary>
    public class T_OP_VERSION_MENU : MesEntityBase
    {
    

        /// <summary>
        /// 版本
        /// </summary>
        public Guid OP_VERSION_ID { get; set; }

        /// <summary>
        /// 菜单
        /// </summary>
        public Guid MENU_ID { get; set; }
    }
}
