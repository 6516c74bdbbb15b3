/*
 * Role with a code, a name, a type and a platform type, owning menu permission rows that are
 * joined on ROLE_ID.
 */
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【ROLE】
    /// </summary>
    public class T_FM_ROLE : MesEntityBase
    {
        /// <summary>
        /// Not mapped and set to an empty list, so it starts non-null but is never persisted.
        /// </summary>
        [NotMapped]
        public List<string> CheckKeys { get; set; } = new List<string>();

        /// <summary>
        /// Also not mapped and starts as an empty list; it holds department check entries only in
        /// memory.
        /// </summary>
        [NotMapped]
        public List<NORNEZA.BaseData.Domain.ApiModel.OrgRuleDeptCheck> DepartmentCheckedKeys { get; set; } = new List<NORNEZA.BaseData.Domain.ApiModel.OrgRuleDeptCheck>();

        [ForeignKey(nameof(T_FM_ROLE_MENU_PERM.ROLE_ID))]
        public List<T_FM_ROLE_MENU_PERM> Nav_MenuPermissions { get; set; }

        public int PLATFORM_TYPE { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 角色类型（99 为组织的管理员角色）
        /// </summary>
        public int ROLE_TYPE { get; set; }
    }
}
