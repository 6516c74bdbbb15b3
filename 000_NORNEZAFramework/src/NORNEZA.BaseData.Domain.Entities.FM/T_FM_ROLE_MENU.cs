/*
 * Assigns a menu, identified by code and type strings, to a single role.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【ROLE_MENU】
    /// </summary>
    public class T_FM_ROLE_MENU : MesEntityBase
    {
        public string MENU_CODE { get; set; }

        public string MENU_TYPE { get; set; }

        /// <summary>
        /// Non-nullable, so every row names a role.
        /// </summary>
        public Guid ROLE_ID { get; set; }
    }
}
